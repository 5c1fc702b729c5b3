/*
 * Shows a confirmation popup that asks a question and collects a typed reason. The constructor
 * fills the labels and button captions, then wires the buttons and the entry. Each button click is
 * forwarded to a handler the caller assigns, with the dialog itself as sender. Every text change
 * is copied into TextInputResult so the caller can read it there. A bindable bool shows or hides
 * the validation label.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Common.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YesNoDialogWithReasonView : ContentView
    {
        /// <summary>
        /// Set by the caller; if left null, the matching click does nothing.
        /// </summary>
        public EventHandler CloseButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        /// <summary>
        /// Stays null until the user first types, and is overwritten on every edit.
        /// </summary>
        public string TextInputResult { get; set; }

        public YesNoDialogWithReasonView(string titleText, string question, string yesBtnText, string cancelBtnText, string validationLabelText)
        {
            InitializeComponent();

            TitleLabel.Text = titleText;
            CloseButton.Text = yesBtnText;
            CancelButton.Text = cancelBtnText;
            // A null or empty text leaves the label's existing text in place.
            if (!string.IsNullOrEmpty(validationLabelText))
            {
                ValidationLabel.Text = validationLabelText;
            }
            QuestionLabel.Text = question;

            CloseButton.Clicked += CloseButton_Clicked;
            CancelButton.Clicked += CancelButton_Clicked;
            InputEntry.TextChanged += InputEntry_TextChanged;
            InputEntry.Focus();

        }

        #region Events

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Passes the dialog rather than the button as sender, so a handler can read
            // TextInputResult from it.
            CloseButtonEventHandler?.Invoke(this, e);
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }

        private void InputEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextInputResult = InputEntry.Text;
        }

        #endregion

        #region Bindable properties
        public static readonly BindableProperty IsValidationLabelVisibleProperty = BindableProperty.Create(
               "IsValidationLabelVisible",
               typeof(bool),
               typeof(YesNoDialogWithReasonView),
               default(bool), BindingMode.OneWay, null,
               (bindable, value, newValue) =>
               {
                   // This callback runs only when the value changes, so setting false while still
                   // at the default false leaves the label's visibility untouched.
                   if ((bool)newValue)
                   {
                       ((YesNoDialogWithReasonView)bindable).ValidationLabel.IsVisible = true;
                   }
                   else
                   {
                       ((YesNoDialogWithReasonView)bindable).ValidationLabel.IsVisible = false;
                   }
               }


           );

        public bool IsValidationLabelVisible
        {
            get { return (bool)GetValue(IsValidationLabelVisibleProperty); }
            set { SetValue(IsValidationLabelVisibleProperty, value); }
        }
        #endregion
    }
}
