/*
 * Drives the My Challenges screen and the score-report wizard end to end through AppSession. Every
 * test signs in as a seed member, acts on list rows through their buttons, and answers the confirm
 * alert and then the result alert in turn. Each action is checked twice: on the screen text and in
 * the server's ClubData, so a change must reach the server and the list must reload. Each using
 * block starts its own AppSession, which means its own server and app, and refers to challenges by
 * the ids 101 to 103.
 */
using System.Linq;
using LadderServer;
using Xunit;

namespace DaltaFen.Tests
{
    public class ChallengeTests
    {
        /// <summary>
        /// Signs in with the member's name plus "-pass" as the stored password, then opens the My
        /// Challenges dashboard tile.
        /// </summary>
        static AppSession OnMyChallenges(string member) => AppSession.SignedIn(member, "My Challenges");

        /// <summary>Picks a value for one cell of a set row: 0 winner games, 1 loser games, 2 and 3 the tie-break.</summary>
        static void SetCell(AppSession app, int set, int cell, int value)
        {
            // Finds the "#n" label that heads set n, then counts the tap areas after it.
            // ElementAt(cell) relies on each set row listing its tap areas in cell order, so set
            // 2, cell 3 is the fourth tap area after "#2". The search is not cut off at the end of
            // the row.
            var elements = app.Host.Elements.ToList();
            var row = elements.FindIndex(e => e.Text == "label \"#" + set + "\"");
            var area = elements.Skip(row + 1).Where(e => e.Text.StartsWith("tap area")).ElementAt(cell);
            app.Do("tap " + area.Number);
            // Picks the value from the opened picker by its quoted label. Because of the closing
            // quote, "label \"1\"" cannot match "label \"10\"", even though Tap takes the first
            // element that contains the text.
            app.Tap("label \"" + value + "\"");
        }

        /// <summary>
        /// Opens the wizard from Bob Stone's row, chooses the winner by name and then the number of
        /// sets. NEXT must land on the Report Score page before any SetCell call.
        /// </summary>
        static void StartReport(AppSession app, string winner, int sets)
        {
            app.TapInRow("Bob Stone", "REPORT SCORE");
            app.Tap("label \"" + winner + "\"");
            app.Tap("label \"" + sets + "\"");
            app.Tap("[NEXT]");
            Assert.Contains("== Report Score ==", app.Screen);
        }

        [Fact]
        public void My_challenges_shows_each_row_s_state_and_an_empty_list_says_so()
        {
            using (var app = OnMyChallenges("ann"))
            {
                Assert.Equal(3, app.Host.Elements.Count(e => e.Text.StartsWith("row ")));
                Assert.Contains("label \"Carl Diaz challenged you\"", app.Screen);
                Assert.Contains("label \"Waiting for Fred Hall / Gina Ito to accept\"", app.Screen);
                // Substring(8) drops the "button [" prefix and TrimEnd drops the bracket, so
                // "button [REPORT SCORE]" compares as "REPORT SCORE". The array therefore pins
                // both the buttons and their order across the three rows.
                Assert.Equal(new[] { "REPORT SCORE", "WITHDRAW", "ACCEPT", "DENY", "WITHDRAW" },
                    app.Host.Elements.Where(e => e.Text.StartsWith("button")).Select(e => e.Text.Substring(8).TrimEnd(']')));
            }

            using (var app = OnMyChallenges("carl"))
            {
                // Carl withdraws challenge 101 to Ann Lee. With it gone his list is empty, and the
                // page must show the NO PENDING CHALLENGES label instead of rows.
                app.TapInRow("Ann Lee", "WITHDRAW");
                app.Answer("yes");
                Assert.Equal("Challenge Withdrawn!", app.Host.PendingAlert.Message);
                app.Answer("Ok");
                Assert.Contains("label \"NO PENDING CHALLENGES\"", app.Screen);
                Assert.Equal(ChallengeStatus.Withdrawn, app.Data.Challenges.Single(c => c.Id == 101).Status);
            }
        }

        [Fact]
        public void Accept_deny_and_withdraw_from_opponent_change_the_challenge_and_reload_the_list()
        {
            using (var app = OnMyChallenges("ann"))
            {
                // Accepting 101 keeps Carl Diaz's row but changes its buttons, so the WITHDRAW
                // looked up next sits on that same row. Withdrawing then removes the row from the
                // screen.
                app.TapInRow("Carl Diaz", "ACCEPT");
                app.Answer("yes");
                Assert.Equal("Challenge Accepted", app.Host.PendingAlert.Message);
                app.Answer("Ok");
                Assert.Equal(ChallengeStatus.Accepted, app.Data.Challenges.Single(c => c.Id == 101).Status);

                app.TapInRow("Carl Diaz", "WITHDRAW");
                app.Answer("yes");
                Assert.Equal("Challenge Withdrawn!", app.Host.PendingAlert.Message);
                app.Answer("Ok");
                Assert.Equal(ChallengeStatus.Withdrawn, app.Data.Challenges.Single(c => c.Id == 101).Status);
                Assert.DoesNotContain("Carl Diaz", app.Screen);
            }

            using (var app = OnMyChallenges("gina"))
            {
                // Gina is on the receiving side of doubles challenge 103, so her row names the
                // challenging pair and offers DENY.
                app.TapInRow("Ann Lee / Bob Stone", "DENY");
                app.Answer("yes");
                Assert.Equal("Challenge Denied", app.Host.PendingAlert.Message);
                app.Answer("Ok");
                Assert.Equal(ChallengeStatus.Denied, app.Data.Challenges.Single(c => c.Id == 103).Status);
            }
        }

        [Fact]
        public void Contact_details_open_mail_and_messages_and_a_row_without_contacts_does_nothing()
        {
            using (var app = OnMyChallenges("ann"))
            {
                // The "(tap)" suffix marks a tappable label. Tapping the e-mail and then the phone
                // on Details hands a mailto: URI and then an sms: URI to the host, which records
                // them in OpenedUris in that order.
                app.Tap("label \"Bob Stone\" (tap)");
                Assert.Contains("== Details ==", app.Screen);
                app.Tap("bob.stone@club.test");
                app.Tap("555-0102");
                Assert.Equal(new[] { "mailto:bob.stone@club.test", "sms:555-0102" }, app.Host.OpenedUris);
            }

            using (var app = OnMyChallenges("iris"))
            {
                // The name label is tappable, but the page must stay on My Challenges, as for a
                // row without contact details.
                app.Tap("label \"Hank Jones\" (tap)");
                Assert.Contains("== My Challenges ==", app.Screen);
            }
        }

        [Fact]
        public void Report_score_posts_a_three_set_match_with_a_tie_break_and_moves_the_winner_up()
        {
            using (var app = OnMyChallenges("ann"))
            {
                // Ann wins in three sets, with cells in winner-then-loser order. Set 1 is 6-4. In
                // set 2 she loses 6-7 with the tie-break entered as 5-7 in cells 2 and 3. Set 3 is
                // 7-6 with a 7-4 tie-break.
                StartReport(app, "Ann Lee", 3);
                SetCell(app, 1, 0, 6);
                SetCell(app, 1, 1, 4);
                SetCell(app, 2, 0, 6);
                SetCell(app, 2, 1, 7);
                SetCell(app, 2, 2, 5);
                SetCell(app, 2, 3, 7);
                SetCell(app, 3, 0, 7);
                SetCell(app, 3, 1, 6);
                SetCell(app, 3, 2, 7);
                SetCell(app, 3, 3, 4);

                // SAVE asks for confirmation. After Ok the app lands on the Singles Ladder
                // rankings.
                app.Tap("button [SAVE]");
                app.Answer("yes");
                Assert.Equal("Score Posted.", app.Host.PendingAlert.Message);
                app.Answer("Ok");

                Assert.Contains("== Singles Ladder ==", app.Screen);
                Assert.Contains("label \"1. Ann Lee\"", app.Screen);
                // The stored score joins sets with commas and puts each tie-break in brackets, so
                // set 2 reads "6-7 (5-7)". Team 2 now holds rank 1 and team 1 rank 2, which
                // matches "1. Ann Lee" on the screen.
                var match = app.Data.Matches.Last();
                Assert.Equal("6-4,6-7 (5-7),7-6 (7-4)", match.Score);
                Assert.Equal("PlayedThrough", match.Outcome);
                Assert.Equal(new[] { 1, 2 }, new[] { app.Data.Team(2).Rank, app.Data.Team(1).Rank });

                app.Do("back");
                app.Tap("label \"My Results\"");
                Assert.Contains("label \"6-4,6-7 (5-7),7-6 (7-4)\"", app.Screen);
            }

            using (var app = OnMyChallenges("ann"))
            {
                // With the server stopped before the tap, loading the report page must end in the
                // generic error alert instead of opening the wizard.
                app.StopServer();
                app.TapInRow("Bob Stone", "REPORT SCORE");
                Assert.Equal("Unexpected Error, please try again", app.Host.PendingAlert.Message);
            }
        }

        [Fact]
        public void Report_score_refuses_sets_that_break_the_minimum_games_the_game_gap_or_tie_a_tie_break()
        {
            using (var app = OnMyChallenges("ann"))
            {
                StartReport(app, "Ann Lee", 3);
                // Set 1 at 6-2 is valid and stays in place while set 2 and set 3 are edited
                // through the cases below.
                SetCell(app, 1, 0, 6);
                SetCell(app, 1, 1, 2);

                // At 5-3 the winner stops short of six games, so SAVE is refused.
                SetCell(app, 2, 0, 5);
                SetCell(app, 2, 1, 3);
                app.Tap("button [SAVE]");
                Assert.Equal("Score is Invalid. Please review.", app.Host.PendingAlert.Message);
                app.Answer("Re-try");

                // At 6-5 the winner has six games but only a one-game lead, which is also refused.
                SetCell(app, 2, 0, 6);
                SetCell(app, 2, 1, 5);
                app.Tap("button [SAVE]");
                Assert.Equal("Score is Invalid. Please review.", app.Host.PendingAlert.Message);
                app.Answer("Re-try");

                // 3-6 is a set the winner lost. With the checkbox toggled, set 3 takes 10-8, which
                // passes and reaches the submit confirmation; declining it with no keeps the form
                // open.
                SetCell(app, 2, 0, 3);
                SetCell(app, 2, 1, 6);
                app.Do("toggle " + app.Number("checkbox"));
                SetCell(app, 3, 0, 10);
                SetCell(app, 3, 1, 8);
                app.Tap("button [SAVE]");
                Assert.StartsWith("You are about to submit a match result", app.Host.PendingAlert.Message);
                app.Answer("no");

                // At 10-10 the tie-break is level and is refused.
                SetCell(app, 3, 1, 10);
                app.Tap("button [SAVE]");
                Assert.Equal("Score is Invalid. Please review.", app.Host.PendingAlert.Message);
                app.Answer("Re-try");

                // No submission went through, so challenge 102 is still Accepted.
                Assert.Equal(ChallengeStatus.Accepted, app.Data.Challenges.Single(c => c.Id == 102).Status);
            }
        }
    }
}
