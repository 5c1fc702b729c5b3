/*
 * Two one-way converters turn a NotificationType into what a notification shows:
 * NotificationIconConverter picks an icon character from GrialShapesFont, and
 * NotificationColorConverter looks up a named colour in the application's resource dictionary.
 * Both use the same case order, with Confirmation and Success treated alike and every unlisted
 * value falling through to Close and ErrorColor.
 */
using System.Globalization;
using DaltaFen.Models;
using Xamarin.Forms;

namespace DaltaFen.Helpers
{
    public class NotificationIconConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxes the bound value; a null or a value of another type throws here instead of
            // producing an icon.
            var userMessageType = (NotificationType) value;

            switch (userMessageType)
            {
                case NotificationType.Confirmation:
                    return GrialShapesFont.Check;
                case NotificationType.Notification:
                    return GrialShapesFont.Notifications;
                case NotificationType.Success:
                    return GrialShapesFont.Check;
                case NotificationType.Warning:
                    return GrialShapesFont.Warning;
                default:
                    return GrialShapesFont.Close;
            }
        }

        /// <summary>
        /// Both converters throw on ConvertBack, so a binding that uses them must stay one-way.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
            => throw new System.NotSupportedException();
    }

    public class NotificationColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var notificationType = (NotificationType) value;

            string colorPropName;
            switch (notificationType)
            {
                case NotificationType.Confirmation:
                    colorPropName = "OkColor";
                    break;
                case NotificationType.Notification:
                    colorPropName = "NotificationColor";
                    break;
                case NotificationType.Success:
                    colorPropName = "OkColor";
                    break;
                case NotificationType.Warning:
                    colorPropName = "WarningColor";
                    break;
                default:
                    colorPropName = "ErrorColor";
                    break;
            }

            // If the resources lack the key, Color.Default is returned, which leaves the target at
            // its own default colour; when the key is found, the resource is returned as stored,
            // whatever its type.
            if (Application.Current.Resources != null &&
                Application.Current.Resources.TryGetValue(colorPropName, out var color))
            {
                return color;
            }

            return Color.Default;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
            => throw new System.NotSupportedException();
    }
}
