/*
 * A page that reloads the recent matches each time it appears and clears list selection after a
 * tap.
 */
using DaltaFen.Code.Converters;
using DaltaFen.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyRecentMatches
{
	public partial class MyRecentMatchesPage : MyRecentMatchesPageXaml
	{
		public static MyRecentMatchesViewModel vm;

		public MyRecentMatchesPage ()
		{
			InitializeComponent ();
			NavigationPage.SetBackButtonTitle (this, string.Empty);
		}

		protected override void OnAppearing ()
		{
			// The load runs on every appearance, not just the first, before the base handler.
			ViewModel.LoadMyRecentMatchesCommand.Execute (null);
			base.OnAppearing ();
		}

		/// <summary>
		/// Clearing the selection lets the same row be selected again.
		/// </summary>
		void RecentMatchesList_OnItemSelected (object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}
	}
}
