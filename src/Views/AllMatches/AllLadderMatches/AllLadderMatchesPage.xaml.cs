/*
 * Reloads the ladder matches through the view model every time the page appears, and clears list
 * selection so tapped rows do not stay highlighted.
 */
using Xamarin.Forms;

namespace DaltaFen.Views.AllMatches.AllLadderMatches
{
	public partial class AllLadderMatchesPage : AllLadderMatchesPageXaml
	{
		public AllLadderMatchesPage ()
		{
			InitializeComponent ();

			Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			ViewModel.LoadMatchesCommand.Execute(null);
		}

		void MatchList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var listView = (ListView) sender;
			// Clearing the selection lets the same row be selected again later.
			listView.SelectedItem = null;
		}
	}
}
