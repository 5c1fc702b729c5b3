/*
 * Builds the score-entry grid for reporting a match result: a header row, then one row per set
 * with its number, the winner and loser scores and, when needed, tie-break scores and a "TBO?"
 * checkbox. DisplaySets reads the static view model vm and page _page, resizes vm.Sets to
 * vm.SetsToAdd, and rebuilds SetsContainer from scratch on every call. Score labels hold text
 * copied at build time, so any change to set data needs another DisplaySets call, as
 * TboCheckboxTapped does after toggling. Tapping a score cell passes that row's index to a page
 * method, and the remaining handlers open selectors or the winner page.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using DaltaFen.Views.MyChallenges.ReportScore.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyChallenges.ReportScore
{
    public partial class ReportScorePage : ReportScorePageXaml
    {
        /// <summary>
        /// Static, so vm and _page must be static members shared by every instance of the page; the
        /// method reads and also writes vm.Sets and vm.IsDataLoaded.
        /// </summary>
        public static void DisplaySets()
        {
            // Any exception is swallowed. Because the container is cleared before the grid is
            // built and the grid is added only at the end, a failure after the clear leaves the
            // sets area empty and IsDataLoaded not set by this call.
            try
            {
                int maximumSets = vm.Data.MaxSets;
                // Nullable: if SetsToAdd is null, Count != null is true, so Sets becomes an empty
                // list, the row loop never runs and maximumSets < null is false, leaving only the
                // header without the TBO column.
                int? setsToAdd = vm.SetsToAdd;

                #region Component Styles
                var headingColored = Color.FromHex("#666666");
                var blueColored = Color.FromHex("#329ECC");
                var grayColored = Color.FromHex("#666666");
                int fontSizeHeading = 16;
                #endregion
                // The list is replaced, not resized, whenever its count differs, so every score
                // already entered is lost; going from 3 to 5 sets yields 5 fresh sets, not the old
                // 3 plus 2.
                if (vm.Sets.Count != setsToAdd)
                {
                    vm.Sets = new List<VmReportScoreSet>();
                    for (int i = 0; i < setsToAdd; i++)
                    {
                        vm.Sets.Add(new VmReportScoreSet());
                    }
                }

                var container = _page.SetsContainer;
                // Clearing first keeps repeated calls from stacking one grid on top of another.
                container.Children.Clear();


                Grid grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                };

                // Four equal rows are defined: the header plus three set rows. Rows for a fourth
                // set onward are placed without a matching definition here.
                var row1 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) };
                var row2 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) };
                var row3 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) };
                var row4 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) };

                grid.RowDefinitions.Add(row1);
                grid.RowDefinitions.Add(row2);
                grid.RowDefinitions.Add(row3);
                grid.RowDefinitions.Add(row4);


                // Column map: 0 TBO checkbox, 1 set number, 2 winner score, 3 dash, 4 loser score,
                // 5 winner tie-break, 6 dash, 7 loser tie-break. Widths total 12 stars, so a
                // 2-star score column gets one sixth of the width and a 1-star column one twelfth.
                var col1 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };

                var col2 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };

                var col3 = new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) };

                var col4 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };

                var col5 = new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) };

                var col6 = new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) };

                var col7 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };

                var col8 = new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) };

                grid.ColumnDefinitions.Add(col1);
                grid.ColumnDefinitions.Add(col2);
                grid.ColumnDefinitions.Add(col3);
                grid.ColumnDefinitions.Add(col4);
                grid.ColumnDefinitions.Add(col5);
                grid.ColumnDefinitions.Add(col6);
                grid.ColumnDefinitions.Add(col7);
                grid.ColumnDefinitions.Add(col8);


                // Same test as for the per-row checkbox below, so the header appears exactly when
                // a checkbox can appear. For example, MaxSets 3 with 4 sets to add gives the
                // header and a checkbox on set #4 only.
                if (vm.Data.AllowOneSetMatches || maximumSets < setsToAdd)
                {
                    var tboToggle = new Label()
                    {
                        Text = "TBO?",
                        Margin = new Thickness(0, 0, 10, 0),
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        FontSize = fontSizeHeading,
                        TextColor = headingColored,
                        FontAttributes = FontAttributes.Bold
                    };
                    grid.Children.Add(tboToggle, 0, 0);
                }

                var setNumber = new Label()
                {
                    Text = "Set",
                    Margin = new Thickness(0, 0, 10, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = fontSizeHeading,
                    TextColor = headingColored,
                    FontAttributes = FontAttributes.Bold
                };
                grid.Children.Add(setNumber, 1, 0);

                var winner = new Label()
                {
                    Text = "Winner",
                    Margin = new Thickness(0, 0, 10, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = fontSizeHeading,
                    TextColor = headingColored,
                    FontAttributes = FontAttributes.Bold
                };
                grid.Children.Add(winner, 2, 0);

                var loser = new Label()
                {
                    Text = "Loser",
                    Margin = new Thickness(0, 0, 10, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = fontSizeHeading,
                    TextColor = headingColored,
                    FontAttributes = FontAttributes.Bold
                };
                grid.Children.Add(loser, 4, 0);

                var tieBreak = new Label()
                {
                    Text = "Tie-Break",
                    Margin = new Thickness(0, 0, 10, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = fontSizeHeading,
                    TextColor = headingColored,
                    FontAttributes = FontAttributes.Bold
                };
                grid.Children.Add(tieBreak, 5, 0);
                // Spans columns 5 to 7 so one heading covers both tie-break scores and the dash
                // between them.
                Grid.SetColumnSpan(tieBreak, 3);


                for (int i = 0; i < setsToAdd; i++)
                {


                    // A per-iteration copy for the tap lambdas: a C# for-loop variable is shared
                    // across iterations, so lambdas capturing i would all see its final value
                    // after the loop instead of their own row.
                    int rowFunction = i;
                    int cMaximumIndividualWinsInSet =
                        (int) vm.Data.MaximumIndividualWinsInSet;
                    bool isTieBreak = false;

                    // Both scores equal to the per-set maximum are lowered by one in the view
                    // model itself, not just on screen; with a maximum of 6, a stored 6-6 becomes
                    // 5-5.
                    if (vm.Sets[i].WinnerScore == cMaximumIndividualWinsInSet &&
                        vm.Sets[i].LoserScore == cMaximumIndividualWinsInSet)
                    {
                        vm.Sets[i].WinnerScore -= 1;
                        vm.Sets[i].LoserScore -= 1;
                    }

                    // Only the last set row can get the checkbox, and only under the header's
                    // condition.
                    if ((vm.Data.AllowOneSetMatches || maximumSets < setsToAdd) && i == (setsToAdd - 1))
                    {
                        var sl1 = new StackLayout();

                        var tboToggle1 = new CheckBox()
                        {
                            Margin = new Thickness(0, 5, 0, 0),
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            IsChecked = vm.Sets[i].SetTieBreakerOnly,
                            BindingContext = vm.Sets[i]
                        };
                        // Two-way binding writes the checkbox state back to SetTieBreakerOnly on
                        // this row's set, which is also its BindingContext.
                        tboToggle1.SetBinding(CheckBox.IsCheckedProperty, "SetTieBreakerOnly", BindingMode.TwoWay);

                        sl1.Children.Add(tboToggle1);
                        grid.Children.Add(sl1, 0, i + 1);
                    }
                    
                        // Every row gets a set number, "#1" for i = 0, whatever other cells it
                        // shows.
                        var setNumber1 = new Label
                        {
                            Text = $"#{i + 1}",
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontSize = fontSizeHeading,
                            TextColor = headingColored
                        };
                        grid.Children.Add(setNumber1, 1, i + 1);

                    // A tie-breaker-only set skips columns 2 to 4 entirely, so it shows no game
                    // scores and has no winner or loser tap targets.
                    if (vm.Sets[i].SetTieBreakerOnly == false)
                    {
                        // The score label and the short underline are stacked together so the
                        // whole cell, not just the digits, is the tap target.
                        var sl = new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        };

                        var scoreWinner = new Label()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            TextColor = blueColored,
                            Margin = new Thickness(0, 10, 0, 0),
                            FontSize = fontSizeHeading,
                            Text = vm.Sets[i].WinnerScore.ToString()
                        };
                        sl.Children.Add(scoreWinner);

                        var separatorWinner = new BoxView
                        {
                            HeightRequest = 1,
                            WidthRequest = 12,
                            BackgroundColor = grayColored,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Margin = new Thickness(20, 0, 20, 10),
                            HorizontalOptions = LayoutOptions.Center
                        };
                        sl.Children.Add(separatorWinner);

                        var stackLayoutWinner = new TapGestureRecognizer();
                             stackLayoutWinner.Tapped += (s,e) =>
                              {
                                  // Uses rowFunction so the selector opens for this row's set.
                                  _page.ShowWinnerSelector(rowFunction);
                              };
                             
                        sl.GestureRecognizers.Add(stackLayoutWinner);

                        grid.Children.Add(sl, 2, i + 1);

                        var separator = new Label()
                        {
                            Text = "- -",
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontSize = fontSizeHeading,
                            TextColor = headingColored
                        };
                        grid.Children.Add(separator, 3, i + 1);

                        var sl2 = new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        };

                        var scoreLoser = new Label()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            TextColor = blueColored,
                            Margin = new Thickness(0, 10, 0, 0),
                            FontSize = fontSizeHeading,
                            Text = vm.Sets[i].LoserScore.ToString()
                        };
                        sl2.Children.Add(scoreLoser);

                        var separatorLoser = new BoxView
                        {
                            HeightRequest = 1,
                            WidthRequest = 12,
                            BackgroundColor = grayColored,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Margin = new Thickness(20, 0, 20, 10),
                            HorizontalOptions = LayoutOptions.Center
                        };
                        sl2.Children.Add(separatorLoser);

                        var stackLayoutLoser = new TapGestureRecognizer();
                       
                        stackLayoutLoser.Tapped += (s, e) =>
                        {
                            // The loser cell routes to LoserScoreClicked with this row's index,
                            // rather than to a selector call like the winner cell.
                            _page.LoserScoreClicked(rowFunction);
                        };
                        sl2.GestureRecognizers.Add(stackLayoutLoser);
                        grid.Children.Add(sl2, 4, i + 1);
                    }


                    // A tie-break applies when the scores are the maximum and one below it in
                    // either order; with a maximum of 6, 6-5 or 5-6 qualifies, while a stored 6-6
                    // has already become 5-5 above and does not.
                    if ((vm.Sets[i].WinnerScore == cMaximumIndividualWinsInSet &&
                        vm.Sets[i].LoserScore == (cMaximumIndividualWinsInSet - 1)) ||
                        (vm.Sets[i].WinnerScore == (cMaximumIndividualWinsInSet - 1) &&
                        vm.Sets[i].LoserScore == cMaximumIndividualWinsInSet))
                    {
                        isTieBreak = true;
                    }

                    // Tie-break cells show either for a tie-breaker-only set, filling columns 5 to
                    // 7 while 2 to 4 stay empty, or for a normal set whose scores qualify,
                    // alongside its game scores.
                    if (vm.Sets[i].SetTieBreakerOnly || isTieBreak)
                    {
                        var sl3 = new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        };

                        var scoreWinner = new Label()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            TextColor = blueColored,
                            Margin = new Thickness(0, 10, 0, 0),
                            FontSize = fontSizeHeading,
                            Text = vm.Sets[i].WinnerTieBreaker.ToString()
                        };
                        sl3.Children.Add(scoreWinner);

                        var separatorWinner = new BoxView
                        {
                            HeightRequest = 1,
                            WidthRequest = 12,
                            BackgroundColor = grayColored,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Margin = new Thickness(20, 0, 20, 10),
                            HorizontalOptions = LayoutOptions.Center
                        };
                        sl3.Children.Add(separatorWinner);

                        var stackLayoutWinner = new TapGestureRecognizer();
                        stackLayoutWinner.Tapped += (s, e) =>
                        {
                            // Routes to the winner tie-break handler with this row's index.
                            _page.WinnerTieBreakerClicked(rowFunction);
                        };
                        sl3.GestureRecognizers.Add(stackLayoutWinner);

                        grid.Children.Add(sl3, 5, i + 1);

                        var separator = new Label()
                        {
                            Text = "- -",
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontSize = fontSizeHeading,
                            TextColor = headingColored
                        };
                        grid.Children.Add(separator, 6, i + 1);

                        var sl4 = new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                        };


                        var scoreLoser = new Label()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            TextColor = blueColored,
                            Margin = new Thickness(0, 10, 0, 0),
                            FontSize = fontSizeHeading,
                            Text = vm.Sets[i].LoserTieBreaker.ToString()
                        };
                        sl4.Children.Add(scoreLoser);

                        var separatorLoser = new BoxView
                        {
                            HeightRequest = 1,
                            WidthRequest = 12,
                            BackgroundColor = grayColored,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Margin = new Thickness(20, 0, 20, 10),
                            HorizontalOptions = LayoutOptions.Center
                        };
                        sl4.Children.Add(separatorLoser);

                        var stackLayoutLoser = new TapGestureRecognizer();
                        stackLayoutLoser.Tapped += (s, e) =>
                        {
                            // Routes to the loser tie-break handler with this row's index.
                            _page.LoserTieBreakerClicked(rowFunction);
                        };
                        sl4.GestureRecognizers.Add(stackLayoutLoser);

                        grid.Children.Add(sl4, 7, i + 1);
                    }
                }


                // The grid is attached only after all rows are built, and IsDataLoaded is set only
                // once the whole build has succeeded.
                container.Children.Add(grid);
                vm.IsDataLoaded = true;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Flips SetTieBreakerOnly for the given row, then rebuilds the whole grid so that row
        /// switches between game-score and tie-break cells. An out-of-range row throws before the
        /// rebuild and is swallowed, so nothing changes.
        /// </summary>
        private void TboCheckboxTapped(int row)
        {
            try
            {
                vm.Sets[row].SetTieBreakerOnly = !vm.Sets[row].SetTieBreakerOnly;
                DisplaySets();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the winner page with false as its argument.
        /// </summary>
        private void WinnerTapped(object sender, EventArgs e)
        {
            RedirectToWinnerPage(false);
        }

        /// <summary>
        /// Opens the match status selector.
        /// </summary>
        private void MatchStatusTapped(object sender, EventArgs e)
        {
            ShowMatchStatusSelector();
        }

        /// <summary>
        /// Opens the selector for the number of sets; DisplaySets resizes vm.Sets to match
        /// SetsToAdd the next time it runs.
        /// </summary>
        void NumberOfSetsTapped(object sender, EventArgs e)
        {
            ShowSetsToAddSelector();
        }
    }
}
