// Stand-in for ArcGIS Runtime for WPF (ESRI.ArcGIS.Client.Toolkit): the map's info window.
// Not the real control: it shows its template while open, in the grid the host places it in,
// without following its anchor on a rendered map.
using System.Windows;
using System.Windows.Controls;
using ESRI.ArcGIS.Client.Geometry;

namespace ESRI.ArcGIS.Client.Toolkit
{
    public class InfoWindow : ContentControl
    {
        public InfoWindow()
        {
            Visibility = Visibility.Collapsed;
            // The content template reads its data through bindings of its own; an empty content
            // lets the template be applied.
            Content = string.Empty;
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
        }

        public MapPoint Anchor { get; set; }

        public double CornerRadius { get; set; }

        public bool IsOpen
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
    }
}
