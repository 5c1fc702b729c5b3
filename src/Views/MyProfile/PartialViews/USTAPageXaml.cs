/*
 * Abstract page base that fixes the bound model type to MyProfileHelperViewModel for derived
 * pages.
 */
using DaltaFen.Views.MyProfile.PartialViews.ViewModels;
using DaltaFen.Views.Base;

namespace DaltaFen.Views.MyProfile.PartialViews {
    public abstract class USTAPageXaml: ModelBoundContentPage<MyProfileHelperViewModel> {
		protected USTAPageXaml() {
		}
	}
}
