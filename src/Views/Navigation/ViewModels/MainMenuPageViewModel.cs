/*
 * Holds the data behind one dashboard tile in DashboardMenuNavigationLink, plus a menu view model
 * whose only content is a settable list of left-side navigation items.
 */
using System.Collections.Generic;
using DaltaFen.Code.Constants;
using DaltaFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Navigation.ViewModels
{
    public class DashboardMenuNavigationLink
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Xamarin.Forms.Color BackgroundColor { get; set; }
        public string Icon { get; set; }
        public MemberNavPageTypeEnum PageType { get; set; }

        public int Count { get; set; }
        /// <summary>
        /// Controls whether Count is meant to be shown; the dashboard builder sets it false on
        /// tiles whose Count it never assigns.
        /// </summary>
        public bool DisplayCount { get; set; }
        public Xamarin.Forms.Color CountCircleColor { get; set; }
    }
    public class MainMenuPageViewModel : BaseViewModel
    {
        public IList<NavigationMenuLinkItem> LeftSidePages { get; set; }

        public MainMenuPageViewModel() : base()
        {
		}
    }
}
