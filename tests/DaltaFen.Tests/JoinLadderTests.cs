/*
 * Walks the Join Ladder flow as seed members: the list of ladders with their fees and rules, free
 * singles and doubles joins, the payment page's field checks, and paid joins.
 * HelperService.ApproveCards and JoinEndpoints.ApproveCharges are static switches for card
 * approval. Tests that set them put both back to false in finally blocks, and the assembly-wide
 * serial run keeps one test's setting from reaching another while it is on.
 */
using System;
using System.Linq;
using ConsolePlatform;
using LadderServer;
using Xunit;

namespace DaltaFen.Tests
{
    public class JoinLadderTests
    {
        static AppSession OnJoinLadder(string member) => AppSession.SignedIn(member, "Join Ladder");

        /// <summary>
        /// The ladder name is wrapped as a quoted label, so Row finds the row holding that exact
        /// label, not any element whose text merely contains the name.
        /// </summary>
        static void TapOnLadder(AppSession app, string ladder, string button) => app.TapInRow("label \"" + ladder + "\"", button);

        /// <summary>
        /// Reads the alert before Retry dismisses it, so the payment page stays open for the next
        /// fix. The ?. operator yields null if JOIN raised no alert.
        /// </summary>
        static string JoinAndGetMessage(AppSession app)
        {
            app.Tap("button [JOIN]");
            var message = app.Host.PendingAlert?.Message;
            app.Answer("Retry");
            return message;
        }

        [Fact]
        public void Ladders_to_join_show_their_fees_and_an_empty_list_says_so()
        {
            using (var app = OnJoinLadder("erin"))
            {
                // Erin can join six ladders, and each has its own JOIN LADDER button.
                Assert.Equal(6, app.Host.Elements.Count(e => e.Text == "button [JOIN LADDER]"));
                Assert.Contains("label \"Fee: $25.00\"", app.Screen);
                Assert.Contains("label \"Fee: $40.00\"", app.Screen);
            }

            using (var app = new AppSession("erin", "erin-pass"))
            {
                // The ladders are trimmed before the tile is tapped, so the list loads from the
                // reduced server data and must show the empty-list label.
                app.Data.Ladders.RemoveAll(l => l.Id != 1);
                app.Tap("label \"Join Ladder\"");
                Assert.Contains("label \"YOU DON'T HAVE LADDERS TO JOIN\"", app.Screen);
            }
        }

        [Fact]
        public void View_rules_lists_the_ladder_s_rules()
        {
            using (var app = OnJoinLadder("erin"))
            {
                TapOnLadder(app, "Winter League", "VIEW RULES");
                Assert.Contains("Indoor season from December to March.", app.Screen);
                Assert.Contains("The joining fee covers court time.", app.Screen);
            }
        }

        [Fact]
        public void Joining_a_free_singles_ladder_opens_its_details_and_counts_on_the_dashboard()
        {
            using (var app = OnJoinLadder("erin"))
            {
                // Club Ladder is free, so confirming leads straight to its details page. The new
                // team for member 5 on ladder 7 has rank 3, and the dashboard then shows the My
                // Ladders tile with a 5.
                TapOnLadder(app, "Club Ladder", "JOIN LADDER");
                Assert.Equal("Are you sure to join Club Ladder ladder?", app.Host.PendingAlert.Message);
                app.Answer("yes");

                Assert.Contains("== Club Ladder Details ==", app.Screen);
                Assert.Equal(3, app.Data.TeamOn(app.Data.Member(5), 7).Rank);

                app.Do("back");
                Assert.Contains("== Dashboard ==", app.Screen);
                Assert.Contains("label \"My Ladders\"", app.Screen);
                Assert.Contains("label \"5\"", app.Screen);
            }
        }

        [Fact]
        public void Joining_a_free_doubles_ladder_takes_the_chosen_partner()
        {
            using (var app = OnJoinLadder("erin"))
            {
                // Joining Winter League opens a page that back leaves, before the free doubles
                // ladder is tried.
                TapOnLadder(app, "Winter League", "JOIN LADDER");
                app.Do("back");

                // A doubles ladder asks for a partner first. Picking Iris King raises the confirm,
                // and the team on ladder 5 then holds members 5 and 9 in that order.
                TapOnLadder(app, "Mixed Doubles", "JOIN LADDER");
                Assert.Contains("== Select Partner To Join Mixed Doubles ==", app.Screen);
                app.Tap("label \"Iris King\"");
                Assert.Equal("Join Mixed Doubles ladder with Iris King as your partner?", app.Host.PendingAlert.Message);
                app.Answer("yes");

                Assert.Contains("== Mixed Doubles Details ==", app.Screen);
                Assert.Equal(new[] { 5, 9 }, app.Data.Teams.Single(t => t.LadderId == 5).MemberIds);
            }
        }

        [Fact]
        public void Payment_page_checks_its_fields_in_order_and_the_tokenizer_answers_unpaid()
        {
            using (var app = OnJoinLadder("erin"))
            {
                TapOnLadder(app, "Doubles Cup", "JOIN LADDER");
                // If the partner picker opens, back leaves it, so the payment page is checked with
                // no partner chosen.
                if (app.Screen.Contains("== Select Partner"))
                    app.Do("back");
                Assert.Equal("Partner is required", JoinAndGetMessage(app));
                app.Tap("tap area \"Partner\"");
                app.Tap("label \"Iris King\"");
                Assert.Contains("label \"Iris King\"", app.Screen);

                // Each field is blanked or broken, then fixed, and JOIN reports the next problem.
                // The order of these messages is the order the page checks its fields.
                app.Fill("First Name", "");
                Assert.Equal("First Name is required", JoinAndGetMessage(app));
                app.Fill("First Name", "Erin");
                app.Fill("Last Name", "");
                Assert.Equal("Last Name is required", JoinAndGetMessage(app));
                app.Fill("Last Name", "Gray");
                Assert.Equal("Card Number is required", JoinAndGetMessage(app));
                app.Fill("Card Number", "42424242");
                Assert.Equal("Card Number is incorrect", JoinAndGetMessage(app));
                // A 16-digit number passes the required and length checks and is shown in groups
                // of four.
                app.Fill("Card Number", "4242424242424241");
                Assert.Contains("entry \"\": 4242 4242 4242 4241", app.Screen);
                Assert.Equal("Expiry Date is required", JoinAndGetMessage(app));
                // With the expiry at just "12", the missing CVV is reported first. Only once the
                // CVV is filled does the incomplete expiry fail, so the expiry format is checked
                // after the required fields.
                app.Fill("Expiry Date (MM/YY)", "12");
                Assert.Equal("CVV is required", JoinAndGetMessage(app));
                app.Fill("CVV", "123");
                Assert.Equal("Incorrect Expiration Date", JoinAndGetMessage(app));
                app.Fill("Expiry Date (MM/YY)", "1230");
                Assert.Contains("entry \"\": 12/30", app.Screen);
                Assert.Equal("CVV is required", JoinAndGetMessage(app));
                // With a valid number and the e-mail blanked, the page gives the general error
                // while ApproveCards is off.
                app.Fill("Card Number", "4242424242424242");
                app.Fill("Email", "");
                Assert.Equal("Something wrong, please try again", JoinAndGetMessage(app));

                app.Tap("tap area \"Save Billing Profile?\"");
                Assert.Contains("switch on", app.Screen);

                // With ApproveCards on, the same form gets past that step and the blank e-mail is
                // reported by name. The finally block resets the switch even if the assert fails.
                HelperService.ApproveCards = true;
                try
                {
                    Assert.Equal("Email is required", JoinAndGetMessage(app));
                }
                finally
                {
                    HelperService.ApproveCards = false;
                }
                // No join went through: there is no team for member 5 on ladder 6 and no payment
                // from that member.
                Assert.Null(app.Data.TeamOn(app.Data.Member(5), 6));
                Assert.DoesNotContain(app.Data.Payments, p => p.MemberId == 5);
            }
        }

        [Fact]
        public void A_saved_card_reaches_the_server_which_declines_it()
        {
            using (var app = OnJoinLadder("ann"))
            {
                // Ann has a saved card, so the Winter League page shows it in place of the card
                // fields.
                TapOnLadder(app, "Winter League", "JOIN LADDER");
                Assert.Contains("label \"Visa ending 4242\"", app.Screen);
                Assert.DoesNotContain("label \"Card Number\"", app.Screen);

                // With ApproveCharges off, the server declines the saved card, its message reaches
                // the alert, and no team for member 1 is made on ladder 4.
                Assert.Equal("Your card was declined.", JoinAndGetMessage(app));
                Assert.Null(app.Data.TeamOn(app.Data.Member(1), 4));
            }
        }

        [Fact]
        public void Approved_new_and_saved_cards_join_the_ladder_and_record_a_payment()
        {
            // Both switches are on, so the new card passes the app's check and the charge passes
            // on the server.
            HelperService.ApproveCards = true;
            JoinEndpoints.ApproveCharges = true;
            try
            {
                using (var app = OnJoinLadder("erin"))
                {
                    TapOnLadder(app, "Winter League", "JOIN LADDER");
                    app.Fill("Card Number", "4242424242424242");
                    app.Fill("Expiry Date (MM/YY)", "1230");
                    app.Fill("CVV", "123");
                    app.Tap("button [JOIN]");

                    Assert.Contains("== Winter League Details ==", app.Screen);
                    Assert.Equal(2, app.Data.TeamOn(app.Data.Member(5), 4).Rank);
                    // Erin's single payment is the 25.0 fee, and her team enters ladder 4 at rank
                    // 2.
                    Assert.Equal(25.0, app.Data.Payments.Single(p => p.MemberId == 5).Amount);
                }

                using (var app = OnJoinLadder("ann"))
                {
                    TapOnLadder(app, "Winter League", "JOIN LADDER");
                    // Ann pays with the saved card alone: JOIN is tapped with no fields filled,
                    // and a payment from member 1 is recorded.
                    app.Tap("button [JOIN]");

                    Assert.Contains("== Winter League Details ==", app.Screen);
                    Assert.NotNull(app.Data.TeamOn(app.Data.Member(1), 4));
                    Assert.Equal(3, app.Data.Payments.Count(p => p.MemberId == 1));
                }
            }
            finally
            {
                HelperService.ApproveCards = false;
                JoinEndpoints.ApproveCharges = false;
            }
        }
    }
}
