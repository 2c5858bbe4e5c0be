/*
 * Adds a large information toggle button, at index 1, to the map-elements group of the home ribbon
 * tab, giving details about navigation signs. Unlike the bathymetry toggle it does not set
 * IsChecked, so it starts in the control's default state.
 */
using GisCore;
using MapPackagePlugin.Properties;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.SailingSigns
{
    class SailingSignsInfoToggleButton : MenuControl
    {
        #region MenuControl overrides
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/SailingSignsRibbonGroup",
                Index = 1,
                MenuType = MenuControlType.Button
            };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var control = new RadRibbonToggleButton
            {
                Content ="Informace",
                LargeImage= new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/Info.png", System.UriKind.Relative)),
                Size = ButtonSize.Large,
                ToolTip = "Informace o plavebních značkách"
            };
            return control;
        }
        #endregion
    }
}
