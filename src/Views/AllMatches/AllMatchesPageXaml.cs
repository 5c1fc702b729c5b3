using Xamarin.Forms;
using DaltaFen.Views.Base;

namespace DaltaFen.Views.AllMatches
{
  /// <summary>
  /// Non-generic base so XAML can derive from the generic ModelBoundContentPage.
  /// </summary>
  public abstract class AllMatchesPageXaml : ModelBoundContentPage<AllMatchesViewModel>
  {
    protected AllMatchesPageXaml()
    {
    }
  }
}
