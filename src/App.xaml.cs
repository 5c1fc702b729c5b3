/*
 * Bootstraps the application by initializing sample data, resolving a platform credentials service
 * and building the API manager. If stored credentials exist, it authenticates with them before
 * setting the root page, and a failed attempt deletes them. Static members expose the app
 * instance, the API manager and the signed-in account to other code.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaltaFen.Code.Services;
using DaltaFen.Helpers.CrHelpers;
using DaltaFen.Models;
using DaltaFen.Models.ApiModels.AuthModels;
using DaltaFen.RestApi;
using DaltaFen.RestApi.RestService;
using DaltaFen.Views.Navigation;

namespace DaltaFen
{
	public partial class App : Application
	{
		public static App CurrentApp { get; private set; }
		public static ICredentialsService StoreService;
		public static string AppName => "DaltaFen";
		public static ApiManager ApiManager { get; private set; }
		public static int CurrentOrgId { get; set; }
		public static UserAccount AuthenticatedMember { get; set; }

		public App()
		{
			CurrentApp = this;
			InitializeComponent();

			SampleData.Initialize();
			SamplesDefinition.Initialize();

			StoreService = DependencyService.Get<ICredentialsService>();

			ApiManager = new ApiManager(new RestService());

			var isLoggedIn = false;
			// Authentication blocks the constructor through RunSync, so MainPage is assigned only
			// after the login attempt finishes.
			if (StoreService.DoCredentialsExist())
				try
				{
					AuthenticatedMember =
						AsyncHelper.RunSync(() => ApiManager.Authenticate(StoreService.UserName, StoreService.Password));
					isLoggedIn = true;
					CurrentOrgId = 0;
				}
				catch (Exception)
				{
					// Any exception clears the stored credentials, not only a rejected login.
					StoreService.DeleteCredentials();
				}

			MainPage = GetMainPage(isLoggedIn);
			MainPage.SetValue(NavigationPage.BarTextColorProperty, Color.White);
		}

		public static Page GetMainPage(bool isLoggedIn)
		{
			// Returns a new RootPage whatever the value of isLoggedIn.
			return new RootPage();
		}

		protected override async void OnResume()
		{
		}

		protected override void OnSleep()
		{
			base.OnSleep();
		}

		protected override void OnStart()
		{
			base.OnStart();
		}
	}
}
