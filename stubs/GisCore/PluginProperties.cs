// Stand-in for the host application's plug-in settings base (GisCore.PluginProperties): what a
// plug-in's properties object offers the host's property grid, and the host's keeping of its
// values between runs. Not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace GisCore.PluginProperties
{
    /// <summary>
    /// Every plug-in's properties object is exported under this type, so the host lists it in its
    /// settings. The values shown in the property grid are loaded when the object is composed,
    /// before a plug-in reads them, and saved when the host's settings window closes.
    /// </summary>
    [InheritedExport(typeof(APluginProperties))]
    public abstract class APluginProperties : IPartImportsSatisfiedNotification
    {
        private string SettingsFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GisCore", GetType().FullName + ".settings"); }
        }

        private IEnumerable<PropertyDescriptor> KeptProperties
        {
            get { return TypeDescriptor.GetProperties(this).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable && !p.IsReadOnly); }
        }

        public void OnImportsSatisfied()
        {
            if (!File.Exists(SettingsFile))
                return;
            foreach (var line in File.ReadAllLines(SettingsFile))
            {
                var parts = line.Split(new[] { '=' }, 2);
                var property = KeptProperties.FirstOrDefault(p => p.Name == parts[0]);
                if (property != null && parts.Length == 2)
                    property.SetValue(this, property.Converter.ConvertFromInvariantString(parts[1]));
            }
        }

        /// <summary>
        /// Writes each value of the property grid as a line "name=value".
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllLines(SettingsFile, KeptProperties.Select(p => p.Name + "=" + p.Converter.ConvertToInvariantString(p.GetValue(this))));
        }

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
