/*
 * Maps an integer to one of four bundled PNG images for WPF bindings. It builds a fresh
 * BitmapImage from a relative pack URI on every call, and only converts in that direction.
 */
using GisCore;
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;


namespace MapPackagePlugin.Convertors
{
    [ValueConversionAttribute(typeof(int), typeof(BitmapImage))]
    public class IntToBitmapConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Unboxing needs a boxed int, so null or any other type throws. Values 1, 2 and 3 pick
            // their own image; anything else, such as 0, -1 or 7, falls through to 4.png.
            switch ((int)value)
            {
                case 1:
                    return new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/1.png", System.UriKind.Relative)); 
                case 2:
                    return new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/2.png", System.UriKind.Relative));
                case 3:
                    return new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/3.png", System.UriKind.Relative));
                default:
                    return new BitmapImage(new System.Uri("/MapPackagePlugin;component/Images/4.png", System.UriKind.Relative));
            }
        }

        /// <summary>
        /// Always throws, so bindings that use this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
