/*
 * Bindable map package entry holding a name and an IsAdd flag. Each setter stores the value first
 * and then raises PropertyChanged through the Raise helper, so handlers already see the new value,
 * even when it is unchanged.
 */
using GisCore;
using System.ComponentModel;

namespace MapPackagePlugin.Model
{
   public class MapPackageFile : INotifyPropertyChanged
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                PropertyChanged.Raise(() => Name);
            }
        }

        private bool _isAdd;
        public bool IsAdd
        {
            get { return _isAdd; }
            set
            {
                _isAdd = value;
                PropertyChanged.Raise(() => IsAdd);
            }
        }
      
        public event PropertyChangedEventHandler PropertyChanged;

    }
}
