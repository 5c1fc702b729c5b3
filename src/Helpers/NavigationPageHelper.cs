/*
 * Wraps a page in a NavigationPage whose bar text is white.
 */
using Xamarin.Forms;

namespace DaltaFen.Helpers
{
    public static class NavigationPageHelper
    {
        public static NavigationPage Create(Page page)
        {
            return new NavigationPage(page)
            {
                BarTextColor = Color.White
            };
        }
    }
}
