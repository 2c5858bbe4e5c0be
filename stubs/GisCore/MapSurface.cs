// Stand-in for the host application's map (GisCore's IMapPlugin): a plain map surface for the
// example host. It keeps the layers and the extent and turns mouse input into map events, but
// renders nothing: ArcGIS's renderer is not rebuilt.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Geometry;
using GisCore.PluginInterfaces;

namespace GisCore
{
    [Export]
    [Export(typeof(IMapPlugin))]
    public class MapSurface : Grid, IMapPlugin
    {
        private const double ClickTolerance = 5;
        private const double MetresPerPixel = 0.0254 / 96;
        private readonly List<Layer> _layers = new List<Layer>();

        // The Elbe below Ústí nad Labem, WGS-84.
        private Envelope _extent = new Envelope { XMin = 14.0, YMin = 50.6, XMax = 14.4, YMax = 50.9 };

        public MapSurface()
        {
            Background = Brushes.AliceBlue;
            ClipToBounds = true;
            Children.Add(new TextBlock
            {
                Text = "Mapa (bez vykreslení): kolečko myši mění měřítko, pravé tlačítko určí polohu GPS.",
                Foreground = Brushes.Gray,
                Margin = new Thickness(6),
                VerticalAlignment = VerticalAlignment.Bottom,
                IsHitTestVisible = false
            });
        }

        public event MapExtentChangedEventHandler MapExtentChanged;

        public event MapMouseEventHandler MapMouseMove;

        public event MapMouseEventHandler MapMouseClick;

        public event MapGestureEventHandler MapGesture;

        /// <summary>
        /// A point the user picked with the right button, for the GPS stand-in.
        /// </summary>
        public event Action<MapPoint> PointPicked;

        public bool IsBusy { get; set; }

        public void RegisterLayer(Layer layer)
        {
            _layers.Add(layer);
            layer.Initialize();
        }

        public void RemoveMapLayer(string id)
        {
            _layers.RemoveAll(l => l.ID == id);
        }

        /// <summary>
        /// Moves the named layers to the top, in the given order.
        /// </summary>
        public void SortMapLayers(string[] topLayerIds)
        {
            foreach (var id in topLayerIds)
            {
                var layer = _layers.FirstOrDefault(l => l.ID == id);
                if (layer == null)
                    continue;
                _layers.Remove(layer);
                _layers.Add(layer);
            }
        }

        public void ZoomTo(Envelope extent)
        {
            _extent = extent;
            RefreshExtent();
        }

        public void RefreshExtent()
        {
            if (MapExtentChanged != null)
                MapExtentChanged(_extent, GetScale(), GetResolution());
        }

        public Envelope GetExtent()
        {
            return _extent;
        }

        public double GetActualWidth()
        {
            return ActualWidth;
        }

        public SpatialReference GetSpatialReference()
        {
            return new SpatialReference(4326);
        }

        public void RegisterControlToMainGrid(UIElement control)
        {
            Children.Add(control);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var handled = false;
            if (MapMouseMove != null)
                MapMouseMove(ToMapPoint(e.GetPosition(this)), ref handled);
        }

        /// <summary>
        /// A click goes first to the graphics under the mouse, then, unless one of them handled
        /// it, to the map.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var point = ToMapPoint(e.GetPosition(this));
            var hit = new Map.MapGestureEventArgs(GestureType.Tap, point, GetResolution());
            var handled = false;
            foreach (var layer in _layers.OfType<GraphicsLayer>().ToList())
            {
                foreach (var graphic in hit.DirectlyOver(ClickTolerance, new[] { layer }).ToList())
                    handled |= layer.OnMouseLeftButtonDown(graphic);
            }
            if (!handled && MapMouseClick != null)
                MapMouseClick(point, ref handled);
        }

        protected override void OnStylusSystemGesture(StylusSystemGestureEventArgs e)
        {
            base.OnStylusSystemGesture(e);
            if (e.SystemGesture != SystemGesture.Tap || MapGesture == null)
                return;
            var point = ToMapPoint(e.GetPosition(this));
            var args = new Map.MapGestureEventArgs(GestureType.Tap, point, GetResolution());
            MapGesture(point, ref args);
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (PointPicked != null)
                PointPicked(ToMapPoint(e.GetPosition(this)));
        }

        /// <summary>
        /// The wheel zooms in or out by half about the point under the mouse.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            var centre = ToMapPoint(e.GetPosition(this));
            var factor = e.Delta > 0 ? 0.5 : 2;
            ZoomTo(new Envelope
            {
                XMin = centre.X - (centre.X - _extent.XMin) * factor,
                XMax = centre.X + (_extent.XMax - centre.X) * factor,
                YMin = centre.Y - (centre.Y - _extent.YMin) * factor,
                YMax = centre.Y + (_extent.YMax - centre.Y) * factor
            });
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            RefreshExtent();
        }

        private MapPoint ToMapPoint(Point position)
        {
            return new MapPoint(
                _extent.XMin + position.X / Math.Max(ActualWidth, 1) * (_extent.XMax - _extent.XMin),
                _extent.YMax - position.Y / Math.Max(ActualHeight, 1) * (_extent.YMax - _extent.YMin))
            {
                SpatialReference = GetSpatialReference()
            };
        }

        /// <summary>
        /// Map units (degrees) per pixel across the width.
        /// </summary>
        private double GetResolution()
        {
            return (_extent.XMax - _extent.XMin) / Math.Max(ActualWidth, 1);
        }

        /// <summary>
        /// The map scale at 96 dpi: metres on the ground per metre on the screen.
        /// </summary>
        private double GetScale()
        {
            var metresPerDegree = 111320 * Math.Cos((_extent.YMin + _extent.YMax) / 2 * Math.PI / 180);
            return GetResolution() * metresPerDegree / MetresPerPixel;
        }
    }
}
