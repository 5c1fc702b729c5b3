/*
 * A menu link holds its label, icon, page type and navigation mode. NavigateToPage first raises
 * ApplicaitonCoordinator.SampleSelected, then stops for notify-only links, then hands off to the
 * custom action if one was given. Otherwise it creates the page by reflection and pushes it, so
 * subscribers hear of every tap, including taps that open nothing.
 */
using System;
using System.Threading.Tasks;
using DaltaFen.Views.Navigation.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.Navigation
{
    /// <summary>A side menu link: the page it opens and how.</summary>
    public class NavigationMenuLinkItem
    {
        readonly bool _modal;
        readonly Action<INavigation> _customNavigation;

        /// <summary>
        /// isNew and pageTypeEnum are only stored; NavigateToPage reads neither of them.
        /// </summary>
        public NavigationMenuLinkItem(string name, Type pageType, string backgroundImage, MemberNavPageTypeEnum pageTypeEnum,
            string icon, bool modal, bool isNew, bool justNotify, Action<INavigation> customNavigation)
        {
            Name = name;
            PageType = pageType;
            BackgroundImage = backgroundImage;
            PageTypeEnum = pageTypeEnum;
            Icon = icon;
            IsNew = isNew;
            JustNotify = justNotify;
            _modal = modal;
            _customNavigation = customNavigation;
        }

        public string Name { get; }
        public Type PageType { get; }
        public string BackgroundImage { get; }
        public MemberNavPageTypeEnum PageTypeEnum { get; }
        public string Icon { get; }
        public bool IsNew { get; }
        public bool JustNotify { get; }

        /// <summary>Tells the coordinator, then opens a new page of PageType with its view model.</summary>
        public async Task NavigateToPage(INavigation navigation)
        {
            ApplicaitonCoordinator.RaiseSampleSelected(this);
            if (JustNotify)
                return;
            if (_customNavigation != null)
            {
                // The action runs synchronously and is not awaited, and _modal has no effect on
                // this path.
                _customNavigation(navigation);
                return;
            }

            // PageType must derive from Page and have a public parameterless constructor;
            // otherwise the creation or the cast throws.
            var page = (Page)Activator.CreateInstance(PageType);
            page.Title = Name;
            // Only the dashboard page gets its view model here, with the link's name as its title.
            // Other pages set up their own.
            if (page is MemberDashboardPage dashboard)
                dashboard.BindingContext = new MemberDashboardPageViewModel { Title = Name };

            if (_modal)
                await navigation.PushModalAsync(page);
            else
                await navigation.PushAsync(page);
        }
    }

    public class SampleEventArgs : EventArgs
    {
        public SampleEventArgs(NavigationMenuLinkItem item)
        {
            NavigationMenuLinkItem = item;
        }

        public NavigationMenuLinkItem NavigationMenuLinkItem { get; }
    }

    public static class ApplicaitonCoordinator
    {
        /// <summary>
        /// A static event, so handlers stay attached for the life of the process unless they
        /// unsubscribe.
        /// </summary>
        public static event EventHandler<SampleEventArgs> SampleSelected;

        public static void RaiseSampleSelected(NavigationMenuLinkItem item)
        {
            // The sender is null because the coordinator is static, so handlers get the link only
            // through the event args.
            SampleSelected?.Invoke(null, new SampleEventArgs(item));
        }
    }
}
