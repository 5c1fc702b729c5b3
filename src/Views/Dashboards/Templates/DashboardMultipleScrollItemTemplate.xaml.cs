using System;
using System.Diagnostics;
using Rg.Plugins.Popup.Services;
using DaltaFen.Common;
using DaltaFen.ViewModels;
using DaltaFen.ViewModels1;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Dashboards.Templates {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class DashboardMultipleScrollItemTemplate : ContentView {
        public DashboardMultipleScrollItemTemplate() {
            InitializeComponent ();
        }

        /// <summary>
        /// Pushes a selection page onto the navigation of the nearest Page above the tapped
        /// element.
        /// </summary>
        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            System.Diagnostics.Debug.WriteLine("Tap!!!!!!!!!!");
                
            // The item's BindingContext must be a MovieViewModel; any other type throws here.
            var mvm = (DaltaFen.ViewModels1.MovieViewModel)((VisualElement)sender).BindingContext;
            var page1 = new MovieSelectionPage{BindingContext = mvm};
            Page page = null;
            Element parent = ((VisualElement)sender).Parent;

            do
            {
                page = parent as Page;

                if (page != null)
                    break;

                parent = parent.Parent;

            } while (parent != null);

            // With no enclosing Page, the tap does nothing.
            if (page != null)
                await page.Navigation.PushAsync(page1);
        }
    }
}
