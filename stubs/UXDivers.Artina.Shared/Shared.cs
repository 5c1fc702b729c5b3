// Stand-in for the UXDivers.Artina.Shared UI kit (not served here): only what the app's XAML uses.
// The console platform is a portrait phone, so the orientation extensions give their portrait-phone
// value, else their default.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Artina.Shared
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            ["PageTitleMainMenu"] = "Menu",
            ["StringTitleWelcomeToGrial"] = "DaltaFen",
            ["PageTitleSimpleLogin"] = "Login",
            ["StringUsername"] = "Username",
            ["StringPassword"] = "Password",
            ["StringLogin"] = "LOGIN",
            ["LabelForgotYourPassword"] = "Forgot your password?",
        };

        public string Text { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider) =>
            Text != null && Texts.TryGetValue(Text, out var text) ? text : Text;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class OnOrientationDouble : IMarkupExtension
    {
        public double Default { get; set; } = double.NaN;
        public double PortraitPhone { get; set; } = double.NaN;
        public double LandscapePhone { get; set; } = double.NaN;
        public double PortraitTablet { get; set; } = double.NaN;
        public double LandscapeTablet { get; set; } = double.NaN;

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetProperty as BindableProperty;
            var value = double.IsNaN(PortraitPhone) ? Default : PortraitPhone;
            if (target?.ReturnType == typeof(GridLength))
                return double.IsNaN(value) ? GridLength.Auto : new GridLength(value);
            return double.IsNaN(value) ? target?.DefaultValue ?? -1d : value;
        }
    }

    public class OnOrientationLayoutOptions : IMarkupExtension<LayoutOptions>
    {
        LayoutOptions? portraitPhone;

        public LayoutOptions Default { get; set; } = LayoutOptions.Fill;
        public LayoutOptions PortraitPhone { get => portraitPhone ?? Default; set => portraitPhone = value; }
        public LayoutOptions LandscapePhone { get; set; }
        public LayoutOptions PortraitTablet { get; set; }
        public LayoutOptions LandscapeTablet { get; set; }

        public LayoutOptions ProvideValue(IServiceProvider serviceProvider) => PortraitPhone;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class Button : Xamarin.Forms.Button
    {
    }

    public static class PickerProperties
    {
        public static readonly BindableProperty BorderStyleProperty =
            BindableProperty.CreateAttached("BorderStyle", typeof(string), typeof(PickerProperties), null);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.CreateAttached("BorderWidth", typeof(double), typeof(PickerProperties), 0d);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.CreateAttached("BorderColor", typeof(Color), typeof(PickerProperties), Color.Default);

        public static string GetBorderStyle(BindableObject view) => (string)view.GetValue(BorderStyleProperty);
        public static void SetBorderStyle(BindableObject view, string value) => view.SetValue(BorderStyleProperty, value);
        public static double GetBorderWidth(BindableObject view) => (double)view.GetValue(BorderWidthProperty);
        public static void SetBorderWidth(BindableObject view, double value) => view.SetValue(BorderWidthProperty, value);
        public static Color GetBorderColor(BindableObject view) => (Color)view.GetValue(BorderColorProperty);
        public static void SetBorderColor(BindableObject view, Color value) => view.SetValue(BorderColorProperty, value);
    }
}
