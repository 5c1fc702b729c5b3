/*
 * Abstract base page typed to IssueChallengeViewModel through ModelBoundContentPage.
 */
using DaltaFen.Views.Base;

namespace DaltaFen.Views.MyCurrentLadder.IssueChallenge
{
	public abstract class IssueChallengePageXaml : ModelBoundContentPage<IssueChallengeViewModel>
	{

		protected IssueChallengePageXaml()
		{
		}

	}
}
