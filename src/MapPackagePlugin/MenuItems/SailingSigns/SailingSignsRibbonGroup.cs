/*
 * Registers the map-elements ribbon group under the home tab at index 4, with no icon. Its Name
 * comes from the type name and is the segment SailingSignsInfoToggleButton uses in its Path, so
 * renaming the class breaks that link.
 */
using GisCore;
using System;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.SailingSigns
{
    public class SailingSignsRibbonGroup : MenuControl
    {
        #region MenuControl overrides
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/",
                Index = 4,
                MenuType = MenuControlType.Button
            };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var control = new RadRibbonGroup
            {
                Name = GetType().Name,
                Header = "Prvky mapy",
                Icon = null
            };

            return control;
        }
        #endregion
    }
}
