/*
 * Adds a large button to the bathymetry group of the home ribbon tab for setting the water-level
 * correction by hand, reusing the water_level image. Like the other bathymetry buttons it
 * registers at index 1 and defines no click behaviour of its own.
 */
using GisCore;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.Bathymetry
{
    class ManualCorrectionButton : MenuControl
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
            var control = new RadRibbonButton
            {
                Size = ButtonSize.Large, 
                Text = "Nastavit korekci", 
                LargeImage = new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/water_level.png", System.UriKind.Relative)),
                ToolTip = "Nastavení korekce manuálně"
            };
            return control;
        }
        #endregion
    }
}
