/*
 * Loads the plugin's XAML resource dictionary into a private merged dictionary. It then creates
 * one graphics layer with the ID "NtsGraphicsLayer" and registers that layer with the injected map
 * plugin. All of this happens during construction, so NtsGraphicsLayer is set once the constructor
 * returns.
 */
using System;
using System.Windows;
using ESRI.ArcGIS.Client;
using GisCore.PluginInterfaces;
using NLog;

namespace MapPackagePlugin
{
    internal class MapVisualizer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IMapPlugin _mapPlugin;
        private readonly ResourceDictionary _visualizerResourceDictionary;

        public GraphicsLayer NtsGraphicsLayer { get; private set; }

        public MapVisualizer(IMapPlugin mapPlugin)
        {
            this._mapPlugin = mapPlugin;

            var mainResourceDictionary = new ResourceDictionary {Source = new Uri(@"/MapPackagePlugin;component/Graphics/ResourceDictionary.xaml", UriKind.Relative)};

            this._visualizerResourceDictionary = new ResourceDictionary();
            this._visualizerResourceDictionary.MergedDictionaries.Add(mainResourceDictionary);

            this.CreateNtsGraphicsLayer();
        }

        private void CreateNtsGraphicsLayer()
        {
            Logger.Debug("started");
            this.NtsGraphicsLayer = new GraphicsLayer {ID = "NtsGraphicsLayer"};
            // Registration happens once per MapVisualizer instance, so building a second
            // visualizer registers a second layer with the same ID.
            this._mapPlugin.RegisterLayer(this.NtsGraphicsLayer);
        }
    }
}
