/*
 * Builds a fresh loading view on each call: a running green ActivityIndicator centred inside a
 * vertical StackLayout 40 units high.
 */
using Xamarin.Forms;

namespace DaltaFen.Code.UiHelpers
{
    public static class PageHelper
    {

        public static StackLayout GetLoading()
        {
            var indicator = new ActivityIndicator
            {
                Color = Color.FromHex("#61CA31"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true,
                IsVisible = true,
                IsEnabled = true
            };

            var content = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                HeightRequest = 40
            };

            // New instances on every call matter because a view can have only one parent at a
            // time.
            content.Children.Add(indicator);
            return content;
        }
    }
}
