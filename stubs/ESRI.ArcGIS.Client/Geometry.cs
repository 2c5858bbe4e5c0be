// Stand-in for ArcGIS Runtime for WPF (ESRI.ArcGIS.Client.Geometry): plain geometry types with
// the members the plug-in calls. Not the real library.
using System.Collections.ObjectModel;

namespace ESRI.ArcGIS.Client.Geometry
{
    public class SpatialReference
    {
        public SpatialReference()
        {
        }

        public SpatialReference(int wkid)
        {
            WKID = wkid;
        }

        public int WKID { get; set; }
    }

    public abstract class Geometry
    {
        public SpatialReference SpatialReference { get; set; }
    }

    public class MapPoint : Geometry
    {
        public MapPoint()
        {
        }

        public MapPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public class Envelope : Geometry
    {
        public double XMin { get; set; }

        public double YMin { get; set; }

        public double XMax { get; set; }

        public double YMax { get; set; }

        public Envelope Extent
        {
            get { return this; }
        }

        /// <summary>
        /// Scales the envelope about its centre by the factor.
        /// </summary>
        public Envelope Expand(double factor)
        {
            var halfWidth = (XMax - XMin) * factor / 2;
            var halfHeight = (YMax - YMin) * factor / 2;
            var centerX = (XMin + XMax) / 2;
            var centerY = (YMin + YMax) / 2;
            return new Envelope
            {
                XMin = centerX - halfWidth,
                XMax = centerX + halfWidth,
                YMin = centerY - halfHeight,
                YMax = centerY + halfHeight,
                SpatialReference = SpatialReference
            };
        }
    }

    public class PointCollection : ObservableCollection<MapPoint>
    {
    }

    public class Polyline : Geometry
    {
        public Polyline()
        {
            Paths = new ObservableCollection<PointCollection>();
        }

        public ObservableCollection<PointCollection> Paths { get; set; }
    }
}
