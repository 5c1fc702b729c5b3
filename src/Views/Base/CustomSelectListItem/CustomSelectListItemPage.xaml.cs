/*
 * Drives a reusable single-choice list page whose behaviour is chosen by the view model's
 * SelectedCustomPage value. The page writes the tapped item's Id and Label into static view models
 * of other pages (ReportScorePage, ProposeMatchPage, LadderJoinPaymentPage) and then pops, or
 * pushes the next step. For score reporting it runs a wizard of winner, then number of sets, then
 * match status. Each wizard page adds itself to ReportScorePage.PagesToRemove, and the match
 * status step or the bottom button removes those pages before popping. Joining a ladder asks for
 * confirmation, calls the view model, and on success replaces the list pages with the ladder
 * details page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaltaFen.Code.Extensions;
using DaltaFen.Controls;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.JoinLadder.LadderJoinPayment;
using DaltaFen.Views.JoinLadder.ViewModels;
using DaltaFen.Views.MyChallenges.ReportScore;
using DaltaFen.Views.MyCurrentLadder.LadderDetails;
using DaltaFen.Views.MyCurrentLadder.ProposeMatch;
using Xamarin.Forms;

namespace DaltaFen.Views.Base.CustomSelectListItem
{
	public partial class CustomSelectListItemPage : CustomSelectListItemPageXaml
	{
		/// <summary>
		/// Shared handle to the view model of the page that last appeared, set in OnAppearing;
		/// later pages overwrite it, so it refers to the most recent page only.
		/// </summary>
		public static CustomSelectListItemViewModel vm;
		/// <summary>
		/// Set by the constructor, so it always points at the most recently constructed instance,
		/// even before that instance is shown.
		/// </summary>
		public static CustomSelectListItemPage page;
		public CustomSelectListItemPage()
		{
			this.InitializeComponent();
			page = this;
		}

		protected async override void OnDisappearing()
		{
			try
			{
				if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.WinnerName)
				{
					if (ReportScorePage.vm.WinnerName.IsEmpty())
						base.OnDisappearing();
				}

				else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.NumberOfSets)
				{
					if (ReportScorePage.vm.SetsToAdd.HasValue)
						base.OnDisappearing();
				}
			}
			catch (Exception exception)
			{
			}
		}


		protected override void OnAppearing()
		{
			vm = this.ViewModel;

			// Resetting PagesToRemove here starts a fresh list of wizard pages each time the
			// winner step appears, so pages from an earlier wizard run are not removed again.
			if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.WinnerName)
			{
				ReportScorePage.PagesToRemove = new List<Page>();

				if (ReportScorePage.vm.WinnerId.HasValue)
				{
					// Pre-marks the entry matching the stored winner so a returning user sees the
					// current choice; if no entry has that Id, nothing is marked.
					var item = this.ViewModel.CustomList.FirstOrDefault(c => c.Id == ReportScorePage.vm.WinnerId);

					if (item != null)
					{
						item.IsSelected = true;
					}


				}
			}
			else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.NumberOfSets)
			{
				if (ReportScorePage.vm.SetsToAdd.HasValue)
				{
					// The sets list uses the set count itself as Id, so the stored SetsToAdd value
					// is matched directly against Id.
					var item = this.ViewModel.CustomList.FirstOrDefault(c => c.Id == ReportScorePage.vm.SetsToAdd);

					if (item != null)
					{
						item.IsSelected = true;
					}

				}
			}

			// Only the three player-choice modes show the "No Available Players" message; other
			// modes with an empty list show no message.
			if ((this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.MyPartner
				|| this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.Opp1
				|| this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.Opp2)
				&& vm.CustomList.Any() == false
			)
			{
				vm.IsEmptyList = true;
				vm.EmptyListMessage = "No Available Players";
			}

			vm.IsDataLoaded = true;
			base.OnAppearing();
		}

		/// <summary>
		/// Handles a tap on any list row and branches on SelectedCustomPage; every branch looks the
		/// tapped row up again in CustomList by Id and does nothing if it is not found.
		/// </summary>
		async void CustomList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				// Clearing the ListView selection lets the same row raise this event again when
				// tapped twice; the cleared selection re-enters this handler with a null item,
				// which the null check below ignores.
				var item = (VmCustomSelectListItem)e.SelectedItem;

				((ListView)sender).SelectedItem = null;

				if (item != null)
				{
					if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.Location)
					{
						var items = this.ViewModel.CustomList;

						var selectedItem = items.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							// Single-choice rule: every marked row is cleared before the tapped
							// row is marked, so at most one row shows as selected.
							foreach (var c in items.Where(c => c.IsSelected))
							{
								c.IsSelected = false;
							}

							// Because the loop above has just cleared the tapped row, the negation
							// gives true here, so the choice is stored and the page closes.
							var isSelected = !selectedItem.IsSelected;

							selectedItem.IsSelected = isSelected;

							if (isSelected)
							{
								// The result goes straight into ProposeMatchPage's static view
								// model; that page must exist with vm set before this mode is
								// used.
								ProposeMatchPage.vm.LocationId = selectedItem.Id;
								ProposeMatchPage.vm.LocationName = selectedItem.Label;

								await Navigation.PopAsync();

							}


						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.WinnerName)
					{
						var items = this.ViewModel.CustomList;

						var winner = items.FirstOrDefault(c => c.Id == item.Id);

						if (winner != null)
						{
							foreach (var c in items.Where(c => c.IsSelected))
							{
								c.IsSelected = false;
							}

							var isSelected = !winner.IsSelected;

							winner.IsSelected = isSelected;

							if (isSelected)
							{
								ReportScorePage.vm.WinnerId = winner.Id;
								ReportScorePage.vm.WinnerName = winner.Label;

								// Inside the wizard the winner step does not pop; it marks the
								// winner as loaded and moves forward to the sets step. Outside the
								// wizard it simply pops back.
								if (ReportScorePage.IsWizardStarted)
								{
									ReportScorePage.vm.IsWinnerLoaded = true;

									if (ReportScorePage.IsWizardStarted)
									{
										ReportScorePage.PagesToRemove.Add(this);
									}
									try
									{

										var numberOfSetsPage = new CustomSelectListItemPage() { Title = "Select Number of Sets Played" };

										// Offers set counts from MaxSets up to NumberOfSets
										// inclusive; for example MaxSets 2 and NumberOfSets 3 give
										// the rows "2" and "3", and if MaxSets exceeds
										// NumberOfSets the list is empty.
										var minimum = ReportScorePage.vm.Data.MaxSets;

										var list = new List<VmCustomSelectListItem>();

										for (var i = minimum; i <= ReportScorePage.vm.Data.NumberOfSets; i++)
										{
											list.Add(new VmCustomSelectListItem() { Id = i, Label = i.ToString() });
										}

										// Re-marks a previously chosen set count when the user
										// re-enters the step.
										var selectedSets = ReportScorePage.vm.SetsToAdd;

										var selected = list.FirstOrDefault(c => c.Id == selectedSets);

										if (selected != null)
										{
											selected.IsSelected = true;
										}

										// Passes on this page's Navigation and the ladder
										// identifiers so later steps navigate on the same stack.
										var numberOfSetsModel = new CustomSelectListItemViewModel()
										{
											Title = numberOfSetsPage.Title,
											Navigation = this.ViewModel.Navigation,
											SelectedCustomPage = CustomSelectListItemEnum.NumberOfSets,
											CustomList = list,
											LadderId = ReportScorePage.vm.LadderId,
											LadderName = ReportScorePage.vm.Data.LadderName,
										};

										numberOfSetsPage.BindingContext = numberOfSetsModel;


										await Navigation.PushAsync(numberOfSetsPage);
									}
									catch (Exception exception)
									{
									}
								}
								else
								{
									await Navigation.PopAsync();
								}
							}

						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.NumberOfSets)
					{
						var items = this.ViewModel.CustomList;

						var selectedItem = items.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							foreach (var c in items.Where(c => c.IsSelected))
							{
								c.IsSelected = false;
							}

							// This page is queued for removal as soon as any row is tapped, before
							// the chosen value is stored.
							if (ReportScorePage.IsWizardStarted)
							{
								ReportScorePage.PagesToRemove.Add(this);
							}

							var isSelected = !selectedItem.IsSelected;

							selectedItem.IsSelected = isSelected;

							if (isSelected)
							{
								ReportScorePage.vm.SetsToAdd = selectedItem.Id;
								if (ReportScorePage.IsWizardStarted)
								{
									ReportScorePage.vm.IsNumberOfSetsLoaded = true;

									try
									{
										var matchStatusPage = new CustomSelectListItemPage() { Title = "Match Status" };

										// Defaulting to 0 makes the status row with Id 0 come up
										// pre-marked when no status has been chosen yet.
										if (!ReportScorePage.vm.MatchStatusId.HasValue)
											ReportScorePage.vm.MatchStatusId = 0;

										var selected = ReportScorePage.vm.MatchStatusList.FirstOrDefault(
											c => c.Id == ReportScorePage.vm.MatchStatusId
										);

										if (selected != null)
										{
											selected.IsSelected = true;
										}

										var matchstatusModel = new CustomSelectListItemViewModel()
										{
											Title = CustomSelectListItemPage.page.Title,
											Navigation = this.ViewModel.Navigation,
											SelectedCustomPage = CustomSelectListItemEnum.MatchStatus,
											CustomList = ReportScorePage.vm.MatchStatusList,
											BottomButton = true,
											ButtonText = "NEXT"
										};

										matchStatusPage.BindingContext = matchstatusModel;

										// vm was set in this page's OnAppearing, so this pushes on
										// this page's navigation.
										await CustomSelectListItemPage.vm.Navigation.PushAsync(matchStatusPage);
									}
									catch (Exception exception)
									{
									}
								}
								else
								{
									await Navigation.PopAsync();
								}
							}


						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.MatchStatus)
					{
						var items = this.ViewModel.CustomList;

						var selectedItem = items.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							foreach (var c in items.Where(c => c.IsSelected))
							{
								c.IsSelected = false;
							}

							var isSelected = !selectedItem.IsSelected;

							selectedItem.IsSelected = isSelected;

							// Final wizard step: the earlier winner and sets pages are taken off
							// the stack, so the pop below returns straight to the page beneath
							// them.
							if (ReportScorePage.IsWizardStarted && ReportScorePage.PagesToRemove != null)
							{
								try
								{
									foreach (var page in ReportScorePage.PagesToRemove)
									{
										ViewModel.Navigation.RemovePage(page);
									}
								}
								catch (Exception exception)
								{
								}
							}

							// Cleared even when the tapped row was deselected, so the next score
							// report starts a new wizard.
							ReportScorePage.IsWizardStarted = false;

							if (isSelected)
							{
								ReportScorePage.vm.MatchStatusId = selectedItem.Id;
								ReportScorePage.vm.MatchStatus = selectedItem.Label;

								await Navigation.PopAsync();
							}

						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.WinnerScore)
					{
						var items = this.ViewModel.CustomList;

						var selectedItem = items.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							foreach (var c in items.Where(c => c.IsSelected))
							{
								c.IsSelected = false;
							}

							var isSelected = !selectedItem.IsSelected;

							selectedItem.IsSelected = isSelected;

							if (isSelected)
							{
								// UniqueId selects which entry of Sets receives the score; without
								// it the choice is discarded but the page still closes.
								if (ViewModel.UniqueId.HasValue)
								{
									ReportScorePage.vm.Sets[ViewModel.UniqueId.GetValueOrDefault()]
										.WinnerScore = selectedItem.Id;
								}

								await Navigation.PopAsync();

							}

						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.LoserScore)
					{
						var items = this.ViewModel.CustomList;

						var selectedItem = items.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							foreach (var c in items.Where(c => c.IsSelected))
							{
								c.IsSelected = false;
							}

							var isSelected = !selectedItem.IsSelected;

							selectedItem.IsSelected = isSelected;

							if (isSelected)
							{
								if (ViewModel.UniqueId.HasValue)
								{
									ReportScorePage.vm.Sets[ViewModel.UniqueId.GetValueOrDefault()]
										.LoserScore = selectedItem.Id;
								}

								await Navigation.PopAsync();

							}

						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.WinnerTieBreak)
					{
						var items = this.ViewModel.CustomList;

						var selectedItem = items.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							foreach (var c in items.Where(c => c.IsSelected))
							{
								c.IsSelected = false;
							}

							var isSelected = !selectedItem.IsSelected;

							selectedItem.IsSelected = isSelected;

							if (isSelected)
							{
								if (ViewModel.UniqueId.HasValue)
								{
									ReportScorePage.vm.Sets[ViewModel.UniqueId.GetValueOrDefault()]
										.WinnerTieBreaker = selectedItem.Id;
								}

								await Navigation.PopAsync();

							}

						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.LoserTieBreak)
					{
						var items = this.ViewModel.CustomList;

						var selectedItem = items.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							foreach (var c in items.Where(c => c.IsSelected))
							{
								c.IsSelected = false;
							}

							var isSelected = !selectedItem.IsSelected;

							selectedItem.IsSelected = isSelected;

							if (isSelected)
							{
								if (ViewModel.UniqueId.HasValue)
								{
									ReportScorePage.vm.Sets[ViewModel.UniqueId.GetValueOrDefault()]
										.LoserTieBreaker = selectedItem.Id;
								}

								await Navigation.PopAsync();

							}
						}
					}
					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.MyPartner)
					{
						var selectedItem = this.ViewModel.CustomList.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							// Tapping the already chosen partner clears the choice (null Id, empty
							// name); any other row sets it. Both paths close the page.
							if (selectedItem.IsSelected)
							{
								ProposeMatchPage.vm.PartnerId = null;
								ProposeMatchPage.vm.PartnerName = string.Empty;

								await Navigation.PopAsync();
							}
							else
							{
								ProposeMatchPage.vm.PartnerId = selectedItem.Id;
								ProposeMatchPage.vm.PartnerName = selectedItem.Label;

								await Navigation.PopAsync();

							}
						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.Opp1)
					{
						var selectedItem = this.ViewModel.CustomList.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							// Same toggle rule as the partner choice, applied to the first
							// opponent.
							if (selectedItem.IsSelected)
							{
								ProposeMatchPage.vm.OpponentId = null;
								ProposeMatchPage.vm.OppName = string.Empty;

								await Navigation.PopAsync();
							}
							else
							{
								ProposeMatchPage.vm.OpponentId = selectedItem.Id;
								ProposeMatchPage.vm.OppName = selectedItem.Label;

								await Navigation.PopAsync();

							}
						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.Opp2)
					{
						var selectedItem = this.ViewModel.CustomList.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							// Same toggle rule, applied to the opponent's partner.
							if (selectedItem.IsSelected)
							{
								ProposeMatchPage.vm.OppPartnerId = null;
								ProposeMatchPage.vm.OppPartnerName = string.Empty;

								await Navigation.PopAsync();
							}
							else
							{
								ProposeMatchPage.vm.OppPartnerId = selectedItem.Id;
								ProposeMatchPage.vm.OppPartnerName = selectedItem.Label;

								await Navigation.PopAsync();
							}
						}
					}
					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.JoinLadder)
					{
						var selectedItem = ViewModel.CustomList.FirstOrDefault(c => c.Id == item.Id);

						if (selectedItem != null)
						{
							// Adds " ladder" unless the name already contains it in any letter
							// case; for example "Spring" becomes "Spring ladder", while "City
							// Ladder" is kept.
							var ladderName = ViewModel.LadderName.ToLower().Contains("ladder") ? ViewModel.LadderName : string.Concat(ViewModel.LadderName, " ladder");

							var answer = await DisplayAlert(
								string.Empty,
								$"Join {ladderName} with {selectedItem.Label} as your partner?",
								"Yes",
								"No"
							);

							if (answer)
							{
								ViewModel.IsBusy = true;

								// The loading dialog stays open during the join call and is closed
								// before any result is shown.
								var loading = await DisplayLoading(
										"Joining Ladder",
										"Please wait while changes are being saved",
										"Ok"
									);

								DisplayLoadingView dialog = loading;

								var joinResult = await ViewModel.JoinLadder(
									ViewModel.LadderId,
									selectedItem.Id
								);

								if (dialog != null)
								{
									await dialog.InvokeClose();
								}

								// A null result is reported as a generic error; IsBusy is reset
								// only on the two failure paths, and the user stays on this page
								// to try again.
								if (joinResult == null)
								{
									ViewModel.IsBusy = false;

									await DisplayAlert(
										"Validation Error",
										"Unexpected Error, please try again",
										"Re-try"
									);
								}
								else if (joinResult.IsSuccessStatusCode == false)
								{
									ViewModel.IsBusy = false;

									await DisplayAlert(
										"Validation Error",
										joinResult.Message,
										"Re-try"
									);
								}
								else
								{

									// On success the ladder details page is pushed first, then the
									// list page and the join ladder page are removed beneath it,
									// so going back skips both.
									var ladderDetailsPage = new LadderDetailsPage { Title = $"{ViewModel.LadderName} Details" };
									var ladderDetailsModel = new LadderDetailsViewModel
									{
										Title = ladderDetailsPage.Title,
										LadderId = ViewModel.LadderId.Value,
										Navigation = Navigation,
									};
									ladderDetailsPage.BindingContext = ladderDetailsModel;
									await Navigation.PushAsync(ladderDetailsPage);


									// FirstOrDefault removes only the first
									// CustomSelectListItemPage found on the stack.
									Page toRemove = ViewModel.Navigation.NavigationStack.FirstOrDefault(c =>
										c.GetType() == typeof(CustomSelectListItemPage)
									);

									if (toRemove != null)
									{
										ViewModel.Navigation.RemovePage(toRemove);
									}

									Page toRemoveProposeMatch = ViewModel.Navigation.NavigationStack.FirstOrDefault(c =>
										c.GetType() == typeof(DaltaFen.Views.JoinLadder.JoinLadderPage)
									);

									if (toRemoveProposeMatch != null)
									{
										ViewModel.Navigation.RemovePage(toRemoveProposeMatch);
									}

									loading = null;
									joinResult = null;
								}
								selectedItem = null;
							}

						}
					}
					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.JoinLadderPayment)
					{
						var selectedItem = this.ViewModel.CustomList.FirstOrDefault(
							c => c.Id == item.Id
						);

						if (selectedItem != null)
						{
							// Writes the chosen partner into the payment page's data and returns
							// to it.
							LadderJoinPaymentPage.vm.Data.PartnerId = selectedItem.Id;
							LadderJoinPaymentPage.vm.Data.PartnerDisplay = selectedItem.Label;

							await Navigation.PopAsync();
						}
					}

					else if (this.ViewModel.SelectedCustomPage == CustomSelectListItemEnum.JoinLadderPaymentProfilePayment)
					{
						var selectedItem = this.ViewModel.CustomList.FirstOrDefault(
							c => c.Id == item.Id
						);

						if (selectedItem != null)
						{
							LadderJoinPaymentPage.vm.Data.PaymentProfileId = selectedItem.Id;
							LadderJoinPaymentPage.vm.Data.PaymentProfileDisplay = selectedItem.Label;
							// After storing the chosen payment profile, the payment page is asked
							// to refresh its card section before this page closes.
							LadderJoinPaymentPage.ToggleCardContent();

							await Navigation.PopAsync();
						}
					}
				}
			}
			catch (Exception exception)
			{
			}
		}

		/// <summary>
		/// Bottom button, shown by the match status step with text "NEXT": performs the same wizard
		/// cleanup as choosing a status, ends the wizard and pops without storing a status.
		/// </summary>
		async void Button_OnClicked(object sender, EventArgs e)
		{
			if (ReportScorePage.IsWizardStarted && ReportScorePage.PagesToRemove != null)
			{
				try
				{
					foreach (var page in ReportScorePage.PagesToRemove)
					{
						ViewModel.Navigation.RemovePage(page);
					}
				}
				catch (Exception exception)
				{
				}
			}

			ReportScorePage.IsWizardStarted = false;
			await Navigation.PopAsync();
		}
	}
}
