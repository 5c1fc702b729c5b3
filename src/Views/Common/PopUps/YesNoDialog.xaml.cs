/*
 * A popup view that shows a title, a question and two buttons whose captions default to "Yes" and
 * "No". Each button click is forwarded to the matching public handler, with the dialog rather than
 * the button as sender. Callers therefore assign those handlers after construction and before the
 * user can click.
 */
using System;
using Xamarin.Forms;

namespace DaltaFen.Views.Common.PopUps
{
    public partial class YesNoDialog : ContentView
    {
        public EventHandler YesButtonEventHandler { get; set; }
        public EventHandler NoButtonEventHandler { get; set; }

        public string TextInputResult { get; set; }

        public YesNoDialog(string titleText, string yesNoQuestion, string yesBtnText = "Yes", string noBtnText = "No")
        {
            this.InitializeComponent();

            this.TitleLabel.Text = titleText;
            this.YesNoLabel.Text = yesNoQuestion;
            
            this.YesBtn.Text = yesBtnText;
            this.NoBtn.Text = noBtnText;

            this.YesBtn.Clicked += YesButton_Clicked;
            this.NoBtn.Clicked += NoButton_Clicked;
        }

        void YesButton_Clicked(object sender, System.EventArgs e)
        {
            // If no handler has been assigned, the click is silently ignored.
            if(this.YesButtonEventHandler != null)
            {
                this.YesButtonEventHandler(this, e);
            }
        }

        void NoButton_Clicked(object sender, System.EventArgs e)
        {
            if (this.NoButtonEventHandler != null)
            {
                this.NoButtonEventHandler(this, e);
            }
        }

        /// <summary>
        /// The default is false and the binding mode is one-way.
        /// </summary>
        public static readonly BindableProperty IsValidationLabelVisibleProperty = BindableProperty.Create("IsValidationLabelVisible", typeof(bool), typeof(YesNoDialog), false,BindingMode.OneWay);
        public bool IsValidationLabelVisible
        {
            get { return (bool)GetValue(YesNoDialog.IsValidationLabelVisibleProperty); }
            set { SetValue(YesNoDialog.IsValidationLabelVisibleProperty, value); }
        }
    }
}
