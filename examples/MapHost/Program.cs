using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows;
using GisCore;
using GisCore.Utils;

namespace MapHost
{
    /// <summary>
    /// Does the host application's part: composes the host's parts and the plug-in with MEF,
    /// shows the main window and, once it is up, initializes every plug-in. Run it from its
    /// output folder, where Signs/ and s57toshp/ lie.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var application = new Application();
            // ManualCorrectionWindow.xaml takes this converter from the host's resources.
            application.Resources.Add("PositiveDoubleConverter", new PositiveDoubleConverter());

            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(SinglePlugin).Assembly),
                new AssemblyCatalog(Path.Combine(folder, "MapPackagePlugin.dll")));
            using (var container = new CompositionContainer(catalog))
            {
                var window = container.GetExportedValue<HostWindow>();
                window.Loaded += (sender, e) =>
                {
                    foreach (var plugin in container.GetExportedValues<SinglePlugin>())
                        plugin.Initialized();
                };
                application.Run(window);
            }
        }
    }
}
