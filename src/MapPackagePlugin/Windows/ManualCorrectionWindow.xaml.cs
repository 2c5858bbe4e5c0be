using System.ComponentModel.Composition;
using System.Diagnostics.Contracts;
using Telerik.Windows.Controls;

namespace MapPackagePlugin.Windows
{
    /// <summary>
    /// Interaction logic for ManualCorrectionWindow.xaml
    /// </summary>
    [Export]
    public partial class ManualCorrectionWindow : RadWindow, IPartImportsSatisfiedNotification
    {
        #region Fields

        /// <summary>
        /// Reference to plugin
        /// </summary>
        [Import]
        private MapPackagePlugin _mapPackagePlugin;

        #endregion

        /// <summary>
        /// C'tor
        /// </summary>
        public ManualCorrectionWindow()
        {
            // Imports are not set yet here; the DataContext is assigned in OnImportsSatisfied.
            InitializeComponent();
        }

        #region Implementation of IPartImportsSatisfiedNotification
        /// <summary>
        /// Set a DataContext of window
        /// </summary>
        public void OnImportsSatisfied()
        {
            // Bindings in the XAML go through the plugin, for example Properties.DepthMargin, so
            // the plugin must expose a Properties member.
            this.DataContext = this._mapPackagePlugin;
        }
        #endregion
    }
}
