/*
 * Adds a large button to the NTS group of the home ribbon tab at index 2, labelled for downloading
 * current notices to skippers. Its path segment matches the Name that NTSRibbonGroup takes from
 * its type name, and it wires no click handling.
 */
using GisCore;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.NTS
{
    class NTSRibbonButton : MenuControl
    {
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/NTSRibbonGroup",
                Index = 2,
                MenuType = MenuControlType.Button
            };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var control = new RadRibbonButton
            {
                Text = "Stáhnout NTS",
                LargeImage = new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/nts.png", System.UriKind.Relative)),
                Size = ButtonSize.Large,
                ToolTip = "Stážení aktuálních zpráv vůdcům plavidel"
            };
            return control;
        }
    }
}
