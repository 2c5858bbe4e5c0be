// Stand-in for the host application's map interface (GisCore.PluginInterfaces.IMapPlugin): the
// members the plug-in calls on the host's map. Not the host's own code.
using System.Windows;
using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Geometry;

namespace GisCore.PluginInterfaces
{
    public delegate void MapExtentChangedEventHandler(Envelope extent, double scale, double resolution);

    public delegate void MapMouseEventHandler(MapPoint position, ref bool handled);

    public delegate void MapGestureEventHandler(MapPoint position, ref Map.MapGestureEventArgs e);

    public interface IMapPlugin
    {
        event MapExtentChangedEventHandler MapExtentChanged;

        event MapMouseEventHandler MapMouseMove;

        event MapMouseEventHandler MapMouseClick;

        event MapGestureEventHandler MapGesture;

        bool IsBusy { get; set; }

        void RegisterLayer(Layer layer);

        void RemoveMapLayer(string id);

        void SortMapLayers(string[] topLayerIds);

        void ZoomTo(Envelope extent);

        void RefreshExtent();

        Envelope GetExtent();

        double GetActualWidth();

        SpatialReference GetSpatialReference();

        void RegisterControlToMainGrid(UIElement control);
    }
}
