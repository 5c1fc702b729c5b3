/*
 * Backs the profile screen by loading and saving the user's profile through App.ApiManager and
 * exposing IsDataLoaded and Data as change-notifying properties for binding. Both API wrappers
 * handle failure the same way: an UnauthorizedRequestException deletes the stored credentials and
 * opens a modal login page, and any caught exception yields null to the caller. The credentials
 * service comes from DependencyService and is also used to save a new password. GetUSTAList
 * supplies a fixed set of select items.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Models.ApiModels.MyProfileModels;
using DaltaFen.ViewModels;
using DaltaFen.Views.Logins;
using DaltaFen.Views.MyProfile.PartialViews.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.MyProfile
{
    public class MyProfileViewModel : BaseViewModel
    {
        //Services
        private ICredentialsService storeService;

        //Data
        public Boolean _IsDataLoaded;
        /// <summary>
        /// Assigning these public fields directly skips OnPropertyChanged, so bound views refresh
        /// only when the values are set through IsDataLoaded and Data.
        /// </summary>
        public VmMemberPortalUserProfileUpdate _data;

        public MyProfileViewModel() : base()
        {
            storeService = DependencyService.Get<ICredentialsService>();
        }


        #region PublicProperties

        public Boolean IsDataLoaded
        {
            get => _IsDataLoaded;
            set
            {
                _IsDataLoaded = value;
                OnPropertyChanged();
            }
        }

        public VmMemberPortalUserProfileUpdate Data
        {
            get => _data;
            set
            {
                _data = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain auto-property that, unlike IsDataLoaded and Data, raises no property-changed
        /// notification when set.
        /// </summary>
        public bool IsNavigationLocked { get; set; }

        #endregion
        #region Operational Methods

        // Get profile data from api
        public async Task<VmMemberPortalUserProfileUpdate> GetMyProfile()
        {
            try
            {
                return await App.ApiManager.GetMyProfile();
            }
            catch (Exception ex)
            {

                // This is an exact type comparison, so a subclass of UnauthorizedRequestException
                // would not match and would fall through to the null return.
                if (ex.GetType() == typeof(UnauthorizedRequestException))
                {
                    if(storeService == null)
                    {
                        storeService = DependencyService.Get<ICredentialsService>();
                    }
                    // Credentials are deleted before the login page is shown.
                    storeService.DeleteCredentials();

                    // The exception message is passed to LoginPage, which is pushed modally on
                    // this view model's Navigation.
                    await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
                }
            }

            // Reached only after an exception was caught, so callers must treat null as failure;
            // exceptions other than the unauthorized one get no handling beyond this.
            return null;

        }

        public async Task<GenericApiModel> UpdateMyProfile(VmMemberPortalUserProfileUpdate model)
        {
            try
            {
                return await App.ApiManager.UpdateMyProfile(model);
            }
            catch (Exception ex)
            {
                // Same unauthorized handling as GetMyProfile: re-resolve the service if null,
                // delete credentials, then push the login page.
                if (ex.GetType() == typeof(UnauthorizedRequestException))
                {
                    if (storeService == null)
                    {
                        storeService = DependencyService.Get<ICredentialsService>();
                    }

                    storeService.DeleteCredentials();

                    await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
                }
            }

            // Null carries no error detail, so callers cannot tell an auth failure from any other
            // exception.
            return null;
        }

        public void StoreNewPassword(string password)
        {
            // Uses the instance resolved in the constructor or re-resolved after an unauthorized
            // error.
            storeService.UpdatePassword(password);
        }


        #endregion

        #region APIWrappers
        /// <summary>
        /// Builds a new list of seven items on each call: an entry with an empty Name first, then
        /// 2.5 to 5.0 in steps of 0.5, with only Name set.
        /// </summary>
        public IList<BaseSelectListItemViewModel> GetUSTAList()
        {
            var resultList = new List<BaseSelectListItemViewModel>();

            resultList.Add(new BaseSelectListItemViewModel()
            {
                Name = ""
            });
            resultList.Add(new BaseSelectListItemViewModel()
            {
                Name = "2.5"
            });
            resultList.Add(new BaseSelectListItemViewModel()
            {
                Name = "3.0"
            });
            resultList.Add(new BaseSelectListItemViewModel()
            {
                Name = "3.5"
            });
            resultList.Add(new BaseSelectListItemViewModel()
            {
                Name = "4.0"
            });
            resultList.Add(new BaseSelectListItemViewModel()
            {
                Name = "4.5"
            });
            resultList.Add(new BaseSelectListItemViewModel()
            {
                Name = "5.0"
            });

            return resultList;
        }

        #endregion
    }
}
