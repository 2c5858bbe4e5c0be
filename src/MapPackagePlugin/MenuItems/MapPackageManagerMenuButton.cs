/*
 * Places a large map-management button with a world-map image straight in the home ribbon tab
 * rather than in a group. Unlike the other entries it registers as MenuControlType.MenuItem, and
 * it uses index -1 instead of a non-negative position.
 */
using GisCore;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using System.Windows;
using System.Windows.Media.Imaging;

namespace MapPackagePlugin.MenuItems
{
    public class MapPackageManagerMenuButton : MenuControl
    {
        #region MenuControl overrides
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Index = -1,
                MenuType = MenuControlType.MenuItem,
                Path = "HomeRibbonTab/"
            };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var control = new RadRibbonButton
            {
                Text = "Správa map",
                LargeImage = new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/worldMap.png", System.UriKind.Relative)),
                Size = ButtonSize.Large,
            };

            return control;
        }
        #endregion
    }
}
