using DaltaFen.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyCurrentLadder.IssueChallenge
{
	/// <summary>
	/// Non-generic base that ties derived challenge pages to IssueChallengeViewModel.
	/// </summary>
	public abstract class IssueChallengePageXaml : ModelBoundContentPage<IssueChallengeViewModel>
	{

		protected IssueChallengePageXaml()
		{
		}

	}
}
