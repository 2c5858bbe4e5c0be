/*
 * Loads a local map package into the map, colours depth areas against a dive depth corrected by
 * downloaded water-level values, reports cursor and boat depth, explains map features on click and
 * draws notices fetched from a remote map server. OnImportsSatisfied creates the GPS worker, the
 * sign table and the notice timer; Initialized then wires the ribbon controls, loads corrections
 * and the saved package, and creates the info window in InitializeNts before InitialzeSailingSigns
 * opens it. GPS events arrive on any thread through NotifyEvent, pass a queue to a background
 * worker and go back to the dispatcher for identify calls against the local map service. Identify
 * and query callbacks rebuild layer definitions, raise depth events or fill DescriptionNts for the
 * one shared info window.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Geometry;
using ESRI.ArcGIS.Client.Local;
using ESRI.ArcGIS.Client.Symbols;
using ESRI.ArcGIS.Client.Tasks;
using ESRI.ArcGIS.Client.Toolkit;
using GisCore;
using GisCore.Extensions.LinqExtension;
using GisCore.Extensions.StringExtension;
using GisCore.PluginInterfaces;
using GisCore.Utils;
using GisCore.WPF;
using MapPackagePlugin.Graphics;
using MapPackagePlugin.MenuItems;
using MapPackagePlugin.MenuItems.Bathymetry;
using MapPackagePlugin.MenuItems.NTS;
using MapPackagePlugin.MenuItems.SailingSigns;
using MapPackagePlugin.Model;
using MapPackagePlugin.Windows;
using NLog;
using Telerik.Windows.Controls;
using Point = System.Windows.Point;
using Geometry = ESRI.ArcGIS.Client.Geometry.Geometry;
using PointCollection = ESRI.ArcGIS.Client.Geometry.PointCollection;
using Settings = MapPackagePlugin.Properties.Settings;

namespace MapPackagePlugin
{
	[Export]
	internal class MapPackagePlugin : SinglePlugin, INotifyPropertyChanged
	{
		#region ABOUT MAP PACKAGE

		#region Properties

		/// <summary>
		/// Pixel tolerance shared by the sign identify request and by tap hit-testing on the notice
		/// layer.
		/// </summary>
		private const double TapTolerance = 10.0;
		/// <summary>
		/// Name of the plugin event raised every time IsInfoSign is set.
		/// </summary>
		private const string IsInfoMsg = "IsInfoMsg";
		/// <summary>
		/// Kept in a field because the layer's Initialized callback runs after InitializeMapPackage
		/// has returned and still needs the startup flag.
		/// </summary>
		private bool _isStartupInicializedMapPackage = false;
		private System.Windows.Forms.OpenFileDialog _openFileDialog;
		/// <summary>
		/// Replaced on every package load; the depth, sign and extent code all read it, so it stays
		/// null until the first load has started.
		/// </summary>
		private ArcGISLocalDynamicMapServiceLayer _localDynamicMapServiceLayer;
		private LocalMapService _localMapService;
		private string _pathToMpk;

		/// <summary>
		/// Starts true, so extent-driven depth queries run until the ribbon toggle turns them off.
		/// </summary>
		private bool _visibilityBarhymetry = true;


		public string PathToMpk
		{
			get { return _pathToMpk; }

			set
			{
				_pathToMpk = value;
				PropertyChanged.Raise(() => PathToMpk);
			}
		}

		public bool VisibilityBarhymetry
		{
			get { return _visibilityBarhymetry; }

			set
			{
				_visibilityBarhymetry = value;
				PropertyChanged.Raise(() => VisibilityBarhymetry);
			}
		}

		public override string Title
		{
			get { return "NTS"; }
		}

		#endregion

		#region Fields

		[Import] private IMapPlugin _mapWindow;

		[Import] private IControlManager _controlManager;

		[Import] private MapPackageWindow _mapPackagesWindow;

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Methods

		/// <summary>
		/// Stops the GPS worker loop and the notice refresh timer, both created in
		/// OnImportsSatisfied, and the correction reload timer, which exists only after a load
		/// announced a future publication time.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_bgWorker.CancelAsync();
			_tordalorTokenTimer.Stop();
			if (_reloadCorrectionTimer != null) _reloadCorrectionTimer.Stop();
		}

		/// <summary>
		/// Creates the GPS worker, the sign table and the notice timer, which Initialized and
		/// Dispose later rely on.
		/// </summary>
		public override void OnImportsSatisfied()
		{
			OnImportsSatifiedBathymetry();
			OnImportsSatisfiedSailingSign();
			OnImportsSatisfiedNts();
		}

		/// <summary>
		/// A package path saved from an earlier session is unzipped and loaded in startup mode,
		/// which keeps the current extent instead of zooming. InitializeNts must run before
		/// InitialzeSailingSigns because it creates the info window that InitialzeSailingSigns
		/// opens.
		/// </summary>
		public override void Initialized()
		{
			InitializeControls();
			InicializeBathymetry();

			if (File.Exists(Settings.Default.PathToMpk))
			{
				_mapPackagesWindow.UnzipMapPackage();
				InitializeMapPackage(true);
			}

			InitializeNts();
			InitialzeSailingSigns();

			_mapWindow.MapExtentChanged += _mapWindow_MapExtentChanged;

			Logger.Info("initialized MapPackagePlugin");
		}

		/// <summary>
		/// May be called from any thread; it only enqueues, and WorkerDoWork drains the queue, so
		/// the caller never waits for map work.
		/// </summary>
		public override void NotifyEvent(IPluginInfo sender, PluginEvent e)
		{
			if (e == null)
				throw new ArgumentException("PluginEvent can't be null");

			_queue.Add(e);
		}

		public void InitializeControls()
		{
			var mapPackageManagerButton = _controlManager.GetMenuControl(typeof (MapPackageManagerMenuButton)) as MapPackageManagerMenuButton;
			(mapPackageManagerButton.Control as RadRibbonButton).Command = new RelayCommand(param => OpenMapPackageWindow());

			Logger.Info("Inicialiazed controls");
		}

		private void OpenMapPackageWindow()
		{
			Logger.Debug("Started");

			// An empty setting is reset to the declared default first, so the backslash check
			// below always has a last character to test.
			if (string.IsNullOrEmpty(Settings.Default.sourceS57))
			{
				Settings.Default.sourceS57 = (string) Settings.Default.Properties["sourceS57"].DefaultValue;
			}

			// Makes sure the S57 source path ends in a backslash so file names can be appended. An
			// empty setting has been set back to its default above.
			if (Settings.Default.sourceS57.Substring(Settings.Default.sourceS57.Length - 1) != "\\")
			{
				Settings.Default.sourceS57 += "\\";
			}

			_mapPackagesWindow.ShowDialog();

			// Reloads only when the dialog was confirmed with the use button and the chosen
			// package exists; otherwise the current layer stays.
			if (_mapPackagesWindow.IsUseButton && File.Exists(Settings.Default.PathToMpk))
			{
				InitializeMapPackage(false);
			}

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Starts the local server and a map service for the saved package, then registers a
		/// dynamic layer once the service is running. The map stays busy from here until the layer
		/// reports success or failure, so commands guarded by IsBusy are disabled meanwhile.
		/// </summary>
		private void InitializeMapPackage(bool isStartupInicialized)
		{
			_isStartupInicializedMapPackage = isStartupInicialized;
			Logger.Debug("Started - inicialized local server, create local map service (load mpk) and inicialize local map layer");

			LocalServer.Initialize();
			Logger.Info("Inicialized local server");

			_mapWindow.IsBusy = true;
			_localMapService = new LocalMapService(Settings.Default.PathToMpk) {EnableDynamicLayers = false};
			_localMapService.StartAsync(service =>
			{
				_localDynamicMapServiceLayer = new ArcGISLocalDynamicMapServiceLayer
				{
					Service = _localMapService,
					ID = "localMapLayer",
					EnableDynamicLayers = true,
					Url = _localMapService.UrlMapService
				};

				// Removing by ID first lets a later load replace the previous package layer
				// instead of adding a second one.
				_mapWindow.RemoveMapLayer(_localDynamicMapServiceLayer.ID);
				_mapWindow.RegisterLayer(_localDynamicMapServiceLayer);

				_localDynamicMapServiceLayer.Initialized += (s, e) =>
				{
					_mapWindow.IsBusy = false;
					// Sorts the map layers with the package layer given by ID.
					_mapWindow.SortMapLayers(new[] {_localDynamicMapServiceLayer.ID});

					// At startup the current extent is kept; a load chosen in the dialog zooms to
					// the new package instead.
					if (_isStartupInicializedMapPackage)
					{
						_mapWindow.RefreshExtent();
					}
					else if (_localDynamicMapServiceLayer.FullExtent != null)
					{
						// Expand(1.2) scales the envelope around its centre, e.g. an extent 10 km
						// wide becomes 12 km wide, leaving a margin around the data.
						_mapWindow.ZoomTo(_localDynamicMapServiceLayer.FullExtent.Expand(1.2));
					}

					Logger.Info("initialized localMapLayer");
				};

				// Clearing the busy flag here keeps the UI usable after a failed load; a
				// notification tells the user.
				_localDynamicMapServiceLayer.InitializationFailed += (s, e) =>
				{
					SendNotify("I", "Nebyla načtená podkladová mapa.");
					_mapWindow.IsBusy = false;
					Logger.Fatal("Failed inicialized localMapLayer");
				};
			});
		}

		/// <summary>
		/// Builds a fresh envelope from the layer's full extent and zooms to it with the same 1.2
		/// margin as a dialog load.
		/// </summary>
		private void ZoomToLocalMapLayer(Layer layer)
		{
			Logger.Debug("Started - zoom to map layer");

			var extent = new Envelope
			{
				XMax = layer.FullExtent.Extent.XMax,
				YMax = layer.FullExtent.Extent.YMax,
				XMin = layer.FullExtent.Extent.XMin,
				YMin = layer.FullExtent.Extent.YMin
			};

			_mapWindow.ZoomTo(extent.Expand(1.2));

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Extent-wide depth queries run only at scale 6000 or closer and while bathymetry is
		/// shown, e.g. 1:5000 triggers a query, 1:7000 does not.
		/// </summary>
		private void _mapWindow_MapExtentChanged(Envelope extent, double scale, double resolution)
		{
			if (scale <= 6000 && VisibilityBarhymetry)
			{
				IdentifyTaskExtent(extent);
			}
		}

		#endregion

		#endregion ABOUT MAP PACKAGE

		//###########################################################################

		#region ABOUT BATHYMERY

		#region Props

		private const int IdBathymetryLayer1 = 139; // 5m
		private const int IdBathymetryLayer2 = 138; // 10m
		private const int IdBathymetryLayer3 = 137; // 70m
		private const int IdBathymetryLayerGermany = 140; // zamereno
		private const int IdBathymetryIsolineLayer = 87; // izolinie
		/// <summary>
		/// Incoming GPS event name; the only event WorkerDoWork passes on.
		/// </summary>
		private const string GpsPositionMsg = "gps:position";
		/// <summary>
		/// Raised with the boat's depth value and safe/unsafe status.
		/// </summary>
		private const string DepthMsg = "depth:status";
		/// <summary>
		/// Raised with the cursor depth text and the correction applied.
		/// </summary>
		private const string DepthCursorMsg = "depth:cursor";

		[Import] private MapPackagePluginProperties _properties = null;

		[Import] private ManualCorrectionWindow _manualCorrectionWindow;

		private BackgroundWorker _bgWorker;
		private ObservableCollection<LayerDefinition> _definitionCollection;
		private DispatcherTimer _timer;
		private DispatcherTimer _timerUpDown;
		private MapPoint _currentPositionMouseMove;
		private MapPoint _oldPosition;
		private string _cursorDepth;
		/// <summary>
		/// Null until the first boat identify returns a depth.
		/// </summary>
		private double? _boatDepth;
		/// <summary>
		/// Filled by NotifyEvent from any thread and drained by the background worker; the
		/// concurrent queue keeps arrival order.
		/// </summary>
		private BlockingCollection<PluginEvent> _queue = new BlockingCollection<PluginEvent>(new ConcurrentQueue<PluginEvent>());
		/// <summary>
		/// Captured when the plugin object is constructed, so BeginInvoke calls from the worker and
		/// timer threads run on that thread.
		/// </summary>
		private Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
		private RadRibbonButton _loadCorrectionButton;
		private RadRibbonButton _manualCorrectionButton;
		private WlmServiceInterfaceClient _serviceClient;
		private DispatcherTimer _reloadCorrectionTimer;
		private RelayCommand _setManualCorrectionCmd;
		private double oldSection;
		private double _manualCorrectionDepth;
		/// <summary>
		/// Maps a section key to a water-level correction in metres. The cursor lookup matches only
		/// where consecutive enumerated keys descend, as the fill loops below insert them.
		/// </summary>
		private Dictionary<double, double> _allDepthCorrection;
		private ResourceDictionary _visualizerResourceDictionary;

		#endregion Props

		#region Routed commands

		/// <summary>
		/// Created on first access and then reused, so bindings always get the same command
		/// instance.
		/// </summary>
		public ICommand SetManualCorrectionCmd
		{
			get
			{
				if (_setManualCorrectionCmd == null)
				{
					_setManualCorrectionCmd = new RelayCommand(param => SetManualCorrection());
				}

				return _setManualCorrectionCmd;
			}
		}

		#endregion Routed commands

		#region Props bindings

		public ObservableCollection<LayerDefinition> DefinitionCollection
		{
			get { return _definitionCollection; }

			set
			{
				_definitionCollection = value;
				PropertyChanged.Raise(() => DefinitionCollection);
			}
		}

		public MapPoint CurrentPositionMouseMove
		{
			get { return _currentPositionMouseMove; }

			set
			{
				_currentPositionMouseMove = value;
				PropertyChanged.Raise(() => CurrentPositionMouseMove);
			}
		}

		public MapPoint OldPosition
		{
			get { return _oldPosition; }

			set
			{
				_oldPosition = value;
				PropertyChanged.Raise(() => OldPosition);
			}
		}

		public string CursorDepth
		{
			get { return _cursorDepth; }

			set
			{
				_cursorDepth = value;
				PropertyChanged.Raise(() => CursorDepth);
			}
		}

		public double? BoatDepth
		{
			get { return _boatDepth; }

			set
			{
				_boatDepth = value;
				PropertyChanged.Raise(() => BoatDepth);
			}
		}

		public double ManualCorrectionDepth
		{
			get { return _manualCorrectionDepth; }

			set
			{
				_manualCorrectionDepth = value;
				PropertyChanged.Raise(() => ManualCorrectionDepth);
			}
		}

		public Dictionary<double, double> AllDepthCorrection
		{
			get { return _allDepthCorrection; }

			set
			{
				_allDepthCorrection = value;
				PropertyChanged.Raise(() => AllDepthCorrection);
			}
		}

		public MapPackagePluginProperties Properties
		{
			get { return _properties; }
		}

		#endregion Props bindings

		#region Methods

		/// <summary>
		/// The 0.5 s timer fires an identify once the mouse has rested, and the 1 s timer refreshes
		/// the map after slider changes stop. OldPosition starts as an empty point so the first
		/// mouse-move comparison has something to compare against. Correction data are loaded here
		/// before any depth query can need them.
		/// </summary>
		private void InicializeBathymetry()
		{
			Logger.Debug("Started");

			_definitionCollection = new ObservableCollection<LayerDefinition>();
			_timer = new DispatcherTimer();
			_timer.Interval = TimeSpan.FromSeconds(0.5);
			_timer.Tick += _timer_Tick;

			_timerUpDown = new DispatcherTimer();
			_timerUpDown.Interval = TimeSpan.FromSeconds(1);
			_timerUpDown.Tick += _timerUpDown_Tick;

			OldPosition = new MapPoint();

			InitializedControls();

			LoadCorrectionData();

			_mapWindow.MapMouseMove += _mapWindow_MapMouseMove;

			Logger.Debug("Ended");
		}

		/// <summary>
		/// The worker starts at once; GPS events that come before the package is loaded still reach
		/// IdentifyTaskBathymetryBoat, which returns while the local server is not running.
		/// </summary>
		private void OnImportsSatifiedBathymetry()
		{
			Logger.Debug("Started");

			_bgWorker = new BackgroundWorker();
			_bgWorker.WorkerSupportsCancellation = true;
			_bgWorker.DoWork += WorkerDoWork;
			_bgWorker.RunWorkerAsync();

			_eventManager.RegisterEvent(this, GpsPositionMsg);

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Binds the dive and margin sliders two-way to the stored properties and hooks the
		/// correction, manual correction and bathymetry toggle buttons. The load and manual buttons
		/// are only wired when their controls exist.
		/// </summary>
		private void InitializedControls()
		{
			Logger.Debug("started");

			var bathymerySetting = _controlManager.GetMenuControl(typeof (BathymerySetting)) as BathymerySetting;

			bathymerySetting.Dive.SetBinding(RadRangeBase.ValueProperty, new Binding("DepthDive")
			{
				Source = _properties,
				Mode = BindingMode.TwoWay,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
				ConverterParameter = _mapWindow.IsBusy
			});

			bathymerySetting.Margin.SetBinding(RadRangeBase.ValueProperty, new Binding("DepthMargin")
			{
				Source = _properties,
				Mode = BindingMode.TwoWay,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
				ConverterParameter = _mapWindow.IsBusy
			});

			// Slider changes only restart the debounce timer; the map refresh happens in
			// _timerUpDown_Tick.
			bathymerySetting.Dive.ValueChanged += Dive_ValueChanged;
			bathymerySetting.Margin.ValueChanged += Margin_ValueChanged;

			var loadCorrectionButton = _controlManager.GetMenuControl(typeof (BathymeryLoadCorrectionButton)) as BathymeryLoadCorrectionButton;
			if (loadCorrectionButton != null)
			{
				_loadCorrectionButton = loadCorrectionButton.Control as RadRibbonButton;
				if (_loadCorrectionButton != null)
				{
					_loadCorrectionButton.Command = new RelayCommand(param => LoadCorrectionData());
				}
			}

			var manualCorrectionButton = _controlManager.GetMenuControl(typeof (ManualCorrectionButton)) as ManualCorrectionButton;
			if (manualCorrectionButton != null)
			{
				_manualCorrectionButton = manualCorrectionButton.Control as RadRibbonButton;
				if (_manualCorrectionButton != null)
				{
					_manualCorrectionButton.Command = new RelayCommand(param => _manualCorrectionWindow.ShowDialog());
				}
			}

			// The toggle can run only when the map is idle and a package layer exists. It flips
			// the flag and shows or hides the same four depth sublayers.
			var barhymetryToggleButton = _controlManager.GetMenuControl(typeof (BarhymetryToggleButton)) as BarhymetryToggleButton;
			(barhymetryToggleButton.Control as RadRibbonToggleButton).Command = new RelayCommand(param =>
			{
				VisibilityBarhymetry = !VisibilityBarhymetry;
				if (VisibilityBarhymetry)
				{
					_localDynamicMapServiceLayer.SetLayerVisibility(IdBathymetryLayer1, true);
					_localDynamicMapServiceLayer.SetLayerVisibility(IdBathymetryLayer2, true);
					_localDynamicMapServiceLayer.SetLayerVisibility(IdBathymetryLayer3, true);
					_localDynamicMapServiceLayer.SetLayerVisibility(IdBathymetryIsolineLayer, true);
					_localDynamicMapServiceLayer.Refresh();
				}
				else
				{
					_localDynamicMapServiceLayer.SetLayerVisibility(IdBathymetryLayer1, false);
					_localDynamicMapServiceLayer.SetLayerVisibility(IdBathymetryLayer2, false);
					_localDynamicMapServiceLayer.SetLayerVisibility(IdBathymetryLayer3, false);
					_localDynamicMapServiceLayer.SetLayerVisibility(IdBathymetryIsolineLayer, false);
					_localDynamicMapServiceLayer.Refresh();
				}
			}, param => !_mapWindow.IsBusy && _localDynamicMapServiceLayer != null);

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Identifies depth features under the last mouse position on the first depth layer and the
		/// IdBathymetryLayerGermany layer. Only visible layers are searched, so hiding bathymetry
		/// yields empty results. The answer goes to IdentifyTask_ExecuteCompleted.
		/// </summary>
		private void IdentifyTaskBathymetry()
		{
			Logger.Debug("Started - identify task bathymetry - mouse event");

			if (!LocalServer.IsRunning)
				return;

			try
			{
				var identifyParameters = new IdentifyParameters
				{
					Geometry = CurrentPositionMouseMove,
					MapExtent = _mapWindow.GetExtent(),
					Width = (int) _mapWindow.GetActualWidth(),
					Height = (int) _mapWindow.GetActualWidth(),
					LayerOption = LayerOption.visible,
					Tolerance = 6,
					SpatialReference = _mapWindow.GetSpatialReference()
				};

				identifyParameters.LayerIds.Add(IdBathymetryLayer1);
				identifyParameters.LayerIds.Add(IdBathymetryLayerGermany);

				var queryTask = new IdentifyTask();
				queryTask.Url = _localMapService.UrlMapService;
				queryTask.ExecuteCompleted += IdentifyTask_ExecuteCompleted;
				queryTask.Failed += IdentifyTask_Failed;

				queryTask.ExecuteAsync(identifyParameters);
			}

			catch (Exception e)
			{
				Logger.Fatal(e.Message, e.StackTrace);
			}

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Same identify for a GPS position, run on the dispatcher. It also requires the map
		/// service to be started, since GPS events can come while the package is still loading.
		/// </summary>
		private void IdentifyTaskBathymetryBoat(MapPoint boatPosition)
		{
			Logger.Debug("Started - identify task boat position - response message");

			if (!LocalServer.IsRunning)
				return;

			if (_localMapService.Status == LocalServiceStatus.Started)
			{
				try
				{
					var identifyParameters = new IdentifyParameters
					{
						Geometry = boatPosition,
						MapExtent = _mapWindow.GetExtent(),
						Width = (int) _mapWindow.GetActualWidth(),
						Height = (int) _mapWindow.GetActualWidth(),
						LayerOption = LayerOption.visible,
						Tolerance = 6,
						SpatialReference = _mapWindow.GetSpatialReference()
					};

					identifyParameters.LayerIds.Add(IdBathymetryLayer1);
					identifyParameters.LayerIds.Add(IdBathymetryLayerGermany);

					var queryTask = new IdentifyTask();
					queryTask.Url = _localMapService.UrlMapService;
					queryTask.ExecuteCompleted += identifyTaskBoat_ExecuteCompleted;
					queryTask.Failed += identifyTaskBoat_Failed;

					queryTask.ExecuteAsync(identifyParameters);
				}
				catch (Exception e)
				{
					Logger.Fatal(e.Message, e.StackTrace);
				}
			}
			Logger.Debug("Ended");
		}

		/// <summary>
		/// Identifies over a whole geometry, normally the new map extent, with no pixel tolerance.
		/// All hit features come back to identifyTaskExtent_ExecuteCompleted, which gathers their
		/// section values.
		/// </summary>
		private void IdentifyTaskExtent(Geometry geometry)
		{
			Logger.Debug("Started - identify task bathymetry - mouse event, extent event");

			if (!LocalServer.IsRunning)
				return;

			try
			{
				var identifyParameters = new IdentifyParameters
				{
					Geometry = geometry,
					MapExtent = _mapWindow.GetExtent(),
					Width = (int) _mapWindow.GetActualWidth(),
					Height = (int) _mapWindow.GetActualWidth(),
					LayerOption = LayerOption.visible,
					SpatialReference = _mapWindow.GetSpatialReference()
				};

				identifyParameters.LayerIds.Add(IdBathymetryLayer1);
				identifyParameters.LayerIds.Add(IdBathymetryLayerGermany);

				var queryTask = new IdentifyTask();
				queryTask.Url = _localMapService.UrlMapService;
				queryTask.ExecuteCompleted += identifyTaskExtent_ExecuteCompleted;
				queryTask.Failed += identifyTaskExtent_Failed;

				queryTask.ExecuteAsync(identifyParameters);
			}

			catch (Exception e)
			{
				Logger.Fatal(e.Message, e.StackTrace);
			}

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Rebuilds the definition filters on the two deeper depth layers from the sections found
		/// in the current extent, then redraws the layer. An empty list leaves the current filters
		/// unchanged.
		/// </summary>
		private void UpdateBathymetry(List<double?> sections)
		{
			Logger.Debug("Started");
			if (sections.Count == 0)
				return;

			// A first section of 0 switches both layers to the unmeasured filter, and the other
			// sections in the list are ignored.
			if (sections[0] == 0.0)
			{
				DefinitionCollection = new ObservableCollection<LayerDefinition>();
				AddDefinition(CreateQueryUnmeasured(IdBathymetryLayer3), IdBathymetryLayer3);
				AddDefinition(CreateQueryUnmeasured(IdBathymetryLayer2), IdBathymetryLayer2);
				_localDynamicMapServiceLayer.LayerDefinitions = DefinitionCollection;
				_localDynamicMapServiceLayer.Refresh();
				return;
			}


			if (_localDynamicMapServiceLayer == null)
				return;
			DefinitionCollection = new ObservableCollection<LayerDefinition>();
			AddDefinition(CreateQuery(IdBathymetryLayer3, sections), IdBathymetryLayer3);
			AddDefinition(CreateQuery(IdBathymetryLayer2, sections), IdBathymetryLayer2);
			_localDynamicMapServiceLayer.LayerDefinitions = DefinitionCollection;
			_localDynamicMapServiceLayer.Refresh();
			Logger.Debug("Ended");
		}

		/// <summary>
		/// Used when a feature in view has no section value: no correction is applied and the whole
		/// dive depth plus margin is required on both layers.
		/// </summary>
		private void UpdateBathymetry()
		{
			var requiredDepth = _properties.DepthDive + _properties.DepthMargin;
			// en-GB formatting keeps a decimal point in the query whatever the user's culture,
			// e.g. dive 2.5 plus margin 0.5 gives "wtwdis is NULL AND DRVAL1 > 3".
			string query = string.Format("wtwdis is NULL AND DRVAL1 > {0}", requiredDepth.ToString(CultureInfo.CreateSpecificCulture("en-GB")));


			DefinitionCollection = new ObservableCollection<LayerDefinition>();
			AddDefinition(query, IdBathymetryLayer3);
			AddDefinition(query, IdBathymetryLayer2);
			_localDynamicMapServiceLayer.LayerDefinitions = DefinitionCollection;
			_localDynamicMapServiceLayer.Refresh();
		}

		/// <summary>
		/// Builds an OR chain of clauses, one per correction key near the visible sections. Each
		/// clause bounds wtwdis between the current key and the key of the previous entry and
		/// requires DRVAL1 to exceed the dive depth minus that key's correction, plus the margin on
		/// the deepest layer. Returns null when no key lies in range.
		/// </summary>
		private string CreateQuery(int idLayer, List<double?> sections)
		{
			var oldKey = new KeyValuePair<double, double>();

			var sortedSections = sections.OrderBy(s => s.Value).ToList();
			var firstSectionsEndInterval = sortedSections.FirstOrDefault();
			var lastSectionEndInterval = sortedSections.LastOrDefault();

			// Keys strictly within 0.1 of the visible span are kept, e.g. sections 744.9 and 745.3
			// keep keys above 744.8 and below 745.4.
			var allSections = AllDepthCorrection.Where(t => t.Key > (firstSectionsEndInterval - 0.1)
															&& t.Key < (lastSectionEndInterval + 0.1)).ToList();


			if (allSections == null || allSections.Count < 1)
				return null;

			var lastSection = allSections.Last();
			var builder = "";

			foreach (var section in allSections)
			{
				// Example: dive 2.0, correction 0.3 and margin 0.5 give a threshold of 1.7 on
				// IdBathymetryLayer2 and 2.2 on IdBathymetryLayer3.
				var requiredDepth = _properties.DepthDive;
				requiredDepth = requiredDepth - section.Value;

				if (idLayer == IdBathymetryLayer3)
				{
					requiredDepth = requiredDepth + _properties.DepthMargin;
				}

				// The last kept key closes the chain without a trailing OR.
				if (section.Key == lastSection.Key)
				{
					builder += string.Format("wtwdis > {0} AND wtwdis < {1} AND DRVAL1 > {2}",
						section.Key.ToString(CultureInfo.CreateSpecificCulture("en-GB")),
						oldKey.Key.ToString(CultureInfo.CreateSpecificCulture("en-GB")),
						requiredDepth.ToString(CultureInfo.CreateSpecificCulture("en-GB")));
					continue;
				}

				builder += string.Format("wtwdis > {0} AND wtwdis < {1} AND DRVAL1 > {2} OR ",
					section.Key.ToString(CultureInfo.CreateSpecificCulture("en-GB")),
					oldKey.Key.ToString(CultureInfo.CreateSpecificCulture("en-GB")),
					requiredDepth.ToString(CultureInfo.CreateSpecificCulture("en-GB")));

				// oldKey starts as the default pair with key 0 and afterwards holds the entry just
				// written, forming the other bound of the next clause.
				oldKey = section;
			}
			return builder;
		}


		/// <summary>
		/// Filter for features whose section is 0: only the depth threshold applies, with the
		/// margin added on the deepest layer.
		/// </summary>
		private string CreateQueryUnmeasured(int idLayer)
		{
			var requiredDepth = _properties.DepthDive;
			if (idLayer == IdBathymetryLayer3)
			{
				requiredDepth = requiredDepth + _properties.DepthMargin;
			}

			return string.Format("wtwdis = 0 AND DRVAL1 > {0}",
				requiredDepth.ToString(CultureInfo.CreateSpecificCulture("en-GB")));
		}

		/// <summary>
		/// Appends to DefinitionCollection, which each caller has just replaced with an empty
		/// collection.
		/// </summary>
		private void AddDefinition(string query, int idLayer)
		{
			Logger.Debug("Started");

			var layerDefinition = new LayerDefinition();
			layerDefinition.LayerID = idLayer;
			layerDefinition.Definition = query;
			DefinitionCollection.Add(layerDefinition);
			Logger.Debug("Ended");
		}

		/// <summary>
		/// Downloads water-level corrections, converts them to metres and stores them both in
		/// AllDepthCorrection and in the persisted Key/Value lists. The call returns its response
		/// directly, so the caller waits for the service. On any failure the persisted values are
		/// used, or zero corrections when nothing was persisted. In both cases the map refreshes so
		/// depth colouring and the cursor reading use the result.
		/// </summary>
		private void LoadCorrectionData()
		{
			Logger.Debug("started");

			if (_loadCorrectionButton != null)
			{
				_loadCorrectionButton.IsEnabled = false;
			}

			try
			{
				if (_serviceClient == null)
				{
					_serviceClient = new WlmServiceInterfaceClient();
				}

				// The request arguments are fixed values passed as they stand.
				wlmBySectionResponse response = _serviceClient.wlmBySection(new wlmBySectionRequest("CZ01005", 726, 767, DateTime.Now));

				var allDepthCorrection = new Dictionary<double, double>();

				// The units of the first file's header apply to every value; an empty file list
				// throws here and takes the fallback path.
				wlcHeaderUnitsWlunits units = response.wlm_file_list[0].header.units.wlunits;

				response.wlm_file_list.ForEach(wlm => wlm.wtw_section.ForEach(wtw => wtw.ti_s.ForEach(ti => ti.t.ForEach(t =>
				{
					switch (units)
					{
						case wlcHeaderUnitsWlunits.cm:
							// Centimetre values are scaled to metres, e.g. 35 becomes 0.35. A key
							// already added from another file makes Add throw, which also ends in
							// the fallback path.
							allDepthCorrection.Add((double) t.Value, (double) t.w*0.01);
							break;
						case wlcHeaderUnitsWlunits.m:
							allDepthCorrection.Add((double) t.Value, (double) t.w);
							break;
						// Values in feet add no entries, so the response then counts as empty.
						case wlcHeaderUnitsWlunits.ft:
							break;
					}
				}))));

				// Reload is scheduled for the service's announced next-publication time. A time
				// already in the past would give a negative interval, which the DispatcherTimer
				// does not accept, so no reload is scheduled for it.
				if (response.wlm_file_list[0].header.nextSpecified)
				{
					var nextTime = response.wlm_file_list[0].header.next;
					var ts = nextTime - DateTime.Now;
					_properties.TimeCorrection = DateTime.Now;

					if (ts > TimeSpan.Zero)
					{
						_reloadCorrectionTimer = new DispatcherTimer {Interval = ts};
						_reloadCorrectionTimer.Tick += _reloadCorrectionTimer_Tick;
						_reloadCorrectionTimer.Start();
					}
				}


				// Key and Value are parallel lists, the same index holding one pair. They are
				// cleared only when new data arrived, so an empty download keeps the previous
				// values.
				AllDepthCorrection = new Dictionary<double, double>();
				if (allDepthCorrection.Count > 0)
				{
					_properties.Key.Clear();
					_properties.Value.Clear();
				}
				foreach (var corr in allDepthCorrection)
				{
					AllDepthCorrection.Add(corr.Key, corr.Value);
					_properties.Key.Add(corr.Key);
					_properties.Value.Add(corr.Value);
				}

				// An empty response keeps the stored lists, and every cached pair is used.
				if (allDepthCorrection.Count < 1)
				{
					for (int i = 0; i < _properties.Key.Count; i++)
					{
						AllDepthCorrection.Add(_properties.Key[i], _properties.Value[i]);
					}
				}


				// Refreshing the map and re-identifying at the cursor makes the new corrections
				// visible at once.
				_mapWindow.RefreshExtent();
				IdentifyTaskBathymetry();
				SendNotify("I", "Korekce hloubky byly uspěšně staženy.");
			}
			catch (Exception ex)
			{
				Logger.Error(ex.Message, ex.StackTrace);

				AllDepthCorrection = new Dictionary<double, double>();

				if (_properties.Key.Count < 1)
				{
					// With nothing persisted, keys 767.55, 767.45 and so on, each 0.1 lower while
					// still above 726.55, get a correction of 0. Rounding to two decimals keeps
					// float drift out of the keys.
					var section = 767.55d;

					while (section > 726.55)
					{
						AllDepthCorrection.Add(Math.Round(section, 2), 0);
						section -= 0.1;
					}
				}

				else
				{
					for (int i = 0; i < _properties.Key.Count; i++)
					{
						AllDepthCorrection.Add(_properties.Key[i], _properties.Value[i]);
					}
				}

				SendNotify("W", "Nepodařilo se stáhnout nové korekce hloubky.");
			}

			finally
			{
				// The load button is always re-enabled, whether the download succeeded or not.
				if (_loadCorrectionButton != null)
				{
					_loadCorrectionButton.IsEnabled = true;
				}

				Logger.Debug("ended");
			}

			Logger.Debug("ended");
		}

		/// <summary>
		/// Compares the corrected boat depth with dive depth plus margin; equality counts as safe.
		/// Example: depth 3.0 with correction 0.2 against 2.5 + 0.5 gives 3.2 ≥ 3.0, so it is safe.
		/// </summary>
		private bool IsSafeDepth(double depthCorrection)
		{
			var curentSituation = BoatDepth + depthCorrection;
			var limit = _properties.DepthDive + _properties.DepthMargin;

			return !(curentSituation < limit);
		}

		/// <summary>
		/// Fills the same key range as the fallback with one user-entered correction for every key,
		/// stamps the correction time and refreshes the map and cursor depth.
		/// </summary>
		private void SetManualCorrection()
		{
			Logger.Debug("started");

			AllDepthCorrection = new Dictionary<double, double>();
			var section = 767.55d;

			while (section > 726.55)
			{
				AllDepthCorrection.Add(Math.Round(section, 2), ManualCorrectionDepth);
				section -= 0.1;
			}
			SendNotify("I", "Korekce nastavena ručně na " + ManualCorrectionDepth + " m");
			_properties.TimeCorrection = DateTime.Now;

			_manualCorrectionWindow.Close();

			_mapWindow.RefreshExtent();
			IdentifyTaskBathymetry();

			Logger.Debug("ended");
		}

		/// <summary>
		/// Raises a "Notification" event whose type is "I" for information or "W" for warning, with
		/// the text to show.
		/// </summary>
		private void SendNotify(string type, string text)
		{
			var eventArgs = new PluginEvent("Notification");
			eventArgs.Data.Add("type", type);
			eventArgs.Data.Add("text", text);
			_eventManager.RaiseEvent(this, eventArgs);
		}

		/// <summary>
		/// Runs on a pool thread until Dispose cancels it. An exception from one event is logged
		/// and the loop goes on with the next.
		/// </summary>
		private void WorkerDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
		{
			Logger.Debug("Started");

			var bw = sender as BackgroundWorker;
			if (bw == null)
			{
				Logger.Fatal("Method has been called unexpectally");
				return;
			}

			while (!bw.CancellationPending)
			{
				PluginEvent pluginEvent;
				// The one-second wait returns regularly, so cancellation is seen within about a
				// second even without incoming events.
				if (!_queue.TryTake(out pluginEvent, 1000))
				{
					continue;
				}


				// Other event names are dropped here, so ProcessNotifyEvent's default branch is
				// never reached from this loop.
				if (pluginEvent.Name != GpsPositionMsg)
				{
					continue;
				}

				try
				{
					ProcessNotifyEvent(pluginEvent);
				}
				catch (Exception e)
				{
					Logger.Error(string.Format("Event processing failed: {0}", pluginEvent.Name), e);
				}
			}

			Logger.Debug("Ended");
		}

		private void ProcessNotifyEvent(PluginEvent pluginEvent)
		{
			Logger.Debug("Started");
			switch (pluginEvent.Name)
			{
				case GpsPositionMsg:
					// Positions without a fix, or without a fix entry, are ignored. The casts
					// require the fix flag to be a bool and the coordinates to be doubles, else
					// the worker logs the exception.
					if (pluginEvent.Data.ContainsKey("fix"))
					{
						if ((bool) pluginEvent.Data["fix"])
						{
							// Longitude is the X coordinate and latitude Y.
							var pos = new MapPoint((double) pluginEvent.Data["longitude"], (double) pluginEvent.Data["latitude"]);
							// Identify tasks and map reads must run on the dispatcher, so the
							// query is posted there instead of being run on the worker thread.
							_dispatcher.BeginInvoke(new Action(() => IdentifyTaskBathymetryBoat(pos)));
						}
					}
					break;
				default:
					throw new PluginEventException("Unhandled event");
			}
			Logger.Debug("Ended");
		}

		/// <summary>
		/// Restarting the timer delays the refresh until one second after the last slider change,
		/// so dragging does not trigger a refresh on every step.
		/// </summary>
		private void Dive_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
		{
			if (_timerUpDown.IsEnabled)
			{
				_timerUpDown.Stop();
			}

			_timerUpDown.Start();
		}

		private void Margin_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
		{
			if (_timerUpDown.IsEnabled)
			{
				_timerUpDown.Stop();
			}

			_timerUpDown.Start();
		}

		/// <summary>
		/// One-shot: stops itself so the refresh happens once per burst of changes.
		/// </summary>
		private void _timerUpDown_Tick(object sender, EventArgs e)
		{
			_mapWindow.RefreshExtent();
			_timerUpDown.Stop();
		}

		/// <summary>
		/// Records the pointer and restarts the 0.5 s timer, so the depth identify runs only after
		/// the pointer has rested. Moves to the point already identified are ignored.
		/// </summary>
		private void _mapWindow_MapMouseMove(MapPoint position, ref bool handled)
		{
			Logger.Debug("Started - get mouse position");
			if (position == null) return;
			if (OldPosition.X == position.X && OldPosition.Y == position.Y) return;

			CurrentPositionMouseMove = position;

			if (_timer.IsEnabled)
			{
				_timer.Stop();
			}

			_timer.Start();
			Logger.Debug("Ended");
		}

		/// <summary>
		/// Marks this point as handled before querying, so further move events at the same spot do
		/// not restart the timer.
		/// </summary>
		private void _timer_Tick(object sender, EventArgs e)
		{
			OldPosition = CurrentPositionMouseMove;
			IdentifyTaskBathymetry();
			_timer.Stop();
		}


		private void IdentifyTask_Failed(object sender, TaskFailedEventArgs e)
		{
			Logger.Fatal(e.Error);
		}

		/// <summary>
		/// Turns the first identified depth feature into display text and raises a cursor-depth
		/// event. Attribute values arrive as strings, and the literal "Null" marks a missing value.
		/// The correction, when a section is known, is added to both depth limits.
		/// </summary>
		private void IdentifyTask_ExecuteCompleted(object sender, IdentifyEventArgs e)
		{
			Logger.Debug("Started");
			var onlyResult = e.IdentifyResults.FirstOrDefault();
			var eventArgs = new PluginEvent(DepthCursorMsg);
			if (onlyResult == null)
			{
				// An empty result still raises the event with null values, so listeners can clear
				// their display.
				eventArgs.Data.Add("depth", null);
				eventArgs.Data.Add("correction", null);
			}
			else
			{
				var depth = onlyResult.Feature.Attributes.FirstOrDefault(d => d.Key == "DRVAL1").Value as string;
				var depthPrecise = onlyResult.Feature.Attributes.FirstOrDefault(d => d.Key == "DRVAL2").Value as string;
				var correctionField = onlyResult.Feature.Attributes.FirstOrDefault(d => d.Key == "wtwdis").Value;


				// With only one known limit the text shows that limit and the unknown marker, and
				// no correction is applied.
				if (depthPrecise == "Null")
				{
					CursorDepth = depth + " m - nezjištěno ";
					eventArgs.Data.Add("depth", CursorDepth);
					eventArgs.Data.Add("correction", null);
				}

				else if (depth == "Null")
				{
					CursorDepth = "Nezjištěno - " + depthPrecise + " m";
					eventArgs.Data.Add("depth", CursorDepth);
					eventArgs.Data.Add("correction", null);
				}

				else if (correctionField == null || (string) correctionField == "Null")
				{
					// No section means no correction, e.g. "2.4" and "3.1" give "2.4 m - 3.1 m".
					CursorDepth = Math.Round(double.Parse(depth), 2) + " m" + " - " + Math.Round(double.Parse(depthPrecise), 2) + " m";
					// These values of the second limit mean it is unknown, so only the first limit
					// is shown.
					if (depthPrecise == "-99999" || depthPrecise == "0")
					{
						CursorDepth = depth + " m - nezjištěno ";
					}

					eventArgs.Data.Add("depth", CursorDepth);
					eventArgs.Data.Add("correction", null);
				}


				else
				{
					double section = double.Parse(correctionField as string);
					double correction = 0.0;

					var oldKey = new KeyValuePair<double, double>();

					// Picks the entry whose key is at or below the section while the previous key
					// is above it, i.e. the interval below a higher key. With keys 745.55, 745.45
					// and section 745.5, the 745.45 entry matches. The first entry never matches,
					// and with no match the correction stays 0.
					foreach (var row in AllDepthCorrection)
					{
						if (oldKey.Key != 0.0 && oldKey.Key > section && section >= row.Key)
						{
							correction = row.Value;
						}
						oldKey = row;
					}

					// Example: limits 2.4 and 3.1 with correction 0.3 give "2.7 m - 3.4 m".
					CursorDepth = (Math.Round(double.Parse(depth) + correction, 2)) + " m" + " - " + (Math.Round(double.Parse(depthPrecise) + correction, 2) + " m");
					if (depthPrecise == "-99999" || depthPrecise == "0")
					{
						CursorDepth = depth + " m - nezjištěno ";
					}
					eventArgs.Data.Add("depth", CursorDepth);
					// The correction text carries the time the corrections were last set,
					// formatted as day, month, hour and minute.
					eventArgs.Data.Add("correction", string.Format("{0} m ({1:dd.M. HH:mm})", correction, _properties.TimeCorrection));
				}
			}

			_eventManager.RaiseEvent(this, eventArgs);
			Logger.Debug("Ended");
		}

		private void identifyTaskBoat_Failed(object sender, TaskFailedEventArgs e)
		{
			Logger.Fatal(e.Error);
		}

		/// <summary>
		/// Evaluates the first depth feature at the boat and raises a depth event with a safe flag
		/// and the value to show. No feature means no event at all.
		/// </summary>
		private void identifyTaskBoat_ExecuteCompleted(object sender, IdentifyEventArgs e)
		{
			Logger.Debug("Started");
			var onlyResult = e.IdentifyResults.FirstOrDefault();
			if (onlyResult == null) return;

			var depth = onlyResult.Feature.Attributes.FirstOrDefault(d => d.Key == "DRVAL1").Value as string;

			var eventArgs = new PluginEvent(DepthMsg);
			// A missing depth attribute reports unsafe with an unknown value.
			if (depth == null)
			{
				eventArgs.Data.Add("status", false);
				eventArgs.Data.Add("value", "Neznámá");
			}
			else
			{
				// Stored first because IsSafeDepth reads BoatDepth rather than a parameter.
				BoatDepth = double.Parse(depth);
				bool isSafe = false;
				double valueDisplay = 0.0;

				var knownCorrectionField = onlyResult.Feature.Attributes.FirstOrDefault(d => d.Key == "wtwdis").Value as string;


				// Without a section value the raw depth is judged and shown.
				if (knownCorrectionField == null || knownCorrectionField == "Null")
				{
					isSafe = IsSafeDepth(0);
					valueDisplay = Math.Round(BoatDepth.Value, 2);
				}

				else
				{
					double correction = 0.0;
					// Nearest-key search: an exact key match wins at once; otherwise the key with
					// the smallest distance is taken. Starting at 100 means keys 100 or more away
					// are never used, leaving the correction at 0.
					var section = 100.00;

					foreach (var item in AllDepthCorrection)
					{
						if (item.Key == double.Parse(knownCorrectionField))
						{
							correction = item.Value;
							break;
						}

						// Example: section 745.47 against keys 745.45 and 745.55 gives distances
						// 0.02 and 0.08, so the 745.45 correction is taken.
						if (section <= Math.Abs(item.Key - double.Parse(knownCorrectionField)))
						{
							continue;
						}
						section = Math.Abs(item.Key - double.Parse(knownCorrectionField));
						correction = item.Value; // hodnota korekce pro danou sekci - "svisla vzdalenost hladin"
					}

					isSafe = IsSafeDepth(correction);
					valueDisplay = Math.Round(BoatDepth.Value + correction, 2);
				}


				eventArgs.Data.Add("status", isSafe);
				eventArgs.Data.Add("value", valueDisplay);
			}
			_eventManager.RaiseEvent(this, eventArgs);
			Logger.Debug("Ended");
		}

		/// <summary>
		/// One-shot reload at the announced time; LoadCorrectionData schedules the next one if the
		/// new response announces it.
		/// </summary>
		private void _reloadCorrectionTimer_Tick(object sender, EventArgs e)
		{
			_reloadCorrectionTimer.Stop();
			LoadCorrectionData();
		}

		private void identifyTaskExtent_Failed(object sender, TaskFailedEventArgs e)
		{
			Logger.Fatal(e.Error);
		}

		/// <summary>
		/// Gathers the distinct section values of all features in the extent and rebuilds the depth
		/// filters from them. One feature without a section switches the whole view to the
		/// uncorrected filter.
		/// </summary>
		private void identifyTaskExtent_ExecuteCompleted(object sender, IdentifyEventArgs e)
		{
			Logger.Debug("started");
			var extentIdentify = e.IdentifyResults;
			var sections = new List<double?>();

			foreach (IdentifyResult extentIdenty in extentIdentify)
			{
				foreach (var item in extentIdenty.Feature.Attributes)
				{
					if (item.Key != "wtwdis")
					{
						continue;
					}

					if (item.Value == null)
					{
						UpdateBathymetry();
						return;
					}

					if ((string) item.Value == "Null")
					{
						UpdateBathymetry();
						return;
					}

					// FirstOrDefault returns null when the value is not yet in the list, so it is
					// added; a stored 0 compares equal to 0.0 and is added again when it recurs.
					var addSec = sections.FirstOrDefault(s => s == double.Parse(item.Value as string));

					if (addSec == 0.0 || addSec == null)
					{
						sections.Add(double.Parse(item.Value as string));
					}
				}
			}
			UpdateBathymetry(sections);
			Logger.Debug("ended");
		}

		#endregion Methods
		#endregion

		//#####################################################################################

		#region ABOUT SAILING SIGNS

		#region Props

		private bool _isInfoSign = false;

		/// <summary>
		/// Every set raises IsInfoMsg with the new flag, even when the value does not change, then
		/// notifies bindings.
		/// </summary>
		public bool IsInfoSign
		{
			get { return _isInfoSign; }

			set
			{
				_isInfoSign = value;
				var eventArgs = new PluginEvent(IsInfoMsg);
				eventArgs.Data.Add("IsInfo", _isInfoSign);
				_eventManager.RaiseEvent(this, eventArgs);
				PropertyChanged.Raise(() => IsInfoSign);
			}
		}

		/// <summary>
		/// Outer key is an attribute field name taken from a file name; inner dictionary maps a
		/// code found in that field to its display text.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> _signs;
		private MapPoint _currentMapPointMouseClick;

		#endregion Props

		public Dictionary<string, Dictionary<string, string>> Signs
		{
			get { return _signs; }
			set
			{
				_signs = value;
				PropertyChanged.Raise(() => Signs);
			}
		}

		public MapPoint CurrentMapPointMouseClick
		{
			get { return _currentMapPointMouseClick; }

			set
			{
				_currentMapPointMouseClick = value;
				PropertyChanged.Raise(() => CurrentMapPointMouseClick);
			}
		}

		#region Methods

		/// <summary>
		/// Subscribes to map clicks, opens the info window created in InitializeNts and wires the
		/// info toggle button.
		/// </summary>
		private void InitialzeSailingSigns()
		{
			Logger.Debug("started");

			_mapWindow.MapMouseClick += _mapWindow_MapMouseClick;
			_infoMapWindowNts.IsOpen = true;
			InitializeControlsSailingSign();

			Logger.Debug("ended");
		}

		/// <summary>
		/// Publishes this instance through the static proxy and fills the sign table, which must
		/// exist before ReadAllFiles clears it.
		/// </summary>
		private void OnImportsSatisfiedSailingSign()
		{
			SailingSignsProxy.SailingSignsStaticInstace = this;

			_signs = new Dictionary<string, Dictionary<string, string>>();
			ReadAllFiles();
		}

		private void InitializeControlsSailingSign()
		{
			var infoToggleButton = _controlManager.GetMenuControl(typeof (SailingSignsInfoToggleButton)) as SailingSignsInfoToggleButton;
			(infoToggleButton.Control as RadRibbonToggleButton).Command = new RelayCommand(param =>
			{
				IsInfoSign = !IsInfoSign;
				// The help cursor shows that clicks now query features instead of acting normally
				// on the map.
				Mouse.OverrideCursor = (IsInfoSign) ? Cursors.Help : Cursors.Arrow;
			}, param => !_mapWindow.IsBusy);
		}

		/// <summary>
		/// Loads one code table per file in the Signs folder.
		/// </summary>
		private void ReadAllFiles()
		{
			Logger.Debug("started");

			Signs.Clear();

	

			// The path is relative, so it resolves against the process's current directory.
			var folder = new DirectoryInfo("Signs");
			foreach (var file in folder.GetFiles())
			{
				// The key is the file name up to its first dot, e.g. "CATBRG.csv" becomes
				// "CATBRG"; two files with the same prefix make Add throw.
				var nameParts = file.Name.Split(new []{'.'});
				
				Signs.Add(nameParts[0],ReadFromCsv(file.FullName));
		
			}
			Logger.Debug("ended");
		}

		/// <summary>
		/// Reads a semicolon-separated file after expanding environment variables in its path. Rows
		/// with two fields map field 1 to field 2; rows with three map field 1 to field 3; other
		/// rows are skipped. A failing row, such as a repeated key, is logged and skipped, and a
		/// failure of the whole read returns what was read so far.
		/// </summary>
		private Dictionary<string, string> ReadFromCsv(string path)
		{
			Logger.Debug("started");

			var importFile = path.EvaluateEnvironmentVariables();

			Logger.Info("Read znacky from {0}", importFile);

			using (var stream = new StreamReader(importFile, System.Text.Encoding.Default))
			{
				string line;
				string[] items;

				var diction = new Dictionary<string, string>();

				try
				{
					// The first line is read and discarded as a header.
					line = stream.ReadLine();

					while (!stream.EndOfStream)
					{
						try
						{
							line = stream.ReadLine();
							items = line.Split(';');

							if (items.Length == 2)
							{
								diction.Add(items[0], items[1]);
							}
							else if (items.Length == 3)
							{
								diction.Add(items[0], items[2]);
							}
						}

						catch (Exception ex)
						{
							Logger.Error("Cannot read record from znacky definition.{0}", ex.Message);
							//in case of wrong read file value, skip this record from file
							continue;
						}
					}
				}

				catch (Exception ex)
				{
					Logger.Error("Cannot read znacky definition file.{0}", ex.Message);
					return diction;
				}

				Logger.Debug("ended");
				return diction;
			}
		}

		/// <summary>
		/// Identifies features under a click within TapTolerance pixels on a fixed set of
		/// sublayers. The first result goes to identifyTaskSigns_ExecuteCompleted.
		/// </summary>
		private void IdentifyTaskSailingSigns(MapPoint cursorPosition)
		{
			Logger.Debug("Started");

			if (!LocalServer.IsRunning)
				return;

			try
			{
				var identifyParameters = new IdentifyParameters
				{
					Geometry = cursorPosition,
					MapExtent = _mapWindow.GetExtent(),
					Width = (int) _mapWindow.GetActualWidth(),
					Height = (int) _mapWindow.GetActualWidth(),
					LayerOption = LayerOption.visible,
					Tolerance = (int) TapTolerance,
					SpatialReference = _mapWindow.GetSpatialReference()
				};
				identifyParameters.LayerIds.AddRange(new[] {3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72});
				identifyParameters.LayerIds.AddRange(new[] {103, 106, 107}); //ovzdusna vedeni nadt,z,b                
				identifyParameters.LayerIds.AddRange(new[] {125, 126}); //obzdusna vadeni vodor                
				identifyParameters.LayerIds.AddRange(new[] {20, 58}); //mosty nadt, b
				identifyParameters.LayerIds.Add(82); //prevozy
				identifyParameters.LayerIds.Add(111); //radiove vysilace
				identifyParameters.LayerIds.Add(112); //radiove skupiny
				identifyParameters.LayerIds.Add(92); //plovouci molo
				identifyParameters.LayerIds.Add(113); //sitove body
				identifyParameters.LayerIds.AddRange(new[] {35, 73}); // namestia     
				identifyParameters.LayerIds.AddRange(new[] {36, 74}); // namestia                 
				identifyParameters.LayerIds.AddRange(new[] {38, 76}); //vodni cesty          

				var queryTask = new IdentifyTask();
				queryTask.Url = _localMapService.UrlMapService;
				queryTask.ExecuteCompleted += identifyTaskSigns_ExecuteCompleted;
				queryTask.Failed += identifyTaskSigns_Failed;

				queryTask.ExecuteAsync(identifyParameters);
			}

			catch (Exception e)
			{
				Logger.Fatal(e.Message, e.StackTrace);
			}

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Adds name, length and width rows for a lock feature as its attributes pass by. When four
		/// or more rows have collected, it rebuilds the list with a heading first, then the name,
		/// then the other rows, and returns true so the caller stops reading attributes.
		/// </summary>
		private bool DecodeLock(KeyValuePair<string, object> item)
		{
			switch (item.Key)
			{
				case "OBJNAM":

					// The name is added only once two rows already exist, and only when it has a
					// real value.
					if (DescriptionNts.Count >= 2 && !string.IsNullOrEmpty(item.Value.ToString()) && (string) item.Value != "Null")
					{
						DescriptionNts.Add(new DescriptionSign {Key = "Název: ", Value = item.Value.ToString()});
					}
					break;

				case "horcll":
					DescriptionNts.Add(new DescriptionSign {Key = "Délka: ", Value = item.Value + " m"});
					break;
				case "horclw":
					DescriptionNts.Add(new DescriptionSign {Key = "Šířka: ", Value = item.Value + " m"});
					break;

				default: break;
			}


			if (DescriptionNts.Count >= 4)
			{
				List<DescriptionSign> lst = DescriptionNts.ToList();

				DescriptionNts.Clear();
				DescriptionNts.Add(new DescriptionSign {Key = "Plavebí komora", Value = ""});

				// Remove with a null item finds nothing and leaves the list as it is.
				var nazev = lst.FirstOrDefault(n => n.Key == "Název: ");
				// If no name row was added, nazev is null and the heading is followed by the
				// other rows alone.
				lst.Remove(nazev);

				if (nazev != null)
					DescriptionNts.Add(new DescriptionSign {Key = nazev.Key, Value = nazev.Value});

				foreach (var desc in lst)
				{
					DescriptionNts.Add(new DescriptionSign {Key = desc.Key, Value = desc.Value});
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds a row only when a table exists for the field, the table has the code, the text is
		/// non-empty and DecodeObject has a label for the field.
		/// </summary>
		private void DecodeId(string id, string key)
		{
			Logger.Debug("started");
			if (Signs.ContainsKey(key))
			{
				if (Signs[key].ContainsKey(id))
				{
					string value = Signs[key][id];
					if (string.IsNullOrEmpty(value))
						return;

					string result = DecodeObject(key);
					if (string.IsNullOrEmpty(result))
						return;

					DescriptionNts.Add(new DescriptionSign {Key = result, Value = value});
					PropertyChanged.Raise(() => DescriptionNts);
				}
			}
			Logger.Debug("ended");
		}

		/// <summary>
		/// Labels for the field names that have code tables; any other field gets an empty label,
		/// which makes DecodeId skip it.
		/// </summary>
		private string DecodeObject(string key)
		{
			switch (key)
			{
				case "CATBRG":
					return "Most: ";
				case "CATBUA":
					return "Zastavěná plocha: ";
				case "catbun":
					return "Čerpací stanice: ";
				case "CATCBL":
					return "Nadzemní vedení: ";
				case "CATFRY":
					return "Přívoz: ";
				case "cathlk":
					return "Botel, permanentně zakotvené plavidlo nebo zařízení: ";
				case "fnctnm":
					return "Typ: ";
				case "DIRIMP":
					return "Viditelnost: ";
				case "addmrk":
					return "Umístění: ";
				case "catnmk":
					return "Plavební znak: ";
				case "CATPIP":
					return "Potrubní vedení: ";
				case "PRODCT":
					return "Druh: ";
				case "ponton":
					return "Plovoucí molo: ";
				case "catcom":
					return "Radiostanice: ";
				case "TRAFIC":
					return "Typ: ";
				case "catsit":
					return "Signální stanice: ";
				case "trnbsn":
					return "Obratiště: ";
				default:
					return "";
			}
		}

		private void identifyTaskSigns_Failed(object sender, TaskFailedEventArgs e)
		{
			Logger.Fatal(e.Error);
		}

		/// <summary>
		/// Builds the info rows from the first identified feature only and opens the window at the
		/// clicked point. A feature that yields no rows leaves the window closed.
		/// </summary>
		private void identifyTaskSigns_ExecuteCompleted(object sender, IdentifyEventArgs e)
		{
			Logger.Debug("Started");

			var onlyResult = e.IdentifyResults.FirstOrDefault();

			if (onlyResult == null) return;

			// A fresh collection per click means rows from the previous feature never carry over.
			DescriptionNts = new ObservableCollection<DescriptionSign>();

			foreach (var item in onlyResult.Feature.Attributes)
			{
				if (item.Key == "unlocd")
				{
					DescriptionNts.Add(new DescriptionSign {Key = "ISRS: ", Value = item.Value as string});
				}

				// Every attribute passes through both decoders; DecodeLock's true result ends the
				// loop early.
				DecodeId(item.Value as string, item.Key);
				var lockIt = DecodeLock(item);

				if (lockIt)
				{
					break;
				}
			}

			if (DescriptionNts.Count < 1) return;

			var sign = DescriptionNts.FirstOrDefault(n => n.Key == "Název:");

			if (sign != null && (string) sign.Value == "Null")
			{
				DescriptionNts.Remove(sign);
			}

			_infoMapWindowNts.Anchor = CurrentMapPointMouseClick;
			_infoMapWindowNts.IsOpen = true;

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Any click first closes the open info window. In info mode the click starts a feature
		/// query and is marked handled so the map does not process it further.
		/// </summary>
		private void _mapWindow_MapMouseClick(MapPoint position, ref bool handled)
		{
			if (_infoMapWindowNts.IsOpen)
			{
				_infoMapWindowNts.IsOpen = false;
			}

			CurrentMapPointMouseClick = position;

			if (IsInfoSign)
			{
				IdentifyTaskSailingSigns(position);
				handled = true;
			}
		}

		#endregion Methods

		#endregion

		//#########################################################################################

		#region ABOUT NTS

		#region Props

		private RelayCommand _closeInfoMapWindowCommand;
		private RelayCommand _closeInfoMapWindowNtsCommand;
		private ObservableCollection<DescriptionSign> _descriptionNts;
		/// <summary>
		/// An app setting overrides the default token service address.
		/// </summary>
		private static readonly string SpstokenPath = System.Configuration.ConfigurationManager.AppSettings["SpstokenPath"] ?? "https://maps.example/arcgis/tokens/";
		/// <summary>
		/// Posted verbatim as the form body by GetToken.
		/// </summary>
		private const string SpstokenRequestData = "request=getToken&username=<USERNAME>&password=<PASSWORD>&expiration=60";
		/// <summary>
		/// An app setting overrides the default notice service address; GetGraphics appends a
		/// sublayer number to it.
		/// </summary>
		private static readonly string TordalorArcGisServerPath = System.Configuration.ConfigurationManager.AppSettings["TordalorArcGisServerPath"] ?? "https://maps.example/arcgis/rest/services/notices/MapServer";
		/// <summary>
		/// Point notices in this spatial reference are drawn without coordinate conversion.
		/// </summary>
		private const int DefaultSpatialReference = 4326;
		private ArcGISDynamicMapServiceLayer _arcGisServerLayer;
		private Timer _tordalorTokenTimer;
		private MapVisualizer _mapVisualizer;
		private InfoWindow _infoMapWindowNts;
		private MarkerSymbol _markerSymbol;
		/// <summary>
		/// Success and failure counts of the three notice queries of one refresh;
		/// CheckQueryTaskSuccessOrFailed reports and resets them after three results.
		/// </summary>
		private int _countResultQueryTaskSuccess;
		private int _countResultQueryTaskFailed;

		#endregion Props

		#region Commands

		public ICommand CloseInfoMapWindowCommand
		{
			get
			{
				if (_closeInfoMapWindowCommand == null)
					_closeInfoMapWindowCommand = new RelayCommand(param =>
					{
						_infoMapWindowNts.IsOpen = false;
					});
				return _closeInfoMapWindowCommand;
			}
		}

		#endregion Commands

		#region Property binding

		public ObservableCollection<DescriptionSign> DescriptionNts
		{
			get { return _descriptionNts; }
			set
			{
				_descriptionNts = value;
				PropertyChanged.Raise(() => DescriptionNts);
			}
		}

		#endregion Property binding

		#region Methods

		/// <summary>
		/// Example: an interval setting of 30 minutes gives 1,800,000 ms, and AutoReset repeats the
		/// refresh at that period.
		/// </summary>
		public void OnImportsSatisfiedNts()
		{
			// System.Timers.Timer raises Elapsed on a thread-pool thread, not the dispatcher, so the
			// handler hands the refresh to the dispatcher.
			_tordalorTokenTimer = new Timer {Interval = TimeSpan.FromMinutes(_properties.TokenTimerInterval).TotalMilliseconds, AutoReset = true};
			_tordalorTokenTimer.Elapsed += _tordalorTokenTimer_Elapsed;
		}

		/// <summary>
		/// The symbol is created before the first query so point results always have a template.
		/// The timer starts after the first refresh, and the info window is created here for both
		/// notices and signs.
		/// </summary>
		public void InitializeNts()
		{
			Logger.Debug("started");

			_mapVisualizer = new MapVisualizer(_mapWindow);
			CreateSymbol();
			StartGetNtsMessages();
			InitializedControlsNts();
			_tordalorTokenTimer.Start();
			CreateInfoMapWindowNts();

			_mapVisualizer.NtsGraphicsLayer.MouseLeftButtonDown += NtsGraphicsLayer_MouseLeftButtonDown;

			_mapWindow.MapGesture += _mapWindow_MapGesture;
			Logger.Debug("ended");
		}

		private void InitializedControlsNts()
		{
			var ntsRibbonButton = _controlManager.GetMenuControl(typeof (NTSRibbonButton)) as NTSRibbonButton;
			(ntsRibbonButton.Control as RadRibbonButton).Command = new RelayCommand(param => StartGetNtsMessages());
		}

		/// <summary>
		/// Gets a new token, then clears the notice layer and queries sublayers 2, 1 and 0. Without
		/// a token nothing is cleared, so the previous notices stay on the map.
		/// </summary>
		private void StartGetNtsMessages()
		{
			Logger.Debug("started");

			var token = GetToken();
			if (token == null) return;

			_countResultQueryTaskSuccess = 0;
			_countResultQueryTaskFailed = 0;
			_mapVisualizer.NtsGraphicsLayer.Graphics.Clear();
			GetGraphics(2, token);
			GetGraphics(1, token);
			GetGraphics(0, token);

			Logger.Debug("ended");
		}

		/// <summary>
		/// Posts the form body and returns the whole response text as the token. The request blocks
		/// the calling thread, which is the dispatcher both at startup and on timer refreshes. Any
		/// failure is logged, the user is warned and null is returned.
		/// </summary>
		private string GetToken()
		{
			Logger.Debug("started");

			try
			{
				var request = WebRequest.Create(SpstokenPath);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				var requestData = System.Text.Encoding.UTF8.GetBytes(SpstokenRequestData);
				request.ContentLength = requestData.Length;
				using (var requestStream = request.GetRequestStream())
				{
					requestStream.Write(requestData, 0, requestData.Length);
				}
				using (var response = request.GetResponse())
				{
					var dataStream = response.GetResponseStream();
					var reader = new StreamReader(dataStream);
					Logger.Debug("ended");
					return reader.ReadToEnd();
				}
			}

			catch (Exception e)
			{
				Logger.Fatal(e.Message);
				SendNotify("W", "Nepodařilo se stáhnout NTS zprávy.");
				return null;
			}
		}

		private void CreateInfoMapWindowNts()
		{
			Logger.Debug("Started");

			var resDictionaryNts = new ResourceDictionary();
			resDictionaryNts.Source = new Uri("/MapPackagePlugin;component/Graphics/NtsInfoControl.xaml", UriKind.Relative);

			// Replaces the dictionary CreateSymbol built; the marker symbol already holds its
			// template, so it is unaffected.
			_visualizerResourceDictionary = new ResourceDictionary();
			_visualizerResourceDictionary.MergedDictionaries.Add(resDictionaryNts);

			_infoMapWindowNts = new InfoWindow
			{
				Padding = new Thickness(2),
				CornerRadius = 5,
				Background = Brushes.White,
				BorderBrush = Brushes.Black,
				ContentTemplate = (DataTemplate) _visualizerResourceDictionary["InfoMapWindowNts"]
			};

			_mapWindow.RegisterControlToMainGrid(_infoMapWindowNts);

			Logger.Debug("Ended");
		}

		/// <summary>
		/// Queries every feature of one sublayer with all fields and geometry, passing the token
		/// with the request. Results come back asynchronously to queryTask_ExecuteCompleted or
		/// queryTask_Failed.
		/// </summary>
		private void GetGraphics(int layerId, string token)
		{
			Logger.Debug("started");

			var query = new Query()
			{
				ReturnGeometry = true,
				Where = "1=1"
			};
			query.OutFields.Add("*");

			var queryTask = new QueryTask
			{
				Url = string.Format("{0}/{1}", TordalorArcGisServerPath, layerId),
				Token = token
			};

			queryTask.ExecuteCompleted += queryTask_ExecuteCompleted;
			queryTask.Failed += queryTask_Failed;

			queryTask.ExecuteAsync(query);
			Logger.Debug("ended");
		}

		/// <summary>
		/// Loads the marker template for point notices; the 14-pixel offsets shift the marker
		/// relative to its point.
		/// </summary>
		private void CreateSymbol()
		{
			Logger.Debug("started");


			var resDictionary = new ResourceDictionary();
			resDictionary.Source = new Uri("/MapPackagePlugin;component/Graphics/ResourceDictionary.xaml", UriKind.Relative);

			_visualizerResourceDictionary = new ResourceDictionary();
			_visualizerResourceDictionary.MergedDictionaries.Add(resDictionary);

			_markerSymbol = new MarkerSymbol
			{
				OffsetX = 14,
				OffsetY = 14,
				ControlTemplate = (ControlTemplate) _visualizerResourceDictionary["NtsSymbol"]
			};

			Logger.Debug("ended");
		}

		/// <summary>
		/// Counts results of one refresh and, at the third, reports all success, all failure or a
		/// mix, e.g. two successes and one failure give the partial warning. Counters then reset
		/// for the next refresh.
		/// </summary>
		private void CheckQueryTaskSuccessOrFailed(bool isSuccess)
		{
			Logger.Debug("started");

			if (isSuccess)
			{
				_countResultQueryTaskSuccess++;
			}
			else
			{
				_countResultQueryTaskFailed++;
			}

			// Notification call control
			if (_countResultQueryTaskFailed + _countResultQueryTaskSuccess >= 3)
			{
				if (_countResultQueryTaskSuccess == _countResultQueryTaskFailed + _countResultQueryTaskSuccess)
				{
					SendNotify("I", "Všechny NTS zprávy byly úspěšně staženy.");
				}
				else if (_countResultQueryTaskFailed == _countResultQueryTaskFailed + _countResultQueryTaskSuccess)
				{
					SendNotify("W", "Nepodařilo se stáhnout NTS zprávy.");
				}
				else
				{
					SendNotify("W", "Některé NTS zprávy se nepodařilo stáhnout.");
				}

				_countResultQueryTaskSuccess = _countResultQueryTaskFailed = 0;
			}
			Logger.Debug("ended");
		}

		#endregion Methods

		public ICommand CloseInfoMapWindowNtsCommand
		{
			get
			{
				if (_closeInfoMapWindowNtsCommand == null)
					_closeInfoMapWindowNtsCommand = new RelayCommand(param =>
					{
						_infoMapWindowNts.IsOpen = false;
					});
				return _closeInfoMapWindowNtsCommand;
			}
		}

		#region Events

		/// <summary>
		/// Runs on a pool thread; BeginInvoke moves the refresh, which touches the map layers, onto
		/// the dispatcher.
		/// </summary>
		private void _tordalorTokenTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			Logger.Debug("started");
			_dispatcher.BeginInvoke(new Action(StartGetNtsMessages));
			Logger.Debug("ended");
		}

		private void queryTask_Failed(object sender, TaskFailedEventArgs e)
		{
			Logger.Fatal(e.Error);
			CheckQueryTaskSuccessOrFailed(false);
		}

		/// <summary>
		/// Copies each returned notice into a new graphic in WGS84 with display attributes and adds
		/// it to the notice layer. A query that returns no features still counts as a success.
		/// </summary>
		private void queryTask_ExecuteCompleted(object sender, QueryEventArgs e)
		{
			Logger.Debug("started");
			if (e.FeatureSet.Features.Count > 0)
			{
				foreach (Graphic graphic in e.FeatureSet.Features)
				{
					//Point Layers
					if (e.FeatureSet.GeometryType == GeometryType.Point)
					{
						// Point features that already use WKID 4326 are shown as they are. Others
						// are converted from S-JTSK.
						if (graphic.Geometry is MapPoint)
						{
							var point = graphic.Geometry as MapPoint;
							var korPoint = point.SpatialReference.WKID == DefaultSpatialReference ? new[] {point.X, point.Y} : CoordinateConverter.JtskToWGSConvert(new[] {point.X, point.Y});
							var ntsGraphic = new Graphic
							{
								Geometry = new MapPoint(korPoint[0], korPoint[1]),
								Symbol = _markerSymbol
							};
							// Missing attributes become null; the date and number casts require
							// the stored values to be of exactly those types when present.
							var source = graphic.Attributes.ContainsKey("LOC_NM") ? graphic.Attributes["LOC_NM"] as string : null;
							var content = graphic.Attributes.ContainsKey("contents") ? graphic.Attributes["contents"] as string : null;
							var vStart = graphic.Attributes.ContainsKey("validity_start") ? (DateTime?) graphic.Attributes["validity_start"] : null;
							var vEnd = graphic.Attributes.ContainsKey("validity_end") ? (DateTime?) graphic.Attributes["validity_end"] : null;
							var reason = graphic.Attributes.ContainsKey("reason") ? graphic.Attributes["reason"] as string : null;
							var numNotice = graphic.Attributes.ContainsKey("number_notice") ? (short?) graphic.Attributes["number_notice"] : null;
							var yearNotice = graphic.Attributes.ContainsKey("year_notice") ? (short?) graphic.Attributes["year_notice"] : null;
							// A missing or null group becomes 0.
							var group = graphic.Attributes.ContainsKey("id_skupina") && graphic.Attributes["id_skupina"] != null ? (int) graphic.Attributes["id_skupina"] : 0;


							// Null parts format as empty, e.g. a number 7 with no year gives "/7".
							ntsGraphic.Attributes.Add("Vydání:", string.Format("{0}/{1}", yearNotice, numNotice));
							if (source != null) ntsGraphic.Attributes.Add("Lokace:", source);
							ntsGraphic.Attributes.Add("Platnost:", string.Format("{0:dd.MM. HH:mm} - {1:dd.MM. HH:mm}", vStart, vEnd));
							ntsGraphic.Attributes.Add("Důvod:", reason);
							ntsGraphic.Attributes.Add("Obsah:", content);
							ntsGraphic.Attributes.Add("IdGroup", group);

							_mapVisualizer.NtsGraphicsLayer.Graphics.Add(ntsGraphic);
						}
					}

					//Poliline Layers
					if (e.FeatureSet.GeometryType == GeometryType.Polyline)
					{
						var ntsPolyline = graphic.Geometry as Polyline;
						var ntsGraphic = new Graphic {Geometry = new Polyline()};
						// One graphic gets all paths; its attributes and symbol are set, and it is
						// added to the layer, once after them.
						foreach (var path in ntsPolyline.Paths)
						{
							var newPath = new PointCollection();
							foreach (MapPoint point in path)
							{
								// Unlike points, polyline coordinates are always converted,
								// whatever the source spatial reference.
								var korPoint = CoordinateConverter.JtskToWGSConvert(new[] {point.X, point.Y});
								newPath.Add(new MapPoint(korPoint[0], korPoint[1]));
							}

							(ntsGraphic.Geometry as Polyline).Paths.Add(newPath);
						}

						var source = graphic.Attributes.ContainsKey("LOC_NM") ? graphic.Attributes["LOC_NM"] as string : null;
						var content = graphic.Attributes.ContainsKey("contents") ? graphic.Attributes["contents"] as string : null;
						var vStart = graphic.Attributes.ContainsKey("validity_start") ? (DateTime?) graphic.Attributes["validity_start"] : null;
						var vEnd = graphic.Attributes.ContainsKey("validity_end") ? (DateTime?) graphic.Attributes["validity_end"] : null;
						var reason = graphic.Attributes.ContainsKey("reason") ? graphic.Attributes["reason"] as string : null;
						var numNotice = graphic.Attributes.ContainsKey("number_notice") ? (short?) graphic.Attributes["number_notice"] : null;
						var yearNotice = graphic.Attributes.ContainsKey("year_notice") ? (short?) graphic.Attributes["year_notice"] : null;
						var group = graphic.Attributes.ContainsKey("id_skupina") && graphic.Attributes["id_skupina"] != null ? (int) graphic.Attributes["id_skupina"] : 0;

						ntsGraphic.Attributes.Add("Vydání:", string.Format("{0}/{1}", yearNotice, numNotice));
						if (source != null) ntsGraphic.Attributes.Add("Lokace:", source);
						ntsGraphic.Attributes.Add("Platnost:", string.Format("{0:dd.MM. HH:mm} - {1:dd.MM. HH:mm}", vStart, vEnd));
						ntsGraphic.Attributes.Add("Důvod:", reason);
						ntsGraphic.Attributes.Add("Obsah:", content);
						ntsGraphic.Attributes.Add("IdGroup", group);

						Brush borderColor;

						// Groups 1 and 4 draw orange, 2 and 3 orange-red, and any other group,
						// including a missing one as 0, white.
						switch (group)
						{
							case 1:
							case 4:
								borderColor = Brushes.Orange;
								break;

							case 2:
							case 3:
								borderColor = Brushes.OrangeRed;
								break;

							default:
								borderColor = Brushes.White;
								break;
						}

						ntsGraphic.Symbol = new SimpleLineSymbol()
						{
							Color = borderColor,
							Width = 2
						};

						_mapVisualizer.NtsGraphicsLayer.Graphics.Add(ntsGraphic);
					}
				}
			}

			CheckQueryTaskSuccessOrFailed(true);
			Logger.Debug("ended");
		}

		/// <summary>
		/// Shows a notice's attributes in the info window, but only in info mode; outside it any
		/// open window just closes. The IdGroup entry is left out of the displayed rows.
		/// </summary>
		private void ShowNTSInfoWindow(Graphic graphic)
		{
			_infoMapWindowNts.IsOpen = false;

			if (!IsInfoSign)
				return;

			DescriptionNts = new ObservableCollection<DescriptionSign>();
			foreach (var attr in graphic.Attributes)
			{
				if (attr.Key == "IdGroup")
				{
					continue;
				}
				DescriptionNts.Add(new DescriptionSign {Key = attr.Key, Value = attr.Value});
			}

			// Anchored at the last mouse-move position rather than at the notice's own geometry.
			_infoMapWindowNts.Anchor = CurrentPositionMouseMove;
			_infoMapWindowNts.IsOpen = true;

		}

		/// <summary>
		/// Touch taps hit-test only the notice layer within TapTolerance and show the first graphic
		/// found.
		/// </summary>
		private void _mapWindow_MapGesture(MapPoint position, ref Map.MapGestureEventArgs e)
		{
			if (e.Gesture == GestureType.Tap)
			{
				List<Graphic> graphics = e.DirectlyOver(TapTolerance, new List<GraphicsLayer> {_mapVisualizer.NtsGraphicsLayer}).ToList();

				if (graphics.Any())
				{
					ShowNTSInfoWindow(graphics.First());
				}
			}
		}

		/// <summary>
		/// Marking the event handled keeps the click from also being processed by other handlers.
		/// </summary>
		private void NtsGraphicsLayer_MouseLeftButtonDown(object sender, GraphicMouseButtonEventArgs e)
		{
			ShowNTSInfoWindow(e.Graphic);
			e.Handled = true;
		}

		#endregion Events

		#endregion
	}
}
