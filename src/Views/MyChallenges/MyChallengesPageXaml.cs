/*
 * Abstract base for the challenges page, typing its bound view model as MyChallengesViewModel;
 * construction adds no behaviour.
 */
using DaltaFen.Views.Base;
using Xamarin.Forms;
using System.Net.Http;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Models.ApiModels.MyChallenges;

namespace DaltaFen.Views.MyChallenges
{
    public abstract class MyChallengesPageXaml : ModelBoundContentPage<MyChallengesViewModel>
	{
        protected MyChallengesPageXaml()
        {
            
        }
    }
}
