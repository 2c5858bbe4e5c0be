// Stand-in for the host application's main window (GisCore): a ribbon area with the plug-ins'
// controls and the settings button, the map area and a status line; with the settings window
// (the host's property grid) and a GPS stand-in. Plain versions written for the example host.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;
using ESRI.ArcGIS.Client.Geometry;
using GisCore.PluginInterfaces;
using GisCore.PluginProperties;

namespace GisCore
{
    [Export]
    public class HostWindow : Window
    {
        private readonly TextBlock _notification = new TextBlock();
        private readonly TextBlock _cursorDepth = new TextBlock();
        private readonly TextBlock _boatDepth = new TextBlock();

        [ImportingConstructor]
        public HostWindow(ControlManager controlManager, MapSurface map, EventManager eventManager,
            [ImportMany] IEnumerable<Lazy<APluginProperties>> pluginProperties)
        {
            Title = "GisCore";
            Width = 1100;
            Height = 700;

            var settingsButton = new Button { Content = "Nastavení", Margin = new Thickness(3) };
            settingsButton.Click += (sender, e) =>
                new SettingsWindow(pluginProperties.Select(p => p.Value).ToList()) { Owner = this }.ShowDialog();
            var ribbon = new StackPanel { Orientation = Orientation.Horizontal };
            ribbon.Children.Add(settingsButton);
            controlManager.PlaceControls(ribbon);

            var statusBar = new StatusBar();
            statusBar.Items.Add(_notification);
            statusBar.Items.Add(new Separator());
            statusBar.Items.Add(_cursorDepth);
            statusBar.Items.Add(new Separator());
            statusBar.Items.Add(_boatDepth);

            var layout = new DockPanel();
            DockPanel.SetDock(ribbon, Dock.Top);
            DockPanel.SetDock(statusBar, Dock.Bottom);
            layout.Children.Add(ribbon);
            layout.Children.Add(statusBar);
            layout.Children.Add(map);
            Content = layout;

            var gps = new GpsStandIn(eventManager);
            map.PointPicked += gps.Report;
            eventManager.EventRaised += (sender, e) => Dispatcher.BeginInvoke(new Action(() => ShowStatus(e)));
        }

        private void ShowStatus(PluginEvent e)
        {
            switch (e.Name)
            {
                case "Notification":
                    _notification.Text = string.Format("[{0}] {1}", e.Data["type"], e.Data["text"]);
                    break;
                case "depth:cursor":
                    _cursorDepth.Text = string.Format("Hloubka pod kurzorem: {0}  korekce: {1}", e.Data["depth"] ?? "–", e.Data["correction"] ?? "–");
                    break;
                case "depth:status":
                    _boatDepth.Text = string.Format("Hloubka pod lodí: {0} ({1})", e.Data["value"], (bool) e.Data["status"] ? "bezpečná" : "nebezpečná");
                    break;
            }
        }
    }

    /// <summary>
    /// The host's property grid: each plug-in's own settings control or, where it has none, a
    /// property grid of its properties object. The values are saved when the window closes.
    /// </summary>
    internal class SettingsWindow : Window
    {
        public SettingsWindow(IList<APluginProperties> pluginProperties)
        {
            Title = "Nastavení";
            Width = 450;
            Height = 400;

            var panel = new StackPanel();
            foreach (var properties in pluginProperties)
            {
                var info = properties.GetPluginInfo();
                panel.Children.Add(new TextBlock { Text = info != null ? info.Title : properties.GetType().Name, FontWeight = FontWeights.Bold, Margin = new Thickness(3) });
                panel.Children.Add((UIElement) properties.GetControl() ?? new WindowsFormsHost
                {
                    Height = 250,
                    Child = new System.Windows.Forms.PropertyGrid { SelectedObject = properties }
                });
            }
            Content = new ScrollViewer { Content = panel };

            Closed += (sender, e) =>
            {
                foreach (var properties in pluginProperties)
                    properties.Save();
            };
        }
    }

    /// <summary>
    /// Stands in for a GPS plug-in (a device is not rebuilt): reports a fix at the point the user
    /// picks on the map.
    /// </summary>
    internal class GpsStandIn : IPluginInfo
    {
        private readonly IEventManager _eventManager;

        public GpsStandIn(IEventManager eventManager)
        {
            _eventManager = eventManager;
        }

        public string Title
        {
            get { return "GPS"; }
        }

        public void Report(MapPoint position)
        {
            var e = new PluginEvent("gps:position");
            e.Data.Add("fix", true);
            e.Data.Add("longitude", position.X);
            e.Data.Add("latitude", position.Y);
            _eventManager.RaiseEvent(this, e);
        }
    }
}
