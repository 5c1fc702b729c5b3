/*
 * Abstract page base typed to ForgotPasswordViewModel; its protected constructor is empty, so it
 * adds nothing beyond the base page.
 */
using DaltaFen.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Logins.ForgotPassword
{
	public abstract class ForgotPasswordPageXaml : ModelBoundContentPage<ForgotPasswordViewModel>
    {
		protected ForgotPasswordPageXaml()
		{
			
		}
	}
}
