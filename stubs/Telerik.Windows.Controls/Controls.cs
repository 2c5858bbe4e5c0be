// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls): plain controls on WPF's own with
// the members the plug-in sets, mapped to Telerik's XAML namespace. Not the real library.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Telerik.Windows.Controls.RibbonView;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A window's content that is shown in a new WPF window on each ShowDialog, so one instance
    /// can be opened again after Close.
    /// </summary>
    public class RadWindow : HeaderedContentControl
    {
        private Window _window;

        public bool Topmost { get; set; }

        public bool? ShowDialog()
        {
            _window = new Window
            {
                Title = Convert.ToString(Header, CultureInfo.CurrentCulture),
                Topmost = Topmost,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current != null ? Application.Current.MainWindow : null,
                Content = this
            };
            _window.Closed += (sender, e) => ((Window) sender).Content = null;
            return _window.ShowDialog();
        }

        public void Close()
        {
            if (_window != null)
                _window.Close();
            _window = null;
        }
    }

    public class RadBusyIndicator : ContentControl
    {
        private bool _isBusy;

        public object BusyContent { get; set; }

        /// <summary>
        /// While busy, the content is disabled and the busy text shows as its tooltip.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            // Telerik's IsBusy is a dependency property that shows BusyContent in an overlay. This
            // stub's is a plain property, so it can't be a binding target, and it shows no
            // overlay.
            set
            {
                _isBusy = value;
                IsEnabled = !value;
                Cursor = value ? Cursors.Wait : null;
                ToolTip = value ? BusyContent : null;
            }
        }
    }

    public class RadRibbonButton : Button
    {
        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                Content = value;
            }
        }

        /// <summary>
        /// LargeImage and Size are only stored here and never drawn or applied. Telerik's ribbon
        /// button shows the image and sizes itself by Size.
        /// </summary>
        public ImageSource LargeImage { get; set; }

        public ButtonSize Size { get; set; }
    }

    public class RadRibbonToggleButton : ToggleButton
    {
        public ImageSource LargeImage { get; set; }

        public ButtonSize Size { get; set; }
    }

    /// <summary>
    /// A titled group whose Items lie side by side.
    /// </summary>
    public class RadRibbonGroup : GroupBox
    {
        private readonly StackPanel _panel = new StackPanel { Orientation = Orientation.Horizontal };

        public RadRibbonGroup()
        {
            Content = _panel;
        }

        public UIElementCollection Items
        {
            get { return _panel.Children; }
        }

        public object Icon { get; set; }
    }

    /// <summary>
    /// These arguments are empty in this stub, whereas Telerik's carry the old and new value.
    /// </summary>
    public class RadRangeBaseValueChangedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>
    /// A box the user types a number in; Up and Down step it by SmallChange.
    /// </summary>
    public abstract class RadRangeBase : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(RadRangeBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public double? Value
        {
            get { return (double?) GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum { get; set; } = double.MinValue;

        public double SmallChange { get; set; } = 1;

        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            double value;
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && value >= Minimum && value != Value)
                Value = value;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Value = Math.Max(Minimum, (Value ?? 0) + (e.Key == Key.Up ? SmallChange : -SmallChange));
                e.Handled = true;
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (RadRangeBase) d;
            double typed;
            var value = (double?) e.NewValue;
            if (!double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed) || typed != value)
                box.Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
            if (box.ValueChanged != null)
                box.ValueChanged(box, new RadRangeBaseValueChangedEventArgs());
        }
    }

    public class RadNumericUpDown : RadRangeBase
    {
    }

    /// <summary>
    /// A box showing a date and time that the user can type over.
    /// </summary>
    public class RadMaskedDateTimeInput : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(RadMaskedDateTimeInput),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public DateTime? Value
        {
            get { return (DateTime?) GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Mask is stored but ignored: the text is parsed in the current culture only when focus
        /// leaves, whereas Telerik's input holds the typed text to the mask.
        /// </summary>
        public string Mask { get; set; }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            DateTime value;
            if (DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
                Value = value;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (DateTime?) e.NewValue;
            ((RadMaskedDateTimeInput) d).Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }
    }
}

namespace Telerik.Windows.Controls.RibbonView
{
    public enum ButtonSize
    {
        Small,
        Medium,
        Large
    }
}
