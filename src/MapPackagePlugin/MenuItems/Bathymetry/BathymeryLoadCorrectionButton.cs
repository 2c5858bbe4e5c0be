/*
 * Adds a large button to the bathymetry group of the home ribbon tab, with a label and image for
 * downloading depth corrections. It defines only the control and where it goes, with no click
 * handling.
 */
using GisCore;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.Bathymetry
{
    class BathymeryLoadCorrectionButton : MenuControl
    {
        #region MenuControl overrides
        protected override MenuControlRegistration GetRegistration()
        {
            // Index 1 is also used by the toggle and manual-correction buttons registered under
            // the same group path.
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
                Text = "Stáhnout korekce",
                LargeImage = new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/update32.png", System.UriKind.Relative)),
                Size = ButtonSize.Large,
                ToolTip = "Vyvolá stažení korekcí hloubek."             
            };
            return control;
        }
        #endregion
    }
}
