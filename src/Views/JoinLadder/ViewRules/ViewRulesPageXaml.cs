/*
 * Abstract content page bound to ViewRulesViewModel, adding no members of its own.
 */
using Xamarin.Forms;
using DaltaFen.Views.Base;


namespace DaltaFen.Views.JoinLadder.ViewRules
{
	public abstract class ViewRulesPageXaml : ModelBoundContentPage<ViewRulesViewModel>
	{
	}
}
