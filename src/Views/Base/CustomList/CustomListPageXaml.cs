/*
 * Abstract base for list pages that ties a content page to a CustomListViewModel through
 * ModelBoundContentPage.
 */
using DaltaFen.Models.ApiModels; 
using DaltaFen.Models.ApiModels.Base; 
using Xamarin.Forms; 

namespace DaltaFen.Views.Base.CustomList 
{ 
    public abstract class CustomListPageXaml : ModelBoundContentPage<CustomListViewModel> 
    { 
        protected CustomListPageXaml() : base() 
        { 
        } 
    } 
}
