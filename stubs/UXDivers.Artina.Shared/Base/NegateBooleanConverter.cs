// Stand-in for the UI kit's UXDivers.Artina.Shared.Base assembly (not served here): its boolean
// negating converter.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace UXDivers.Artina.Shared
{
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }
}
