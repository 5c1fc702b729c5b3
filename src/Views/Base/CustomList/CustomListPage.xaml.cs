/*
 * A list page and its view model: each constructed page stores itself in a static field, and each
 * appearance copies its view model to another static field and sets IsDataLoaded. Row selection is
 * cleared as soon as it happens.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Base.CustomList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomListPage : CustomListPageXaml
    {
        /// <summary>
        /// Holds null until some page has appeared, then the view model of the page that appeared
        /// last.
        /// </summary>
        public static CustomListViewModel vm;
        public static CustomListPage page;

        public CustomListPage()
        {
            InitializeComponent();
            page = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            vm = ViewModel;

            vm.IsDataLoaded = true;
        }

        void CustomList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var lv = (ListView)sender;
            // Clearing the selection leaves no row highlighted and lets the same row be selected
            // again.
            lv.SelectedItem = null;
        }
    }

    public class CustomListViewModel : ViewModels.BaseViewModel
    {
        public CustomListViewModel() : base(null){}

        public bool _IsDataLoaded = false;
        public bool IsDataLoaded
        {
            get { return _IsDataLoaded; }
            set
            {
                _IsDataLoaded = value;
                // Raising the change lets bindings see the true value set in OnAppearing.
                OnPropertyChanged();
            }
        }

        public List<string> _customList;
        public List<string> CustomList
        {
            get { return _customList; }
            set
            {
                _customList = value;
                OnPropertyChanged();
            }
        }
    }
}
