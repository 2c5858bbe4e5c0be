/*
 * Registers the bathymetry ribbon group directly under the home tab at index 2, with a depth-data
 * header and no icon.
 */
using GisCore;
using System;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.Bathymetry
{
    public class BathymeryRibbonGroup : MenuControl
    {
        #region MenuControl overrides
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/",
                Index = 2,
                MenuType = MenuControlType.Button
            };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            // Name comes from the type name, which is the segment the bathymetry buttons put in
            // their Path, so renaming this class breaks that match.
            var control = new RadRibbonGroup
            {
                Name = GetType().Name,
                Header = "Hloubková data",
                Icon = null
            };

            return control;
        }
        #endregion
    }
}
