/*
 * Covers My Ladders and the pages it leads to: ladder details with the admin mail link, rules,
 * temporary leave and drop, the rankings with one action button per row, and the Propose Match
 * form. Every test acts through AppSession as a seed member, then reads ranks, leave flags and
 * challenges from the server's ClubData. The server-stop cases check that a failure ends in the
 * generic error alert and never in a CRASH screen.
 */
using System.Linq;
using LadderServer;
using Xunit;

namespace DaltaFen.Tests
{
    public class LadderTests
    {
        static AppSession OnMyLadders(string member) => AppSession.SignedIn(member, "My Ladders");

        /// <summary>
        /// A ladder row opens its details page, and the button there leads to the rankings.
        /// </summary>
        static void OpenRankings(AppSession app, string ladder)
        {
            app.Tap("label \"" + ladder + "\"");
            app.Tap("[VIEW RANKINGS / CHALLENGE]");
        }

        /// <summary>The button on the rankings row of the named player.</summary>
        static string RowButton(AppSession app, string player) =>
            app.Row(". " + player).FirstOrDefault(e => e.Text.StartsWith("button"))?.Text;

        [Fact]
        public void My_ladders_lists_ranks_partner_and_wildcard_and_a_row_opens_its_details()
        {
            using (var app = OnMyLadders("ann"))
            {
                // The list shows Ann's singles rank, her doubles partner and her wildcard count,
                // and exactly one of her ladders offers PROPOSE MATCH.
                Assert.Contains("label \"Rank 2 of 6\"", app.Screen);
                Assert.Contains("label \"Bob Stone\"", app.Screen);
                Assert.Contains("label \"You have 1 wildcard challenge(s) left.\"", app.Screen);
                Assert.Equal(1, app.Host.Elements.Count(e => e.Text == "button [PROPOSE MATCH]"));

                app.Tap("label \"Doubles Ladder\"");

                Assert.Contains("== Doubles Ladder Details ==", app.Screen);
                Assert.Contains("label \"club.office@club.test\" (tap)", app.Screen);
            }

            using (var app = OnMyLadders("ann"))
            {
                // With the server stopped, opening the details page must fail into the error alert
                // without leaving CRASH text on the screen.
                app.StopServer();
                app.Tap("label \"Doubles Ladder\"");
                Assert.Equal("Unexpected Error, please try again", app.Host.PendingAlert.Message);
                Assert.DoesNotContain("CRASH", app.Screen);
            }
        }

        [Fact]
        public void Ladder_details_mails_the_admin_shows_the_rules_and_starts_a_temporary_leave()
        {
            using (var app = OnMyLadders("ann"))
            {
                app.Tap("label \"Singles Ladder\"");
                // The admin address is tapped by its text and reaches the host as a single mailto:
                // URI.
                app.Tap("singles.admin@club.test");
                Assert.Equal("mailto:singles.admin@club.test", app.Host.OpenedUris.Single());

                app.Tap("[VIEW RULES]");
                Assert.Contains("A challenged player answers within 3 days.", app.Screen);
                app.Do("back");

                // Temporary leave keeps the rank. After Success and Ok, My Ladders shows rank 2 of
                // 6 marked as on leave, and team 2 is flagged OnLeave on the server.
                app.Tap("[TEMPORARY LEAVE LADDER]");
                app.Answer("yes");
                Assert.Equal("Success", app.Host.PendingAlert.Title);
                app.Answer("Ok");

                Assert.Contains("== My Ladders ==", app.Screen);
                Assert.Contains("label \"Rank 2 of 6 (on leave)\"", app.Screen);
                Assert.True(app.Data.Team(2).OnLeave);
            }
        }

        [Fact]
        public void Drop_from_ladder_removes_the_team_and_closes_the_ranks()
        {
            using (var app = OnMyLadders("ann"))
            {
                app.Tap("label \"Singles Ladder\"");
                app.Tap("[DROP FROM LADDER]");
                Assert.Equal("Are you sure you wish be dropped from Singles Ladder?", app.Host.PendingAlert.Message);
                app.Answer("yes");
                Assert.Equal("You successfully dropped from Singles Ladder", app.Host.PendingAlert.Message);
                app.Answer("Ok");

                Assert.Contains("== My Ladders ==", app.Screen);
                Assert.DoesNotContain("Singles Ladder", app.Screen);
                // Ladder 1's remaining teams, listed by their first member id, are renumbered 1 to
                // 5, leaving no gap at Ann's old rank 2. Her challenge 101 is withdrawn along with
                // her.
                Assert.Equal(new[] { 2, 3, 5, 6, 7 }, app.Data.Rankings(1).Select(t => t.MemberIds[0]));
                Assert.Equal(new[] { 1, 2, 3, 4, 5 }, app.Data.Rankings(1).Select(t => t.Rank));
                Assert.Equal(ChallengeStatus.Withdrawn, app.Data.Challenges.Single(c => c.Id == 101).Status);
            }
        }

        [Fact]
        public void Rankings_show_one_button_a_row_and_challenge_withdraw_accept_and_ineligible_work()
        {
            using (var app = OnMyLadders("carl"))
            {
                OpenRankings(app, "Singles Ladder");
                // For Carl, Bob Stone's row offers CHALLENGE, Ann Lee's offers WITHDRAW because of
                // challenge 101, and his own row has no button.
                Assert.Equal("button [CHALLENGE]", RowButton(app, "Bob Stone"));
                Assert.Equal("button [WITHDRAW]", RowButton(app, "Ann Lee"));
                Assert.Null(RowButton(app, "Carl Diaz"));

                // The challenge runs from team 3 to team 1, so Carl's team is 3 and Bob Stone's is
                // 1. Bob's row then turns to WITHDRAW.
                app.Do("tap " + app.Host.Elements.First(e => e.Text == "button [CHALLENGE]").Number);
                app.Answer("yes");
                Assert.Equal("Challenged Issued!", app.Host.PendingAlert.Message);
                app.Answer("Ok");
                Assert.Equal("button [WITHDRAW]", RowButton(app, "Bob Stone"));
                Assert.Contains(app.Data.Challenges, c => c.ChallengerTeamId == 3 && c.OpponentTeamId == 1 && c.Status == ChallengeStatus.Pending);

                // First picks Bob Stone's WITHDRAW, because his rank-1 row comes before Ann Lee's,
                // which also shows WITHDRAW. The challenge is then Withdrawn and Bob's button
                // reverts to CHALLENGE.
                app.Do("tap " + app.Host.Elements.First(e => e.Text == "button [WITHDRAW]").Number);
                app.Answer("yes");
                Assert.Equal("Withdraw Challenge Submitted", app.Host.PendingAlert.Message);
                app.Answer("Ok");
                Assert.Equal(ChallengeStatus.Withdrawn, app.Data.Challenges.Single(c => c.ChallengerTeamId == 3 && c.OpponentTeamId == 1).Status);
                Assert.Equal("button [CHALLENGE]", RowButton(app, "Bob Stone"));
            }

            using (var app = OnMyLadders("ann"))
            {
                OpenRankings(app, "Singles Ladder");
                // Ann's accepted challenge with Bob Stone shows SCORE, while the ACCEPT button
                // answers challenge 101.
                Assert.Equal("button [SCORE]", RowButton(app, "Bob Stone"));
                app.Tap("[ACCEPT]");
                app.Answer("yes");
                Assert.Equal("Challenge Accepted", app.Host.PendingAlert.Message);
                app.Answer("Ok");
                Assert.Equal(ChallengeStatus.Accepted, app.Data.Challenges.Single(c => c.Id == 101).Status);
            }

            using (var app = OnMyLadders("fred"))
            {
                OpenRankings(app, "Singles Ladder");
                // For Fred, Bob Stone's row reads INELIGIBLE, and tapping it opens a page listing
                // the reasons, here the three-places rule.
                Assert.Equal("button [INELIGIBLE]", RowButton(app, "Bob Stone"));
                app.Tap("[INELIGIBLE]");
                Assert.Contains("== Ineligibility Reasons ==", app.Screen);
                Assert.Contains("You may challenge up to 3 places above your rank.", app.Screen);
                app.Do("back");

                // SCORE on the rankings starts the report wizard at its Winner step.
                app.Tap("[SCORE]");
                Assert.Contains("== Winner ==", app.Screen);
            }
        }

        [Fact]
        public void Propose_match_checks_date_and_time_keeps_the_form_across_pickers_and_stores_the_proposal()
        {
            using (var app = OnMyLadders("ann"))
            {
                app.Tap("[PROPOSE MATCH]");
                // The Other Location entry is taken as the element numbered right after its label.
                app.Do("type " + (app.Number("label \"Other Location\"") + 1) + " Riverside Club");
                app.Do("toggle " + app.Number("switch"));
                // The missing date and time are reported one at a time, date first.
                app.Tap("[PROPOSE MATCH]");
                Assert.Equal("Date is required", app.Host.PendingAlert.Message);
                app.Answer("Re-try");

                app.Do("date " + app.Number("date ") + " 2027-01-09");
                app.Tap("[PROPOSE MATCH]");
                Assert.Equal("Time is required", app.Host.PendingAlert.Message);
                app.Answer("Re-try");
                // Setting 00:00 must show a time rather than "(empty)", so midnight counts as a
                // set value; 18:30 then replaces it.
                app.Do("time " + app.Number("time ") + " 00:00");
                Assert.DoesNotContain("(empty)", app.Screen);
                app.Do("time " + app.Number("time ") + " 18:30");

                // Choosing an opponent opens a picker page. On return, the typed location, the
                // switch state and the chosen opponent must all still be in the form.
                app.Tap("tap area \"OPP #1\"");
                app.Tap("label \"Hank Jones\"");
                Assert.Contains("Riverside Club", app.Screen);
                Assert.Contains("switch on", app.Screen);
                Assert.Contains("Hank Jones", app.Screen);

                app.Tap("[PROPOSE MATCH]");
                app.Answer("yes");
                Assert.Equal("Propose Match Successfully Processed", app.Host.PendingAlert.Message);
                app.Answer("Ok");

                Assert.Contains("== My Ladders ==", app.Screen);
                // The proposal is the last challenge: it has status Proposal on ladder 3, one
                // DateTime joined from the date and time pickers, opponent id 8 for Hank Jones,
                // and ShowEmail set.
                var proposal = app.Data.Challenges.Last();
                Assert.Equal(ChallengeStatus.Proposal, proposal.Status);
                Assert.Equal(3, proposal.LadderId);
                Assert.Equal(new System.DateTime(2027, 1, 9, 18, 30, 0), proposal.MatchDate);
                Assert.Equal("Riverside Club", proposal.LocationName);
                Assert.Equal(8, proposal.OpponentId);
                Assert.True(proposal.ShowEmail);
            }

            using (var app = OnMyLadders("ann"))
            {
                app.Tap("[PROPOSE MATCH]");
                app.Do("date " + app.Number("date ") + " 2027-01-09");
                app.Do("time " + app.Number("time ") + " 18:30");
                // The server stops after the form is filled. Sending fails into the error alert
                // with the Please wait text gone, and Re-try keeps the form, so a second PROPOSE
                // MATCH still raises an alert.
                app.StopServer();
                app.Tap("[PROPOSE MATCH]");
                app.Answer("yes");
                Assert.Equal("Unexpected Error, please try again", app.Host.PendingAlert.Message);
                Assert.DoesNotContain("Please wait", app.Screen);
                app.Answer("Re-try");
                app.Tap("[PROPOSE MATCH]");
                Assert.NotNull(app.Host.PendingAlert);
                app.Answer("no");

                // Reopening the form after back also needs the server, and it must fail into the
                // error alert without a CRASH.
                app.Do("back");
                app.Tap("[PROPOSE MATCH]");
                Assert.Equal("Unexpected Error, please try again", app.Host.PendingAlert.Message);
                Assert.DoesNotContain("CRASH", app.Screen);
            }
        }
    }
}
