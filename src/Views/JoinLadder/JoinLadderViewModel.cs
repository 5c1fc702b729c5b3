/*
 * Loads the ladders a user can join through the app's API manager and exposes them, with loaded
 * and empty flags and a background color, as bindable properties for a Xamarin.Forms page. The
 * lazily created LoadCommand runs the fetch. An unauthorized response deletes the stored
 * credentials and pushes a modal login page, while other errors show a retry alert. JoinLadder
 * forwards a single join request to the same API manager.
 */
using System;
using ModernHttpClient;
using Newtonsoft.Json;
using System.Threading.Tasks;
using DaltaFen.Models.ApiModels;
using DaltaFen.ViewModels;
using DaltaFen.Views.JoinLadder.ViewRules;
using Xamarin.Forms;
using DaltaFen.Code.Services;
using DaltaFen.Code.Exceptions;
using System.Collections.ObjectModel;
using DaltaFen.Views.JoinLadder.ViewModels;
using System.Linq;
using DaltaFen.Models.ApiModels.Base;
using System.Net.Http;
using DaltaFen.Views.Logins;

namespace DaltaFen.Views.JoinLadder
{
	public class JoinLadderViewModel : BaseViewModel
	{
		ICredentialsService storeService;

		public bool _IsDataLoaded;
		public Color _BackgroundColor;

		public JoinLadderViewModel() : base(null)
		{
			// If this lookup returns null, the catch block fetches the service again before
			// deleting credentials.
			storeService = DependencyService.Get<ICredentialsService>();
		}

		public bool IsDataLoaded
		{
			get { return _IsDataLoaded; }
			set
			{
				_IsDataLoaded = value;
				OnPropertyChanged("IsDataLoaded");
			}
		}

		public Color BackgroundColor
		{
			get { return _BackgroundColor; }
			set
			{
				_BackgroundColor = value;
				OnPropertyChanged("BackgroundColor");
			}
		}

		private ObservableCollection<VmLadderInfo> _ladders;
		public ObservableCollection<VmLadderInfo> Ladders
		{
			get { return _ladders; }
			set
			{
				_ladders = value;
				OnPropertyChanged("Ladders");
			}
		}

		private Command _loadCommand;
		public Command LoadCommand
		{
			// Created on first access, so ExecuteCommand signals the same instance it is bound to.
			get { return _loadCommand ?? (_loadCommand = new Command(ExecuteCommand)); }
		}

		async void ExecuteCommand()
		{
			try
			{
				LoadCommand.ChangeCanExecute();

				var items = await App.ApiManager.GetLaddersToJoin();
				Ladders = new ObservableCollection<VmLadderInfo>(items);
				IsEmptyList = !Ladders.Any();
				// White when no ladders are returned, light grey otherwise.
				BackgroundColor = IsEmptyList ? Color.FromHex("#FFFFFF") : Color.FromHex("#EFEFEF");
				IsDataLoaded = true;

			}
			catch (Exception ex)
			{
				// Only an exact UnauthorizedRequestException clears the saved credentials and
				// opens sign-in. Subclasses and every other failure are shown as an error, leaving
				// IsDataLoaded unchanged.
				if(ex.GetType() == typeof(UnauthorizedRequestException))
				{
					if(storeService == null)
						storeService = DependencyService.Get<ICredentialsService>();
					
					storeService.DeleteCredentials();
					await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
				}
				else
				{
					await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
				}
			}
			
			// Runs after both success and failure, because the catch block never rethrows.
			LoadCommand.ChangeCanExecute();
		}

        public async Task<GenericApiModelV2<JoinLadderResponse>> JoinLadder(int ladderId)
        {
            // The second argument is always null here, and the result reaches the caller
            // unchecked.
            return await App.ApiManager.JoinLadder(ladderId, null);
        }

	}
}
