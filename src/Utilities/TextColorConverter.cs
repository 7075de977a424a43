/*
 * Binding converter that picks black or white text for a SolidColorBrush background, judged only
 * by the brush colour's red channel. It converts one way.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace RalnoBex.Utilities
{
    public class TextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(value is SolidColorBrush))
                return DependencyProperty.UnsetValue;
            // A red value of 128 or below gives White, e.g. R=100. A higher value such as R=200
            // gives Black.
            return (value as SolidColorBrush).Color.R <= 128 ? Brushes.White : Brushes.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
