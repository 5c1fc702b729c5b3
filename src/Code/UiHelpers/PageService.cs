/*
 * Holds one static page reference shared by the whole app; it stays null until some code assigns
 * it.
 */
using Xamarin.Forms;

namespace DaltaFen.Code.UiHelpers
{
    public static class PageService
    {
        public static Page CurrentPage { get; set; }
    }
}
