/*
 * Loads every match from the API into a bindable list and sets flags for an empty list and for
 * load completion. The command handler fetches through App.ApiManager; on an unauthorized response
 * it deletes stored credentials and opens a modal login page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.Views.AllMatches.ViewModels;
using DaltaFen.Views.Logins;
using Xamarin.Forms;

namespace DaltaFen.Views.AllMatches
{
	public class AllMatchesViewModel : DaltaFen.ViewModels.BaseViewModel
	{
		private ICredentialsService storeService;
		public bool _IsDataLoaded;
		private ObservableCollection<AllMatchesDto> _allMatchesList;
		private Command _loadMatchesCommand;

		/// <summary>
		/// The credentials service is resolved through DependencyService; the handler resolves it
		/// again if it is still null.
		/// </summary>
		public AllMatchesViewModel () : base (null)
		{
			this.storeService = DependencyService.Get<ICredentialsService>();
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

		public bool IsPoolRefresh
		{ get; set; }

		public ObservableCollection<AllMatchesDto> AllMatchesList
		{
			get { return _allMatchesList; }
			set
			{
				_allMatchesList = value;
				OnPropertyChanged("AllMatchesList");
			}
		}

		public Command LoadMatchesCommand
		{ get { return _loadMatchesCommand ?? (_loadMatchesCommand = new Command(ExecuteLoadEventsCommand)); } }

		private async void ExecuteLoadEventsCommand()
		{
			LoadMatchesCommand.ChangeCanExecute ();

			try
			{
				var response = await App.ApiManager.GetAllMatches();

				// Replacing the whole collection raises the AllMatchesList change, so bindings see
				// the new list.
				AllMatchesList = new ObservableCollection<AllMatchesDto>(response);
				IsEmptyList = !AllMatchesList.Any();
				IsDataLoaded = true;
			}
			catch (Exception ex)
			{
				// The type test is exact, so subclasses are not matched; any other exception
				// leaves the list and flags unchanged.
				if (ex.GetType() == typeof (UnauthorizedRequestException))
				{
					if (storeService == null)
					{
						storeService = DependencyService.Get<ICredentialsService>();
					}
					storeService.DeleteCredentials();
					await Navigation.PushModalAsync(new LoginPage (ex.Message));
				}
			}

			LoadMatchesCommand.ChangeCanExecute();
		}
	}
}
