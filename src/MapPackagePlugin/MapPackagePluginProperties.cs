/*
 * Holds this plugin's settings object, which MEF exports and composes. TokenTimerInterval is the
 * only property left visible in the property grid, and it raises no change notification. Each
 * hidden property (colour, three depth values, the Key and Value lists and the optional time
 * correction) raises PropertyChanged through the Raise helper every time it is set, even when the
 * value is the same. GetPluginInfo hands back the plugin info that MEF injects into a private
 * field.
 */
namespace MapPackagePlugin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Drawing;
    using GisCore;
    using GisCore.PluginProperties;

    [Export]
    public class MapPackagePluginProperties : APluginProperties<MapPackagePluginProperties>, INotifyPropertyChanged
    {
        private double _depthCorrection;
        private double _bathymeryDataOpacity;
        private Color _dataColor;
        private double _depthDive;
        private double _depthMargin;
        private List<double> _key;
        private List<double> _value;
        private DateTime? _timeCorrection;

        /// <summary>
        /// MEF fills this field using the MapPackagePlugin contract. It stays null until
        /// composition completes, so GetPluginInfo returns null before then.
        /// </summary>
        [Import(typeof (MapPackagePlugin))]
        private IPluginInfo _iPluginInfo;

        public MapPackagePluginProperties()
        {
            // Both lists start out empty rather than null, so callers can enumerate Key and Value
            // before anything assigns them.
            this._key = new List<double>();
            this._value = new List<double>();
            // The default is 240 unless something later sets the property. The auto-property has
            // no setter logic, so changing it sends no notification.
            this.TokenTimerInterval = 240;
        }

        public override System.Windows.Controls.UserControl GetControl()
        {
            // Returns null, so the plugin supplies no custom settings control.
            return null;
        }

        public override IPluginInfo GetPluginInfo()
        {
            return this._iPluginInfo;
        }
     
        /// <summary>
        /// Interval pro automatické stahování NTS zpráv
        /// </summary>
        [DisplayName("Interval NTS")]
        [Description("Interval automamtického stažení nových NTS zpráv. Projeví se až po restartu aplikace.")]
        [Category("Základní")]
        public int TokenTimerInterval { get; set; }

        /// <summary>
        /// Browsable(false) hides this property and the ones below from a property grid, but
        /// bindings still see their changes through PropertyChanged.
        /// </summary>
        [Browsable(false)]
        public Color DataColor
        {
            get { return this._dataColor; }
            set
            {
                this._dataColor = value;
                this.PropertyChanged.Raise(() => this.DataColor);
            }
        }

        [Browsable(false)]
        public double DepthCorrection
        {
            get { return this._depthCorrection; }
            set
            {
                this._depthCorrection = value;
                this.PropertyChanged.Raise(() => this.DepthCorrection);
            }
        }

        [Browsable(false)]
        public double DepthDive
        {
            get { return this._depthDive; }
            set
            {
                this._depthDive = value;
                this.PropertyChanged.Raise(() => this.DepthDive);
            }
        }


        [Browsable(false)]
        public double DepthMargin
        {
            get { return this._depthMargin; }
            set
            {
                this._depthMargin = value;
                this.PropertyChanged.Raise(() => this.DepthMargin);
            }
        }

        [Browsable(false)]
        public List<double> Key
        {
            get { return this._key; }
            set
            {
                // Only replacing the list raises a notification. Adding to or removing from the
                // existing list changes nothing that listeners are told about.
                this._key = value;
                this.PropertyChanged.Raise(() => this.Key);
            }
        }

        [Browsable(false)]
        public List<double> Value
        {
            get { return this._value; }
            set
            {
                this._value = value;
                this.PropertyChanged.Raise(() => this.Value);
            }
        }

        [Browsable(false)]
        public DateTime? TimeCorrection
        {
            get { return this._timeCorrection; }
            set
            {
                this._timeCorrection = value;
                this.PropertyChanged.Raise(() => this.TimeCorrection);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
