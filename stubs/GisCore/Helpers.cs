// Stand-in for the host application's helpers (GisCore): property change, commands, a
// dispatching collection, LINQ and string extensions, message boxes and a number converter, as the
// plug-in calls them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace GisCore
{
    public static class PropertyChangedExtension
    {
        /// <summary>
        /// Raises PropertyChanged for the property the expression reads, with the object it reads
        /// it from as the sender.
        /// </summary>
        public static void Raise<T>(this PropertyChangedEventHandler handler, Expression<Func<T>> property)
        {
            if (handler == null)
                return;
            var member = (MemberExpression) property.Body;
            var owner = member.Expression as ConstantExpression;
            var sender = owner != null ? owner.Value : Expression.Lambda(member.Expression).Compile().DynamicInvoke();
            handler(sender, new PropertyChangedEventArgs(member.Member.Name));
        }
    }
}

namespace GisCore.WPF
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }

    public static class MessageBoxHelper
    {
        public static bool ShowQuestionMB(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public static void ShowErrorMB(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}

namespace GisCore.Utils
{
    /// <summary>
    /// Shows a number and takes back text that is a number of 0 or more; other text leaves the
    /// bound value as it is.
    /// </summary>
    public class PositiveDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double number;
            if (double.TryParse(value as string, NumberStyles.Float, culture, out number) && number >= 0)
                return number;
            return Binding.DoNothing;
        }
    }
}

namespace GisCore.Collections
{
    /// <summary>
    /// An observable collection whose changes, made on any thread, are applied on the dispatcher
    /// it was created on, so bound views may watch it while workers fill it.
    /// </summary>
    public class DispatchingObservableCollection<T> : ObservableCollection<T>
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        protected override void InsertItem(int index, T item)
        {
            OnDispatcher(() => base.InsertItem(index, item));
        }

        protected override void RemoveItem(int index)
        {
            OnDispatcher(() => base.RemoveItem(index));
        }

        protected override void SetItem(int index, T item)
        {
            OnDispatcher(() => base.SetItem(index, item));
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            OnDispatcher(() => base.MoveItem(oldIndex, newIndex));
        }

        protected override void ClearItems()
        {
            OnDispatcher(() => base.ClearItems());
        }

        private void OnDispatcher(Action change)
        {
            if (_dispatcher.CheckAccess())
                change();
            else
                _dispatcher.Invoke(change);
        }
    }
}

namespace GisCore.Extensions.LinqExtension
{
    public static class LinqExtension
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}

namespace GisCore.Extensions.StringExtension
{
    public static class StringExtension
    {
        /// <summary>
        /// Expands every %VARIABLE% of the environment in the text.
        /// </summary>
        public static string EvaluateEnvironmentVariables(this string text)
        {
            return Environment.ExpandEnvironmentVariables(text);
        }
    }
}
