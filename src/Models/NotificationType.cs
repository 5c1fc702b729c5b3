/*
 * Four notification kinds. Confirmation comes first, so it is the default value 0.
 */
namespace DaltaFen.Models
{
    public enum NotificationType
    {
        Confirmation,
        Notification,
        Success,
        Warning
    }
}
