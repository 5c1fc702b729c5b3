using Newtonsoft.Json;
using System;
using DaltaFen.Code.Constants;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Views.Base.CustomSelectListItem;
using DaltaFen.Views.Common.PopUps;
using UXDivers.Artina.Shared;
using Xamarin.Forms;

namespace DaltaFen.Views.JoinLadder.ViewRules
{
    /// <summary>
    /// Keeps all members through linking, because they are reached only by bindings.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ViewRulesViewModel : ViewModelBase
    {
        public CustomSelectListItemPage _page;
        public CustomSelectListItemViewModel _vm;
        /// <summary>
        /// Set from the chosen row's Id by JoinLadderPage.
        /// </summary>
        public int LadderId { get; set; }

        public ViewRulesViewModel()
        {
            BackCommand = new Command(Back);
        }

        public Command BackCommand { get; set; }

        /// <summary>
        /// Navigation must be assigned by the creator before this command runs.
        /// </summary>
        public async void Back()
        {
            await Navigation.PopAsync();
        }
    }
}
