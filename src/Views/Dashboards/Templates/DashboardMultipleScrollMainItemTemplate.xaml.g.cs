namespace DaltaFen.Views.Dashboards.Templates {
    using System;
    
    
    public partial class DashboardMultipleScrollMainItemTemplate : global::Xamarin.Forms.ContentView {
        
        public DashboardMultipleScrollMainItemTemplate() {
            this.InitializeComponent();
        }
        
        public async void OnMovieTapped(object sender, global::System.EventArgs args) {
            await global::Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Resx.AppResources.AlertTitleMovieTapped, Resx.AppResources.AlertMessageMovieShouldPlayMovieNow, Resx.AppResources.StringOK);
        }
    }
}
