/*
 * A public static array of eight hex colour strings, each in #RRGGBB form.
 */
namespace DaltaFen.Code.Constants
{
    public static class AppColors
    {
        public static string[] _dashboardColors =
        {
            "#2E7D32", "#1565C0", "#EF6C00", "#6A1B9A", "#00838F", "#C62828", "#4E342E", "#37474F"
        };
    }
}
