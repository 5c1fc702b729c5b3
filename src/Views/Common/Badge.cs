/*
 * Draws a short text inside a rounded frame. The text, text colour and background are bound to the
 * badge's own properties, so setting any of them restyles the badge at once.
 */
using Xamarin.Forms;

namespace DaltaFen.Views.Common
{
    /// <summary>A count in a filled circle.</summary>
    public class Badge : ContentView
    {
        /// <summary>
        /// The defaults are empty text in white on gray.
        /// </summary>
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(Badge), string.Empty);

        public static readonly BindableProperty BadgeTextColorProperty =
            BindableProperty.Create(nameof(BadgeTextColor), typeof(Color), typeof(Badge), Color.White);

        public static readonly BindableProperty BadgeBackgroundColorProperty =
            BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(Badge), Color.Gray);

        public Badge()
        {
            // Centring in both directions keeps a short count in the middle of the frame.
            var label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            // The binding source is this, not the BindingContext, so the badge reads its own
            // properties whatever context the page gives it.
            label.SetBinding(Label.TextProperty, new Binding(nameof(BadgeText), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(BadgeTextColor), source: this));
            // A corner radius of 12 with padding of 8 by 2 rounds the label into a pill shape, and
            // turning HasShadow off keeps it flat.
            var frame = new Frame { Content = label, CornerRadius = 12, Padding = new Thickness(8, 2), HasShadow = false };
            // The colour goes on the frame rather than on the badge, so only the rounded shape is
            // filled.
            frame.SetBinding(BackgroundColorProperty, new Binding(nameof(BadgeBackgroundColor), source: this));
            Content = frame;
        }

        public string BadgeText
        {
            get { return (string)GetValue(BadgeTextProperty); }
            set { SetValue(BadgeTextProperty, value); }
        }

        public Color BadgeTextColor
        {
            get { return (Color)GetValue(BadgeTextColorProperty); }
            set { SetValue(BadgeTextColorProperty, value); }
        }

        public Color BadgeBackgroundColor
        {
            get { return (Color)GetValue(BadgeBackgroundColorProperty); }
            set { SetValue(BadgeBackgroundColorProperty, value); }
        }
    }
}
