

/*
 * An empty abstract page base whose content is bound to a CustomSelectListItemViewModel.
 */
namespace DaltaFen.Views.Base.CustomSelectListItem
{
    public abstract class CustomSelectListItemPageXaml : ModelBoundContentPage<CustomSelectListItemViewModel>
    {
        protected CustomSelectListItemPageXaml()
        {
        }
    }
}
