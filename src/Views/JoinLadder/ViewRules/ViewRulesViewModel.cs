/*
 * Loads the rules for LadderId from App.ApiManager.GetLadderRules into Rules and sets IsDataLoaded
 * once they arrive. LadderId and Navigation must be set before LoadCommand runs: the first is the
 * request key, and the second is used for the sign-in modal and Back. The credentials service is
 * resolved in the constructor and again when the session is rejected if it is still null.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using DaltaFen.Views.Logins;
using Newtonsoft.Json;
using DaltaFen.Code.Services;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Constants;
using DaltaFen.ViewModels;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Views.Base.CustomSelectListItem;
using Xamarin.Forms.Internals;

namespace DaltaFen.Views.JoinLadder.ViewRules
{
    [Preserve(AllMembers = true)]
    public class ViewRulesViewModel : BaseViewModel
    {
        private ICredentialsService storeService;
        public CustomSelectListItemPage _page;
        public CustomSelectListItemViewModel _vm;

        public ViewRulesViewModel()
        {
            // The service is also looked up again in the catch if this returns null.
            storeService = DependencyService.Get<ICredentialsService>();
            BackCommand = new Command(Back);
        }
        public bool _IsDataLoaded = false;
        public bool IsDataLoaded
        {
            get { return _IsDataLoaded; }
            set
            {
                _IsDataLoaded = value;
                OnPropertyChanged("IsDataLoaded");
            }
        }

        private IList<string> _rules;
        public IList<string> Rules
        {
            get { return _rules; }
            set
            {
                _rules = value;
                OnPropertyChanged("Rules");
            }
        }

        public int LadderId { get; set; }
        public bool IsPoolRefresh { get; set; }
        private Command _loadCommand;
        public Command LoadCommand
        {
            get
            {
                // Created on first use and then reused, so ChangeCanExecute and Execute always act
                // on one instance.
                return _loadCommand ??
                       (_loadCommand = new Command(ExecuteCommand));
            }
        }

        private async void ExecuteCommand()
        {
            LoadCommand.ChangeCanExecute();
            try
            {
                var data = await App.ApiManager.GetLadderRules(LadderId);
                this.Rules = data;
                // Set only after Rules is assigned, so views keyed on the flag see the list
                // already filled.
                IsDataLoaded = true;
            }
            catch (Exception exception)
            {
                // Only the exact UnauthorizedRequestException type, not subclasses, returns the
                // player to sign-in. Every other failure is shown as an error and IsDataLoaded stays
                // false.
                if (exception.GetType() == typeof(UnauthorizedRequestException))
                {
                    if (storeService == null)
                    {
                        this.storeService = DependencyService.Get<ICredentialsService>();
                    }
                    // Stored credentials are deleted before sign-in opens, so the login page
                    // starts without the rejected session. The exception's message is passed to
                    // it.
                    storeService.DeleteCredentials();
                    await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(exception.Message)));
                }
                else
                {
                    // Shown on Application.Current.MainPage, which does not depend on Navigation
                    // being set.
                    await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
                }
            }
            LoadCommand.ChangeCanExecute();
        }

        public Command BackCommand { get; set; }

        public async void Back()
        {
            // Pops whatever is on top of the stack held by Navigation, which is assigned by the
            // page that created this view model.
            await Navigation.PopAsync();
        }
    }
}
