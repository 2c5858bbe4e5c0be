/*
 * Bindable key/value pair. Each setter stores the value and then raises PropertyChanged through
 * GisCore's Raise helper, naming the property by an expression. It notifies even when the same
 * value is assigned again.
 */
using GisCore;
using System.ComponentModel;

namespace MapPackagePlugin.Model
{
   public class DescriptionSign : INotifyPropertyChanged
    {
        private string _key;
        public string Key
        {
            get { return _key; }
            set
            {
                _key = value;
                PropertyChanged.Raise(() => Key);
            }
        }

        private object _value;
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                PropertyChanged.Raise(() => Value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
