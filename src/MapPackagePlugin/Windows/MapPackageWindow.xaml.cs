namespace MapPackagePlugin.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Input;
    using ESRI.ArcGIS.Client.Local;
    using GisCore;
    using GisCore.Collections;
    using GisCore.PluginInterfaces;
    using GisCore.Utils;
    using GisCore.WPF;
    using global::MapPackagePlugin.Model;
    using NLog;
    using Telerik.Windows.Controls;
    using Process = System.Diagnostics.Process;

    [Export]
    public partial class MapPackageWindow : RadWindow, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Proměnná pro pracovní vlákna.
        /// </summary>
        private BackgroundWorker _workerAddFiles;

        /// <summary>
        /// Proměnná pro pracovní vlákna.
        /// </summary>
        private BackgroundWorker _workerRemoveFiles;

        /// <summary>
        /// Proměnná pro pracovní vlákna.
        /// </summary>
        private BackgroundWorker _workerConvert;

        /// <summary>
        /// Proměnná pro pracovní vlákna.
        /// </summary>
        private BackgroundWorker _workerLoaded;

        /// <summary>
        /// Data grid
        /// </summary>
        private DispatchingObservableCollection<MapPackageFile> _handledFiles;

        /// <summary>
        /// Application changes command
        /// </summary>
        private RelayCommand _applyChangesCmd;

        /// <summary>
        /// Add new files
        /// </summary>
        private RelayCommand _addNewFilesCmd;

        /// <summary>
        /// Remove files
        /// </summary>
        private RelayCommand _removeFilesCmd;

        /// <summary>
        /// Select all
        /// </summary>
        private RelayCommand _selectAllCmd;

        /// <summary>
        /// Deselect all
        /// </summary>
        private RelayCommand _deselectAllCmd;

        /// <summary>
        /// Slouží k otevření souborovýho dialogu
        /// </summary>
        private OpenFileDialog _openFileDialog;
      
        /// <summary>
        /// Proměnná pro ukončení vlákna před dokončením konverze.
        /// </summary>
        private bool _isConversionDone;
        //proměnná kterou je nvstaveno chování okna ( jestli jsou datagridy zaškrtnoty  a tlačítka povolena)
        //důležité pro efektivní funkci plugiunu a bezpečnost operací s plugiunem

        private bool _isUseButton = false;

        #endregion
        
        /// <summary>
        /// Collection handled files
        /// </summary>
        public DispatchingObservableCollection<MapPackageFile> HandledFiles
        {
            // The grid reaches the collection through the binding, and the setter notifies so a
            // new collection replaces the displayed one.
            get { return this._handledFiles; }
            set
            {
                this._handledFiles = value;
                this.PropertyChanged.Raise(() => this.HandledFiles);
            }
        }

        /// <summary>
        /// Možnost zaškrtávání checkboxů a používání tlačítek
        /// </summary>
        public bool IsUseButton
        {
            // Bound to the IsEnabled of the Add checkboxes; it has no change notification, so the
            // UI does not see direct writes to the field while the window is open.
            get { return _isUseButton; }
            private set { _isUseButton = value; }
        }

        #region CMD
        /// <summary>
        /// Applies changes during work and close window
        /// </summary>
        public ICommand ApplyChangesCmd
        {
            get
            {
                return this._applyChangesCmd ??
                      (this._applyChangesCmd = new RelayCommand((param) =>
                      {
                          // Conversion runs only after the user confirms, and the command stays
                          // disabled while the map reports busy.
                          if (MessageBoxHelper.ShowQuestionMB("Provedení změn může trvat několik minut.\nOpravdu provést změny?", "Konverze map")) 
                             this.ConvertS57ToShp();
                      },
                      (param) => !this._mapWindow.IsBusy));
            }
        }

        /// <summary>
        /// Add new files from file dialog box
        /// </summary>
        public ICommand AddNewFilesCmd
        {
            // The file dialog is shown before any background work starts.
            get { return this._addNewFilesCmd ?? (this._addNewFilesCmd = new RelayCommand((param) => AddNewFilesFromFileDialog())); }
        }

        /// <summary>
        /// Remove selected file from list
        /// </summary>
        public ICommand RemoveFilesCmd
        {
            // SelectedItems is a collection, so this check passes even when no rows are selected;
            // an empty selection then simply removes nothing.
            get { return this._removeFilesCmd ?? (this._removeFilesCmd = new RelayCommand((param) => RemoveFilesNotFound(), (param) => this.MapPackagesDataGrid.SelectedItems != null)); }
        }

        /// <summary>
        /// Select all files for convert to Gdb
        /// </summary>
        public ICommand SelectAllCmd
        {
            get { return this._selectAllCmd ?? (this._selectAllCmd = new RelayCommand((param) => SelectAll())); }
        }

        /// <summary>
        /// Deselect all files for convert to Gdb
        /// </summary>
        public ICommand DeselectAllCmd
        {
            get { return this._deselectAllCmd ?? (this._deselectAllCmd = new RelayCommand((param) => DeselectAll())); }
        }

        #endregion

        /// <summary>
        /// Object Logger.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Cesta k Batch souborů
        /// </summary>
        private string PathToBats57ToShp = @"s57toshp\s57toshp\s57toshp.bat";
        // Vstupní parametr pro Batch soubor. Cesta ke konvertovaným souborům.
        private string SourceS57 = @"s57toshp\s57toshp\data\S_57\*.000";
        // Vstupní parametr pro Batch soubor. Cesta ke konvertovaným souborům.
        private string DestinationShp = @"c:\data";

        /// <summary>
        /// Cesta k Batch souborů
        /// </summary>
        private string PathToBatShpToFgdb = @"s57toshp\s57toshp\s57tofgdb.bat";
        /// <summary>
        /// Forward slash path; Windows file APIs accept it the same as a backslash.
        /// </summary>
        private string ZipPathS57ToFgdb = @"s57toshp/s57toshp.zip";

        private string ExtractPath = @"s57toshp";

        private string PathTemplateGdb  = @"s57toshp\s57toshp\ienc_template.gdb";
        /// <summary>
        /// Trailing separator is required because file names are appended by plain string
        /// concatenation in CopyTemplateGdb.
        /// </summary>
        private string DestinationGdb = @"c:\data\ienc.gdb\";

        [Import]
        private IMapPlugin _mapWindow;

        [Import]
        private MapPackagePluginProperties _properties = null;
        /// <summary>
        /// C-tor
        /// </summary>
        public MapPackageWindow()
        {
            // The collection is created after InitializeComponent, but the binding reads it only
            // once the window sets its DataContext.
            InitializeComponent();

            // The backing field is set directly, so no change notification is raised before the
            // bindings exist.
            this._handledFiles = new DispatchingObservableCollection<MapPackageFile>();

            this.DataContext = this;

            this.Loaded += this.MapPackageWindow_Loaded;
            
            Logger.Info("inicialized MapPackageWindow");
        }

        /// <summary>
        /// Remove selected files from folder and list
        /// </summary>
        private void RemoveFilesNotFound()
        {
            // Vytvoření vlákna.
            this._workerRemoveFiles = new BackgroundWorker();
            this._workerRemoveFiles.DoWork += (o, ea) => this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.Debug("Started RemoveFilesNotFound");

                // The list is copied before the selection is cleared so later removals do not
                // change the collection being iterated.
                var selectedMapPackageFiles = this.MapPackagesDataGrid.SelectedItems.Cast<MapPackageFile>().ToList();
                this.MapPackagesDataGrid.UnselectAllCells();
                // The work is posted back to the dispatcher, so deletion runs on the UI thread and
                // the worker itself finishes almost at once.
                foreach (var selectedMapPackageFile in selectedMapPackageFiles)
                {
                    // odstranění z adresáře
                    File.Delete(Properties.Settings.Default.sourceS57 + selectedMapPackageFile.Name);
                    // odstranění z kolekce
                    this.HandledFiles.Remove(selectedMapPackageFile);
                }

                Logger.Debug("Ended RemoveFilesNotFound");
            }), null);

            //ukončení busy indikátoru
            this._workerRemoveFiles.RunWorkerCompleted += (o, ea) =>
            {
                //// Vypnutí IndicatoruZaneprazdneni.
                this.IsBusyIndicator.IsBusy = false;
            };

            // Zapnutí IndicatoruZaneprazdneni.
            this.IsBusyIndicator.IsBusy = true;
            // Spustí vlákno.
            this._workerRemoveFiles.RunWorkerAsync();

        }



        /// <summary>
        /// Add new files to folder. This files used to convert.
        /// </summary>
        private void AddNewFilesFromFileDialog()
        {
            Logger.Debug("Started AddNewFilesFromFileDialog");

            // Otevřeme systémový dialog
            this._openFileDialog = new OpenFileDialog()
            {
                Title = "Otevřít map packages",
                Filter = "S57 files (*.000)|*.000|All files (*.*)|*.*",
                Multiselect = true

            };

            // Pokud je výsledek dialogu pozitivní
            if (this._openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The dialog is read from inside the worker, so it must not be reused until this
                // run finishes.
                this._workerAddFiles = new BackgroundWorker();
                this._workerAddFiles.DoWork += (o, ea) =>
                {
                    // Načteme names a safeName
                    var fileNames = this._openFileDialog.FileNames;
                    var safeFileNames = this._openFileDialog.SafeFileNames;

                    // FileNames and SafeFileNames are paired by index: index i is the full path
                    // and the bare name of the same file.
                    for (var i = 0; i < fileNames.Count(); i++)
                    {
                        // The copy overwrites an existing file of the same name; the list entry is
                        // added only when the name is new, so duplicates leave one row.
                        File.Copy(fileNames[i], Properties.Settings.Default.sourceS57 + safeFileNames[i], true);

                        var newFile = new MapPackageFile()
                        {
                            Name = safeFileNames[i],
                            IsAdd = true
                        };

                        // Names are compared exactly, so entries differing only in letter case
                        // both appear.
                        var file = this.HandledFiles.FirstOrDefault(f => f.Name == newFile.Name);

                        if (file == null)
                        {
                            this.HandledFiles.Add(newFile);
                        }
                    }

                    Logger.Debug("Ended AddNewFilesFromFileDialog");
                };

                this._workerAddFiles.RunWorkerCompleted += (o, ea) =>
                {
                    //// Vypnutí IndicatoruZaneprazdneni.
                    this.IsBusyIndicator.IsBusy = false;

                    if (ea.Error != null)
                    {
                        Logger.Error(ea.Error.Message);
                        MessageBoxHelper.ShowErrorMB("Přidání map neproběhlo úspěšně.", "Přidání map");
                    }
                };

                // Zapnutí IndicatoruZaneprazdneni.
                this.IsBusyIndicator.IsBusy = true;
                // Spustí vlákno.
                this._workerAddFiles.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Open files in directory
        /// </summary>
        public void OpenFilesInDirectory()
        {
            // On first use the source folder is created by extracting the bundled default charts.
            Logger.Debug("Starded OpenFilesInDirectory");
            // Pokud neexistuje správná složka, vytvoříme ji.
            if (!Directory.Exists(Properties.Settings.Default.sourceS57))
            {
                this.UnzipDefaultS57();
            }

            // Ameno souborů v složce source.
            var files = Directory.GetFiles(Properties.Settings.Default.sourceS57);

            // Pro každý soubor
            foreach (var file in files)
            {
                // Odstraníme cestu
                var safeName = file.Substring(Properties.Settings.Default.sourceS57.Length);

                var newFile = new MapPackageFile()
                {
                    Name = safeName,
                    IsAdd = false
                };

                // Ověříme jestli už exituje v kolekci
                var existingFile = this.HandledFiles.FirstOrDefault(f => f.Name == newFile.Name);

                // Neexistují , přidáme do kolekce
                if (existingFile == null)
                {
                    this.HandledFiles.Add(newFile);
                }
            }
            Logger.Debug("Ended OpenFilesInDirectory");
        }

        /// <summary>
        /// Copy selected files for convert
        /// </summary>
        public void CopySelectedFilesS57()
        {
            // The relative path resolves against the current working directory, like every other
            // relative path in this class.
            Logger.Debug("Started CopySelectedFilesS57");
            // path
            const string path = @"s57toshp\s57toshp\data\S_57\";

            // Pokud neexistuje správná cesta , vytvoříme ji
            Directory.CreateDirectory(path);

            // Načteme výbrané soubory pro konverzi
            var selectedFiles = this.HandledFiles.Where(f => f.IsAdd);

            foreach (var selectedFile in selectedFiles)
            {
                // This path inserts an extra backslash, unlike the other joins with sourceS57;
                // Windows treats a doubled separator as a single one.
                File.Copy(Properties.Settings.Default.sourceS57 + @"\" + selectedFile.Name, path + selectedFile.Name, true);
            }
            Logger.Debug("Ended CopySelectedFilesS57");
        }

        /// <summary>
        /// Convert files S57 --> Gdb
        /// </summary>
        public void ConvertS57ToShp()
        {
            // The local server is stopped before conversion, presumably to release files it holds;
            // it is not restarted here.
            if (LocalServer.IsRunning)
            {
                LocalServer.Shutdown();
                Logger.Debug("Shutdown localServer");
            }

            // The field is written directly, so the disabled state is not pushed to the bound
            // checkboxes.
            this._isUseButton = false;
            this._isConversionDone = false;
            this._workerConvert = new BackgroundWorker();
            this._workerConvert.DoWork += (o, ea) =>
            {
                Logger.Debug("Started ConvertS57ToShp");

                // If clearing the old output fails, the run stops; _isConversionDone stays false,
                // so the window remains open.
                try
                {
                    //odstranit stare i_S57 soubory
                    this.RemoveOldFiles();
                }
                catch (Exception e)
                {
                    Logger.Fatal(e.Message,e.StackTrace);
                    MessageBoxHelper.ShowErrorMB("Konverze neproběhla uspěšně.", "Konverze dat");
                    return;
                }

                //Pokud existuje Package , odstraní se - zadáno v nastavení!!!
                if (File.Exists(Properties.Settings.Default.PathToMpk))
                {
                    File.Delete(Properties.Settings.Default.PathToMpk);
                }

                // Batch file Shp skriptu je neexistuje , rozbalí se
                if (!Directory.Exists(@"s57toshp\s57toshp\shp_template\"))
                {
                    this.UnzipS57toShp();
                }

                //ukální zkopírování ( orezačný zoznam)
                this.CopySelectedFilesS57();

                //vytvoření adresáře
                Directory.CreateDirectory(this.DestinationShp);

                //odstranní se pokud existuje a znova zkopíruje
                this.CopyTemplateGdb();

                // startovací položky pro Bcheck souboru Shp2Gdb_Conversion_Batch
                var start = new ProcessStartInfo()
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = this.PathToBatShpToFgdb,// Batch soubor pro konverzi
                    Arguments = this.SourceS57 + " " + this.DestinationShp // Vstupní parametry
                };

                // Spuštění Batch pro konverzi
                Process process = Process.Start(start); // spuštění daného programu dle zadaných parametrů
                // Blocks the worker thread until the batch exits; its exit code is not checked.
                process.WaitForExit(); //čekání na dokonční daného programu
                process.Dispose();


                // Set after the batch finishes so the completion handler closes the window only
                // after a full run.
                this._isConversionDone = true; //k spravnému ukončení pracovnáho vlákna , v případě zavření pluginu
                this._isUseButton = true;
                // rozbalíme nyní vytvořený MapPackage
                this.UnzipMapPackage();

                Logger.Debug("Ended ConvertS57ToShp");
            };

            // Ukončení vlákna.
            this._workerConvert.RunWorkerCompleted += (o, ea) =>
            {
                //// Vypnutí IndicatoruZaneprazdneni.
                this.IsBusyIndicator.IsBusy = false;

                if (ea.Error != null)
                {
                    Logger.Fatal(ea.Error.Message, ea.Error.StackTrace);
                    MessageBoxHelper.ShowErrorMB("Konverze neproběhla uspěšně.", "Konverze dat");
                }

                // _isConversionDone is written on the worker and read here after completion;
                // closing happens only on success.
                if (_isConversionDone)
                {
                    this.Close();
                }
            };

            // Zapnutí IndicatoruZaneprazdneni.
            this.IsBusyIndicator.IsBusy = true;
            // Spustí vlákno.
            this._workerConvert.RunWorkerAsync();
        }

        /// <summary>
        /// Vytovoří batche obsahující pouze nejpotřebnější informace o mapě
        /// </summary>
        private void CreateIndexShp()
        {

            // Tool path and source folder are fixed; the index tool is extracted from its zip on
            // first use.
            Logger.Debug("Started CreateIndexShp");

            if (!File.Exists(@"s57toshp\IndexationShpFile\IndexationShpFile.exe"))
            {
                UnzipIndexationShpFile();
            }
 
            string path =  @"s57toshp\IndexationShpFile\IndexationShpFile.exe";

            string Source = @"c:\data";

            // startovací položky pro Bcheck souboru Shp2Gdb_Conversion_Batch
            var start = new ProcessStartInfo()
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = path,// Batch soubor pro konverzi
                Arguments = Source// Vstupní parametry
            };

            // Spuštění Batch pro konverzi
            Process process = Process.Start(start); // spuštění daného programu dle zadaných parametrů
            // Blocks until the index tool exits; no exit code is read.
            process.WaitForExit(); //čekání na dokonční daného programu
            process.Dispose();


            Logger.Debug("Ended CreateIndexShp");



        }

        /// <summary>
        /// Unzip IndexationShpFile
        /// </summary>
        private void UnzipIndexationShpFile()
        {
            Logger.Debug("Started UnzipIndexationShpFile");

            string pathToZip =  @"s57toshp\IndexationShpFile.zip";
            string unzipPath =  @"s57toshp";

            try
            {
                using (ZipArchive archive = ZipFile.Open(pathToZip, ZipArchiveMode.Read))
                {
                    // Rozballedovat do složky source.
                    archive.ExtractToDirectory(unzipPath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            Logger.Debug("Ended UnzipIndexationShpFile");
        }

        /// <summary>
        /// Odstraňuje staré i_S57 soubory
        /// </summary>
        private void RemoveOldFiles()
        {
            Logger.Debug("Started RemoveOldFiles");
            // Clears the converter input folder and the three fixed output folders; the folders
            // themselves are kept, while the geodatabase folder is removed entirely.
            string path = @"s57toshp\s57toshp\data";

            string path2 = @"C:\data\ienc_a";
            string path3 = @"C:\data\ienc_l";
            string path4 = @"C:\data\ienc_p";

            if (Directory.Exists(path))
            {
                // Vytvoření objektu DirectoryInfo pro  adresář
                var di = new DirectoryInfo(path);

                foreach (var file in di.GetFiles())
                {
                    file.Delete();
                }
                foreach (var subDirectory in di.GetDirectories())
                {
                    subDirectory.Delete(true);
                }
            }

            if (Directory.Exists(path2))
            {
                // Vytvoření objektu DirectoryInfo pro  adresář
                var di = new DirectoryInfo(path2);

                foreach (var file in di.GetFiles())
                {
                    file.Delete();
                }
                foreach (var subDirectory in di.GetDirectories())
                {
                    subDirectory.Delete(true);
                }
            }

            if (Directory.Exists(path3))
            {
                // Vytvoření objektu DirectoryInfo pro  adresář
                var di = new DirectoryInfo(path3);

                foreach (var file in di.GetFiles())
                {
                    file.Delete();
                }
                foreach (var subDirectory in di.GetDirectories())
                {
                    subDirectory.Delete(true);
                }
            }


            if (Directory.Exists(path4))
            {
                // Vytvoření objektu DirectoryInfo pro  adresář
                var di = new DirectoryInfo(path4);

                foreach (var file in di.GetFiles())
                {
                    file.Delete();
                }
                foreach (var subDirectory in di.GetDirectories())
                {
                    subDirectory.Delete(true);
                }
            }
            if (Directory.Exists(DestinationGdb))
            {
                // Vytvoření objektu DirectoryInfo pro  adresář
                var di = new DirectoryInfo(DestinationGdb);

                foreach (var file in di.GetFiles())
                {
                    file.Delete();
                }
                foreach (var subDirectory in di.GetDirectories())
                {
                    subDirectory.Delete(true);
                }
                // Deleting the folder itself means CopyTemplateGdb must recreate it before
                // copying.
                Directory.Delete(DestinationGdb);

            }
            Logger.Debug("Ended RemoveOldFiles");
        }


        /// <summary>
        /// UnzipMapPackage
        /// </summary>
        public void UnzipMapPackage()
        {
            Logger.Debug("Started UnzipMapPackage");

            // The package may already have been deleted at the start of conversion; this check
            // also covers direct calls to this public method.
            if (File.Exists(Properties.Settings.Default.PathToMpk))
            {
                File.Delete(Properties.Settings.Default.PathToMpk);
            }

            // path to zip file
            string pathToZip = @"s57toshp\MapPackage.zip";
            // path to unzip file- old file se odstraní
            string unzipPath = @"c:\data\";

            try
            {
                using (ZipArchive archive = ZipFile.Open(pathToZip, ZipArchiveMode.Read))
                {
                    // Rozballedovat do složky source.
                    archive.ExtractToDirectory(unzipPath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            Logger.Debug("Ended UnzipMapPackage");
        }

        /// <summary>
        /// UnzipS57toShp
        /// </summary>
        private void UnzipS57toShp()
        {
            Logger.Debug("Started UnzipS57toShp");

            try
            {
                using (ZipArchive archive = ZipFile.Open(ZipPathS57ToFgdb, ZipArchiveMode.Read))
                {
                    // Rozballedovat do složky source.
                    archive.ExtractToDirectory(ExtractPath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            Logger.Debug("Ended UnzipS57toShp");
        }


        /// <summary>
        /// UnzipDefaultS57
        /// </summary>
        private void UnzipDefaultS57()
        {
            Logger.Debug("Started UnzipDefaultS57");

            string pathToZip = @"s57toshp/defaultS57.zip";
            string unzipPath = Properties.Settings.Default.sourceS57;

            try
            {
                using (ZipArchive archive = ZipFile.Open(pathToZip, ZipArchiveMode.Read))
                {
                    // Rozballedovat do složky source.
                    archive.ExtractToDirectory(unzipPath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Directory.CreateDirectory(unzipPath);
            }

            Logger.Debug("Ended UnzipDefaultS57");
        }

        /// <summary>
        /// Only top-level files are copied; subfolders of the template are skipped. CopyTo without
        /// overwrite throws if a file exists, so RemoveOldFiles must run first.
        /// </summary>
        private void CopyTemplateGdb()
        {
            //pokud adresář existuje
            if (Directory.Exists(this.PathTemplateGdb))
            {
                // Pokud neexistuje správná cesta , vytvoříme ji
                Directory.CreateDirectory(DestinationGdb);

                // Vytvoření objektu DirectoryInfo pro zdrojový adresář
                var templateDirectory = new DirectoryInfo(PathTemplateGdb);

                // Iterace přes soubory ve zdrojovém adresáři
                foreach (FileInfo fileInfo in templateDirectory.GetFiles())
                {
                    //Kopírování souboru ze zdrojového do cílového umístění
                    fileInfo.CopyTo(DestinationGdb + fileInfo.Name);
                }
                
            }
        }


        /// <summary>
        /// Select all files in dialogbox
        /// </summary>
        private void SelectAll()
        {
            // Setting IsAdd here changes only the model objects; the grid updates only if
            // MapPackageFile raises change notification.
            foreach (var file in this.HandledFiles.Where(file => !file.IsAdd))
            {
                file.IsAdd = true;
            }
        }

        /// <summary>
        /// Deselect all files in dialogbox
        /// </summary>
        private void DeselectAll()
        {
            foreach (var file in this.HandledFiles.Where(file => file.IsAdd))
            {
                file.IsAdd = false;
            }
        }

        /// <summary>
        /// Drops list entries whose file no longer exists in the source folder; iterating over the
        /// array copy allows removal during the loop.
        /// </summary>
        public void CheckExistFile()
        {
            Logger.Debug("Started CheckExistFile");
            var files = this.HandledFiles.ToArray();

            foreach (var file in files)
            {
                if (!File.Exists(Properties.Settings.Default.sourceS57 + file.Name))
                {
                    this.HandledFiles.Remove(file);
                }
            }
            Logger.Debug("Ended CheckExistFile");
        }

        /// <summary>
        /// OnLoaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MapPackageWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Vytvoření vlákna.
            this._workerLoaded = new BackgroundWorker();
            this._workerLoaded.DoWork += (o, ea) =>
            {
                // Loading runs in the background: the folder is scanned, missing files are pruned,
                // then Add is ticked only for files already in the converter input folder, which
                // restores the previous selection.
                this._isUseButton = false;
                OpenFilesInDirectory();
                CheckExistFile();
                // Načteme soubory ve výchozí složce
                foreach (var mapPackageFile in this.HandledFiles)
                {
                    mapPackageFile.IsAdd = false;
                }

                var directory = new DirectoryInfo(@"s57toshp\s57toshp\data\S_57\");

                try
                {
                    var files = directory.GetFiles();

                    foreach (var file in files)
                    {
                        // Matching is by exact name, so an input file with no entry in the library
                        // is ignored.
                        var listedFile = this.HandledFiles.FirstOrDefault(f => f.Name == file.Name);

                        if (listedFile != null)
                        {
                            listedFile.IsAdd = true; // Ano, existuje.
                        }
                    }
                }
                catch (Exception ec)
                {
                    Logger.Fatal(ec.Message);
                }

            };

            // Ukončení vlákna.
            this._workerLoaded.RunWorkerCompleted += (o, ea) =>
            {
                //// Vypnutí IndicatoruZaneprazdneni.
                this.IsBusyIndicator.IsBusy = false;
                Logger.Debug("Add all files selected in dialog");
            };

            // Zapnutí IndicatoruZaneprazdneni.
            this.IsBusyIndicator.IsBusy = true;
            // Spustí vlákno.
            this._workerLoaded.RunWorkerAsync();
        }

        /// <summary>
        /// Implementation of INotifyPropapertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Empty handler; the grid's default sorting takes place.
        /// </summary>
        private void MapPackagesDataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {

        }
    }
}
