// Stand-in for ArcGIS Runtime for WPF (ESRI.ArcGIS.Client.Symbols): the symbols the plug-in
// builds. Not the real library; nothing is drawn.
using System.Windows.Controls;
using System.Windows.Media;

namespace ESRI.ArcGIS.Client.Symbols
{
    public abstract class Symbol
    {
    }

    public class MarkerSymbol : Symbol
    {
        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public ControlTemplate ControlTemplate { get; set; }
    }

    public class SimpleLineSymbol : Symbol
    {
        public Brush Color { get; set; }

        public double Width { get; set; }
    }
}
