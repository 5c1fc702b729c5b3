/*
 * Shows a ladder's rules and reloads them each time the page appears, using a view model whose
 * LadderId is set by the page that pushes it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaltaFen.Views.JoinLadder;

namespace DaltaFen.Views.JoinLadder.ViewRules
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ViewRulesPage : ViewRulesPageXaml
  {
    public static ViewRulesViewModel vm;
    public static ViewRulesPage _page;

    public ViewRulesPage()
    {
      InitializeComponent();
    }

    protected async override void OnAppearing()
    {
      try{
        // The static vm is set before loading, so it points at the current view model even if the
        // load throws.
        vm = ViewModel;
        ViewModel.LoadCommand.Execute(null);
      }catch(Exception e){}
    }

    void ViewRulesList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
      ((ListView)sender).SelectedItem = null;
    }
  }
}
