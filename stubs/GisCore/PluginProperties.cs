// Stand-in for the host application's plug-in settings base (GisCore.PluginProperties): what a
// plug-in's properties object offers the host's property grid. Not the host's own code.
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace GisCore.PluginProperties
{
    /// <summary>
    /// Every plug-in's properties object is exported under this type, so the host lists it in its
    /// settings.
    /// </summary>
    [InheritedExport(typeof(APluginProperties))]
    public abstract class APluginProperties
    {
        /// <summary>
        /// The plug-in's own editor, or null where the host's property grid shows the object.
        /// </summary>
        public abstract UserControl GetControl();

        public abstract IPluginInfo GetPluginInfo();
    }

    public abstract class APluginProperties<T> : APluginProperties where T : APluginProperties<T>
    {
    }
}
