/*
 * Drives the match screens end to end through AppSession, which signs a member in, taps elements
 * by their text and exposes both a text rendering of the screen and the server's data. Each using
 * block starts its own session and disposes it at the end, so data removed or a server stopped in
 * one block applies only to that block. The failure cases call StopServer before the tap that
 * needs the server and then expect the app's generic error alert.
 */
using System.Linq;
using LadderServer;
using Xunit;

namespace DaltaFen.Tests
{
    public class MatchTests
    {
        [Fact]
        public void Open_proposals_are_listed_and_an_empty_list_says_so()
        {
            // SignedIn is given the tile to open after signing in, so the assertions below read
            // the proposal list straight from the screen.
            using (var app = AppSession.SignedIn("ann", "Open Proposals"))
            {
                Assert.Contains("label \"Carl Diaz / Hank Jones\"", app.Screen);
                Assert.Contains("label \"Gina Ito\"", app.Screen);
                Assert.Contains("label \"Lake Park\"", app.Screen);
                // Only buttons are compared, in screen order, so an added, missing or reordered
                // button on this page fails the test.
                Assert.Equal(new[] { "button [ACCEPT]", "button [VIEW SPOTS]" }, app.Host.Elements.Where(e => e.Text.StartsWith("button")).Select(e => e.Text));
            }

            using (var app = new AppSession("ann", "ann-pass"))
            {
                // Proposals are removed from the server data before the tile is tapped, so the
                // page loads an empty list and shows its empty-state label.
                app.Data.Challenges.RemoveAll(c => c.Status == ChallengeStatus.Proposal);
                app.Tap("label \"Open Proposals\"");
                Assert.Contains("label \"No Open Match Proposals\"", app.Screen);
            }

            using (var app = new AppSession("ann", "ann-pass"))
            {
                // With the server stopped, loading the list fails and the page must show the
                // generic error alert.
                app.StopServer();
                app.Tap("label \"Open Proposals\"");
                Assert.Equal("Unexpected Error, please try again", app.Host.PendingAlert.Message);
            }
        }

        [Fact]
        public void Accepting_a_team_proposal_makes_it_a_challenge_of_both_teams()
        {
            using (var app = AppSession.SignedIn("ann", "Open Proposals"))
            {
                // Accepting asks for confirmation first; the success alert must be dismissed
                // before the app returns to the dashboard.
                app.Tap("button [ACCEPT]");
                app.Answer("yes");
                Assert.Equal("Proposal Accepted", app.Host.PendingAlert.Message);
                app.Answer("Ok");

                Assert.Contains("== Dashboard ==", app.Screen);
                app.Tap("label \"Open Proposals\"");
                // The accepted proposal must leave the open list and show up under My Challenges
                // as a tappable row.
                Assert.DoesNotContain("Carl Diaz / Hank Jones", app.Screen);
                app.Do("back");
                app.Tap("label \"My Challenges\"");
                Assert.Contains("label \"Carl Diaz / Hank Jones\" (tap)", app.Screen);
            }
        }

        [Fact]
        public void View_spots_shows_the_match_and_accepting_an_open_spot_reserves_it()
        {
            using (var app = AppSession.SignedIn("ann", "Open Proposals"))
            {
                app.Tap("button [VIEW SPOTS]");
                Assert.Contains("label \"Mon, Dec 28, 2026 4:30 PM\"", app.Screen);
                Assert.Contains("label \"Gina Ito\"", app.Screen);
                Assert.Contains("label \"Hank Jones\"", app.Screen);
                // This seeded match is expected to offer exactly two ACCEPT SPOT buttons.
                Assert.Equal(2, app.Host.Elements.Count(e => e.Text == "button [ACCEPT SPOT]"));

                app.Tap("button [ACCEPT SPOT]");
                app.Answer("yes");
                Assert.Equal("Your spot is reserved.  Good Luck", app.Host.PendingAlert.Message);
                app.Answer("Ok");

                // Member id 1 is the signed-in member, so reserving the spot must write that id as
                // PartnerId on challenge 108.
                Assert.Equal(1, app.Data.Challenges.Single(c => c.Id == 108).PartnerId);
            }

            using (var app = AppSession.SignedIn("ann", "Open Proposals"))
            {
                app.Tap("button [VIEW SPOTS]");
                // The server is stopped only after the spots page has loaded, so just the accept
                // request fails; the 'Accepting Match Proposal' text must be gone once the error
                // alert appears.
                app.StopServer();
                app.Tap("button [ACCEPT SPOT]");
                app.Answer("yes");
                Assert.Equal("Unexpected Error, please try again", app.Host.PendingAlert.Message);
                Assert.DoesNotContain("Accepting Match Proposal", app.Screen);
            }
        }

        [Fact]
        public void All_matches_lists_the_ladders_with_counts_and_opens_a_ladder_s_matches()
        {
            using (var app = AppSession.SignedIn("ann", "All Matches"))
            {
                Assert.Contains("label \"Singles Ladder\"", app.Screen);
                // A count label of 2 is expected alongside the ladder list.
                Assert.Contains("label \"2\"", app.Screen);
                app.Tap("label \"Singles Ladder\"");
                Assert.Contains("== Singles Ladder Matches ==", app.Screen);
            }

            // For these two members All Matches lands directly on a single ladder's matches page,
            // a different ladder for each, instead of the ladder list.
            using (var app = AppSession.SignedIn("erin", "All Matches"))
                Assert.Contains("== Singles Ladder Matches ==", app.Screen);

            using (var app = AppSession.SignedIn("iris", "All Matches"))
                Assert.Contains("== Club Ladder Matches ==", app.Screen);

            using (var app = new AppSession("ann", "ann-pass"))
            {
                app.StopServer();
                app.Tap("label \"All Matches\"");
                Assert.Equal("Unexpected Error, please try again", app.Host.PendingAlert.Message);
                // Besides the alert, the screen text must not contain CRASH.
                Assert.DoesNotContain("CRASH", app.Screen);
            }
        }

        [Fact]
        public void A_ladder_s_matches_show_date_winner_loser_and_result_and_an_empty_ladder_says_so()
        {
            using (var app = AppSession.SignedIn("ann", "All Matches"))
            {
                app.Tap("label \"Singles Ladder\"");
                // A match row shows its date, both players with their rank after '#', and the
                // score with tiebreak points in parentheses.
                Assert.Contains("label \"Wed, Nov 25, 2026 6:00 PM\"", app.Screen);
                Assert.Contains("label \"#1 Bob Stone\"", app.Screen);
                Assert.Contains("label \"#2 Ann Lee\"", app.Screen);
                Assert.Contains("label \"6-7(5-7), 6-4, 7-5\"", app.Screen);
                app.Do("back");

                // Back returns to the ladder list; a ladder with no matches shows the empty-state
                // label.
                app.Tap("label \"Activity Ladder\"");
                Assert.Contains("label \"No Matches On This Ladder\"", app.Screen);
            }
        }

        [Fact]
        public void My_results_show_win_or_loss_score_opponent_and_rank_arrow_and_an_empty_list_says_so()
        {
            using (var app = AppSession.SignedIn("ann", "My Results"))
            {
                Assert.Contains("label \"Bob Stone\"", app.Screen);
                // Scores here use a different format from the ladder-matches page: a space before
                // the tiebreak and commas with no following space.
                Assert.Contains("label \"7-6 (7-5),4-6,5-7\"", app.Screen);
                Assert.Contains("label \"6-4,6-3\"", app.Screen);
                // Keeps, in screen order, the character at index 7 of each label that is one of
                // the two glyphs; index 7 is the first character after the seven-character 'label
                // "' prefix.
                var arrows = app.Host.Elements.Where(e => e.Text == "label \"\uf062\"" || e.Text == "label \"\uf068\"").Select(e => e.Text[7]).ToArray();
                Assert.Equal(new[] { '\uf068', '\uf062', '\uf068' }, arrows);
            }

            // A member with no results sees the uppercase empty-state label.
            using (var app = AppSession.SignedIn("erin", "My Results"))
                Assert.Contains("label \"NO RECENT MATCHES\"", app.Screen);
        }
    }
}
