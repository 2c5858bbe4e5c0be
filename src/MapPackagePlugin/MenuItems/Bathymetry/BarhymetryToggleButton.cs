/*
 * Adds a large toggle button with a bundled image and a Czech label and tooltip to the bathymetry
 * group of the home ribbon tab, at index 1. The last segment of its path is the same string as the
 * Name that BathymeryRibbonGroup takes from its type name.
 */
using GisCore;
using MapPackagePlugin.Graphics;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.Bathymetry
{
    class BarhymetryToggleButton : MenuControl
    {
        #region MenuControl overrides
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/BathymeryRibbonGroup",
                Index = 1,
                MenuType = MenuControlType.Button
            };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            // Created already checked, so the toggle first shows as switched on.
            var control = new RadRibbonToggleButton
            {
                Content="Hloubnice",
                Size = ButtonSize.Large,
                LargeImage = new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/bathymetry.png", System.UriKind.Relative)),
                ToolTip = "Zapnutí / vypnutí hloubnic",
                IsChecked = true
            };
            return control;
        }
        #endregion
    }
}
