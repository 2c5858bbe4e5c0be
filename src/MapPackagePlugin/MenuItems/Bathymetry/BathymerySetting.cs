/*
 * Builds the index 0 entry of the bathymetry group: a horizontal panel of labelled numeric inputs
 * for draught and margin in metres. The inputs are kept in public properties so other code can
 * read their values. GetRegistrationControl assigns these properties, so they stay null until it
 * runs. Each later call replaces them with new controls.
 */
using GisCore;
using MapPackagePlugin.Graphics;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

namespace MapPackagePlugin.MenuItems.Bathymetry
{
    public class BathymerySetting : MenuControl
    {
        /// <summary>
        /// Water-level correction in metres. Unlike the other two inputs it has no Minimum, so
        /// negative corrections are allowed.
        /// </summary>
        public RadNumericUpDown DepthCorrection { get; set; }
        public RadNumericUpDown Dive { get; set; }
        public RadNumericUpDown Margin { get; set; }
        public RadRibbonButton UseCorrection { get; set; }
        public CheckBox UseClassRendererCheckBox { get; set; }
    
        #region MenuControl overrides
        protected override MenuControlRegistration GetRegistration()
        {
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/BathymeryRibbonGroup",
                Index = 0,
                MenuType = MenuControlType.Button
            };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            // Each input sits in its own vertical stack with a bold label above it, and the stacks
            // line up side by side.
            var panel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };

            var divePanel = new StackPanel {Orientation = System.Windows.Controls.Orientation.Vertical};
            divePanel.Children.Add(new TextBlock { Text = "Ponor [m]: ", Margin = new Thickness(5, 2, 5, 2), FontWeight = System.Windows.FontWeights.Bold});
            // Minimum 0 rejects a negative draught. SmallChange 0.01 makes each arrow step one
            // centimetre, for example from 2.50 to 2.51.
            Dive = new RadNumericUpDown { Minimum = 0, ToolTip = "Ponor lodi v metrech", SmallChange = 0.01, Margin = new Thickness(5, 5, 5, 5) };
            divePanel.Children.Add(Dive);
            panel.Children.Add(divePanel);

            var marginPanel = new StackPanel {Orientation =  System.Windows.Controls.Orientation.Vertical};
            marginPanel.Children.Add(new TextBlock { Text = "Marže [m]: ", Margin = new Thickness(5, 2, 5, 2), FontWeight = System.Windows.FontWeights.Bold });
            // Inside the initializer, Margin is the spacing of the new control, not the Margin
            // property of this class that receives it.
            Margin = new RadNumericUpDown { Minimum = 0, ToolTip = "Marže lodi v metrech", SmallChange = 0.01, Margin = new Thickness(5, 5, 5, 5) };
            marginPanel.Children.Add(Margin);
            panel.Children.Add(marginPanel);

            var correctionPanel = new StackPanel {Orientation =  System.Windows.Controls.Orientation.Vertical};
            correctionPanel.Children.Add(new TextBlock { Text = "Korekce hloubky [m]: ", Margin = new Thickness(5, 2, 5, 2), FontWeight = System.Windows.FontWeights.Bold });
            DepthCorrection = new RadNumericUpDown { ToolTip = "Hodnota korekce vodní hladiny", SmallChange = 0.01, Margin = new Thickness(5, 5, 5, 5) };                       
            correctionPanel.Children.Add(DepthCorrection);

            UseCorrection = new RadRibbonButton {Size = ButtonSize.Large, Text = "Nastavit korekci", LargeImage = new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/water_level.png", System.UriKind.Relative))};
            UseClassRendererCheckBox = new CheckBox {Content = "Zbarvení hloubnic", ToolTip = "Zobrazí hloubnice rozlišené barevně podle hloubky"};
            return panel;
        }
        #endregion
    }
}
