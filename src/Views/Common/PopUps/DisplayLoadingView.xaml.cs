/*
 * Shows a view with a title and a question, both set once in the constructor, and offers an async
 * close that pops the current popup from the Rg.Plugins.Popup navigation stack. A bindable boolean
 * is exposed for XAML to bind against.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Common.PopUps
{
    public partial class DisplayLoadingView : ContentView
    {
        /// <summary>
        /// Defaults to false and binds one way, so a bound source updates the view but not the
        /// other way round.
        /// </summary>
        public static readonly BindableProperty IsValidationLabelVisibleProperty =
            BindableProperty.Create(
                "IsValidationLabelVisible",
                typeof(bool),
                typeof(DisplayAlertView),
                false,
                BindingMode.OneWay);

        public string TextInputResult { get; set; }

        public DisplayLoadingView(string titleText, string yesNoQuestion, string yesBtnText = "Yes")
        {
            InitializeComponent();

            TitleLabel.Text = titleText;
            YesNoLabel.Text = yesNoQuestion;
        }

        public async Task<bool> InvokeClose()
        {
            try
            {
                // Any exception from the pop is swallowed, so callers always get true and cannot
                // tell whether a popup actually closed.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception)
            {
            }

            return true;
        }

        public bool IsValidationLabelVisible
        {
            get
            {
                return (bool)GetValue(IsValidationLabelVisibleProperty);
            }
            set
            {
                SetValue(IsValidationLabelVisibleProperty, value);
            }
        }
    }
}
