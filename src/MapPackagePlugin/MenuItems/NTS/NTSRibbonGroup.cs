/*
 * Creates the NTS ribbon group under the home tab at index 3, between the bathymetry and
 * map-element groups, and names it after its type. It is the only ribbon class here marked
 * [Export], so MEF can supply it as its concrete type.
 */
using GisCore;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.NTS
{
    [Export]
    public class NTSRibbonGroup : MenuControl
    {
        #region MenuControl overrides
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/",
                Index = 3,
                MenuType = MenuControlType.Button
            };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var control = new RadRibbonGroup
            {
                Name = GetType().Name,
                Header = "NTS",
                Icon = null
            };

            return control;
        }
        #endregion
    }
}
