// Stand-in for ArcGIS Runtime for WPF (ESRI.ArcGIS.Client): layers, graphics and the map's
// gesture arguments with the members the plug-in calls. No rendering: a layer initializes
// asynchronously on the dispatcher, as the real one does after asking its service.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Threading;
using ESRI.ArcGIS.Client.Geometry;
using ESRI.ArcGIS.Client.Symbols;

[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/client/2009", "ESRI.ArcGIS.Client")]

namespace ESRI.ArcGIS.Client
{
    public enum GestureType
    {
        Tap,
        Hold,
        DoubleTap
    }

    public class Layer
    {
        public string ID { get; set; }

        public Envelope FullExtent { get; set; }

        public event EventHandler<EventArgs> Initialized;

        public event EventHandler<EventArgs> InitializationFailed;

        /// <summary>
        /// Raises Initialized (or InitializationFailed where the layer has no data) on the
        /// dispatcher once the caller has attached its handlers.
        /// </summary>
        public void Initialize()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                var handler = CanInitialize() ? Initialized : InitializationFailed;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }));
        }

        protected virtual bool CanInitialize()
        {
            return true;
        }
    }

    public class Graphic
    {
        public Graphic()
        {
            Attributes = new Dictionary<string, object>();
        }

        public Geometry.Geometry Geometry { get; set; }

        public Symbol Symbol { get; set; }

        public IDictionary<string, object> Attributes { get; private set; }
    }

    public class GraphicCollection : ObservableCollection<Graphic>
    {
    }

    public class GraphicMouseButtonEventArgs : EventArgs
    {
        public GraphicMouseButtonEventArgs(Graphic graphic)
        {
            Graphic = graphic;
        }

        public Graphic Graphic { get; private set; }

        public bool Handled { get; set; }
    }

    public delegate void GraphicMouseButtonEventHandler(object sender, GraphicMouseButtonEventArgs e);

    public class GraphicsLayer : Layer
    {
        public GraphicsLayer()
        {
            Graphics = new GraphicCollection();
        }

        public GraphicCollection Graphics { get; private set; }

        public event GraphicMouseButtonEventHandler MouseLeftButtonDown;

        /// <summary>
        /// Called by the map surface when the left button goes down on a graphic of this layer.
        /// Returns whether a handler marked the click handled.
        /// </summary>
        public bool OnMouseLeftButtonDown(Graphic graphic)
        {
            var args = new GraphicMouseButtonEventArgs(graphic);
            if (MouseLeftButtonDown != null)
                MouseLeftButtonDown(this, args);
            return args.Handled;
        }
    }

    public class ArcGISDynamicMapServiceLayer : Layer
    {
        public string Url { get; set; }
    }

    public class LayerDefinition
    {
        public int LayerID { get; set; }

        public string Definition { get; set; }
    }

    public class Map
    {
        public class MapGestureEventArgs : EventArgs
        {
            private readonly MapPoint _mapPoint;
            private readonly double _resolution;

            /// <param name="resolution">Map units per screen pixel at the gesture.</param>
            public MapGestureEventArgs(GestureType gesture, MapPoint mapPoint, double resolution)
            {
                Gesture = gesture;
                _mapPoint = mapPoint;
                _resolution = resolution;
            }

            public GestureType Gesture { get; private set; }

            /// <summary>
            /// The graphics of the layers that lie within the tolerance (in pixels) of the
            /// gesture's point.
            /// </summary>
            public IEnumerable<Graphic> DirectlyOver(double tolerance, IEnumerable<GraphicsLayer> layers)
            {
                var limit = tolerance * _resolution;
                return layers.SelectMany(layer => layer.Graphics).Where(g => Distance(g.Geometry) <= limit);
            }

            private double Distance(Geometry.Geometry geometry)
            {
                var point = geometry as MapPoint;
                if (point != null)
                    return Math.Sqrt(Square(point.X - _mapPoint.X) + Square(point.Y - _mapPoint.Y));

                var polyline = geometry as Polyline;
                if (polyline == null)
                    return double.MaxValue;

                var nearest = double.MaxValue;
                foreach (var path in polyline.Paths)
                {
                    for (var i = 0; i < path.Count; i++)
                    {
                        var a = path[i];
                        var b = path[Math.Min(i + 1, path.Count - 1)];
                        nearest = Math.Min(nearest, SegmentDistance(a, b));
                    }
                }
                return nearest;
            }

            private double SegmentDistance(MapPoint a, MapPoint b)
            {
                var dx = b.X - a.X;
                var dy = b.Y - a.Y;
                var lengthSquared = Square(dx) + Square(dy);
                var t = lengthSquared == 0 ? 0 : ((_mapPoint.X - a.X) * dx + (_mapPoint.Y - a.Y) * dy) / lengthSquared;
                t = Math.Max(0, Math.Min(1, t));
                return Math.Sqrt(Square(a.X + t * dx - _mapPoint.X) + Square(a.Y + t * dy - _mapPoint.Y));
            }

            private static double Square(double value)
            {
                return value * value;
            }
        }
    }
}
