/*
 * Yes/no popup view. The constructor fills the title, question and yes-button text, then routes
 * the button's click to whatever delegate is assigned to YesButtonEventHandler, with the view as
 * sender.
 */
using DaltaFen.Views.Common.PopUps;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Common.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayAlertView : ContentView
    {
        /// <summary>
        /// Defaults to two-way binding, so changes made here are written back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsValidationLabelVisibleProperty = BindableProperty.Create(
           propertyName: "IsValidationLabelVisible",
           returnType: typeof(bool),
           declaringType: typeof(DisplayAlertView),
           defaultValue: default(bool),
           defaultBindingMode: BindingMode.TwoWay);

        public System.EventHandler YesButtonEventHandler { get; set; }
        public string TextInputResult { get; set; }
        public DisplayAlertView(string titleText, string yesNoQuestion, string yesBtnText = "Yes")
        {
            // Must run before the label assignments, because it creates the named controls.
            InitializeComponent();
            TitleLabel.Text = titleText;
            YesNoLabel.Text = yesNoQuestion;
            YesBtn.Text = yesBtnText;
            // The delegate is read at click time, so it can be assigned after construction.
            YesBtn.Clicked += YesButton_Clicked;
        }

        void YesButton_Clicked(object sender, System.EventArgs e)
        {
            // Clicks are ignored while no handler is set.
            YesButtonEventHandler?.Invoke(this, e);
        }

        public bool IsValidationLabelVisible
        {
            get { return (bool)GetValue(IsValidationLabelVisibleProperty); }
            set { SetValue(IsValidationLabelVisibleProperty, value); }
        }
    }
}
