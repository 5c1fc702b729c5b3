/*
 * Swaps the application's merged resource dictionary to MainTheme, queuing the change on the main
 * thread, where UI resources are updated.
 */
using DaltaFen.Themes;
using Xamarin.Forms;

namespace DaltaFen.Helpers
{
    public static class Settings
    {
        public static void SetTheme(Theme theme)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.Resources.MergedWith = typeof(MainTheme);
            });
        }
    }
}
