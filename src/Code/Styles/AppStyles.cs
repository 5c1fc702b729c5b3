/*
 * Holds one shared Style, built once in the static constructor, that turns a FontAwesomeLabel into
 * a small centred asterisk icon in light red with a 5-unit left margin.
 */
using DaltaFen.Controls;
using Xamarin.Forms;

namespace DaltaFen.Code.Styles
{
    public static class AppStyles
    {
        /// <summary>
        /// Static and writable, so any code can replace the shared style; the static constructor
        /// fills it before the class is first used.
        /// </summary>
        public static Style RequiredLabelStyle;
        static AppStyles()
        {

            // Targeting FontAwesomeLabel limits where the style applies, because a typed Style can
            // only be set on that type or its subclasses.
            RequiredLabelStyle = new Style(typeof(FontAwesomeLabel))
            {
                Setters =
                {
                    new Setter()
                    {
                        Property = View.HorizontalOptionsProperty, Value =LayoutOptions.Center
                    },new Setter()
                    {
                        Property = View.VerticalOptionsProperty, Value =LayoutOptions.Center
                    },new Setter()
                    {
                        Property = Label.TextColorProperty, Value =Color.FromHex("#F19E9E")
                    },new Setter()
                    {
                        Property = Label.FontSizeProperty, Value =7
                    },
                    new Setter()
                    {
                        Property = Label.TextProperty,Value = Icon.FAAsterisk
                    },new Setter()
                    {
                        Property = View.MarginProperty, Value = new Thickness(5,0,0,0)
                    },
                }
            };

        }
    }
}
