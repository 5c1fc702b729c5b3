using DaltaFen.Views.Base.CustomSelectListItem;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.JoinLadder.ViewRules
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewRulesPage : ViewRulesPageXaml
    {
        /// <summary>
        /// The page shows only a WebView bound to Url.
        /// </summary>
        public ViewRulesPage()
        {
            InitializeComponent();
        }
    }
}
