// Stand-in for ArcGIS Runtime for WPF (ESRI.ArcGIS.Client.Local): the local map server. Not
// rebuilt: a map service "starts" when its map package file exists, and its layer initializes
// only then. Nothing is served or drawn.
using System;
using System.IO;
using System.Windows.Threading;

namespace ESRI.ArcGIS.Client.Local
{
    public enum LocalServiceStatus
    {
        Stopped,
        Starting,
        Started,
        Stopping,
        Error
    }

    public static class LocalServer
    {
        public static bool IsRunning { get; private set; }

        public static void Initialize()
        {
            IsRunning = true;
        }

        public static void Shutdown()
        {
            IsRunning = false;
        }
    }

    public class LocalService
    {
        public LocalServiceStatus Status { get; protected set; }
    }

    public class LocalMapService : LocalService
    {
        public LocalMapService(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public bool EnableDynamicLayers { get; set; }

        public string UrlMapService { get; private set; }

        /// <summary>
        /// Starts the service on the dispatcher and calls back with it: Started where the
        /// package file exists, Error otherwise.
        /// </summary>
        public void StartAsync(Action<LocalService> callback)
        {
            Status = LocalServiceStatus.Starting;
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                Status = File.Exists(Path) ? LocalServiceStatus.Started : LocalServiceStatus.Error;
                if (Status == LocalServiceStatus.Started)
                    UrlMapService = new Uri(System.IO.Path.GetFullPath(Path)).AbsoluteUri + "/MapServer";
                callback(this);
            }));
        }
    }

    public class ArcGISLocalDynamicMapServiceLayer : ArcGISDynamicMapServiceLayer
    {
        public LocalMapService Service { get; set; }

        public bool EnableDynamicLayers { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<LayerDefinition> LayerDefinitions { get; set; }

        public void SetLayerVisibility(int layerId, bool visible)
        {
        }

        public void Refresh()
        {
        }

        protected override bool CanInitialize()
        {
            return Service != null && Service.Status == LocalServiceStatus.Started;
        }
    }
}
