/*
 * Exercises the profile editor and the payments list through AppSession, checking both the screen
 * text and the member record stored on the server. Save taps the page's SAVE button, reads the
 * alert, dismisses it and returns 'Title: Message', so each test can assert on the outcome in one
 * line. Most tests start from OnProfile, which signs in and opens My Profile, and read member 1
 * back from the server data after saving.
 */
using System.Linq;
using System.Net.Http;
using Xunit;

namespace DaltaFen.Tests
{
    public class ProfileAndPaymentTests
    {
        static AppSession OnProfile() => AppSession.SignedIn("ann", "My Profile");

        static string Save(AppSession app)
        {
            app.Tap("button [SAVE]");
            // The alert is read before Answer, which closes it.
            var alert = app.Host.PendingAlert;
            app.Answer("Ok");
            return alert.Title + ": " + alert.Message;
        }

        [Fact]
        public void Profile_loads_the_member_s_data_with_save_on_the_toolbar_and_the_page()
        {
            using (var app = OnProfile())
            {
                // Entries render an empty placeholder followed by their value, so these checks
                // find the loaded user name, email and phone.
                Assert.Contains("entry \"\": ann", app.Screen);
                Assert.Contains("entry \"\": ann.lee@club.test", app.Screen);
                Assert.Contains("entry \"\": 555-0101", app.Screen);
                Assert.Contains("label \"3.5\"", app.Screen);
                Assert.Contains("label \"America/New York (UTC-05:00)\"", app.Screen);
                Assert.Contains("button [SAVE]", app.Screen);
                // SAVE is expected both as a button on the page and on the toolbar.
                Assert.Contains("toolbar [SAVE]", app.Screen);
            }
        }

        [Fact]
        public void Edited_fields_are_saved_and_come_back_on_the_next_load()
        {
            using (var app = OnProfile())
            {
                app.Fill("Email", "ann@new.test");
                app.Fill("Phone", "555-0199");
                // Number gives the on-screen number of the switch that is on; toggling it turns
                // email receipt off, which the server record confirms below.
                app.Do("toggle " + app.Number("switch on"));
                Assert.Equal("Changes Saved: Changes was successfully saved", Save(app));

                // Going back and reopening the profile loads it again, so the new values are
                // checked after a fresh load.
                app.Do("back");
                app.Tap("label \"My Profile\"");
                Assert.Contains("entry \"\": ann@new.test", app.Screen);
                Assert.Contains("entry \"\": 555-0199", app.Screen);
                Assert.False(app.Data.Member(1).ReceiveEmails);
            }
        }

        [Fact]
        public void A_picked_usta_rating_is_shown_and_saved()
        {
            using (var app = OnProfile())
            {
                // Tapping the rating area opens a picker page; picking a value returns to the
                // profile showing it, and Save then writes it to the server.
                app.Tap("tap area \"3.5\"");
                Assert.Contains("== USTA Rating ==", app.Screen);
                app.Tap("label \"4.5\"");
                Assert.Contains("label \"4.5\"", app.Screen);
                Save(app);
                Assert.Equal("4.5", app.Data.Member(1).SkillLevel);
            }
        }

        [Fact]
        public void A_picked_time_zone_is_shown_and_saved()
        {
            using (var app = OnProfile())
            {
                // The tapped text leaves off the closing quote and the offset, so it matches on
                // partial text; the saved value is the zone id alone, without the offset shown in
                // the label.
                app.Tap("tap area \"America/New York");
                app.Tap("label \"Europe/London");
                Assert.Contains("label \"Europe/London (UTC+00:00)\"", app.Screen);
                Save(app);
                Assert.Equal("Europe/London", app.Data.Member(1).TimeZoneId);
            }
        }

        [Fact]
        public void A_new_password_is_saved_and_kept_for_sign_in_and_the_form_s_own_checks_refuse_bad_input()
        {
            using (var app = OnProfile())
            {
                app.Fill("Password", "new-secret");
                app.Fill("Confirm Password", "other");
                // Each bad input is tried alone, with the previously broken field restored first,
                // so the alert names just that check.
                Assert.Equal("Validation Error: Password and Password Confirm does not match", Save(app));
                app.Fill("Confirm Password", "new-secret");
                app.Fill("Email", "");
                Assert.Equal("Validation Error: Email is required field", Save(app));
                app.Fill("Email", "ann.lee@club.test");
                app.Fill("Username", "");
                Assert.Equal("Validation Error: Username is required field", Save(app));
                app.Fill("Username", "ann");

                Assert.Equal("Changes Saved: Changes was successfully saved", Save(app));
                Assert.Equal("new-secret", app.Data.Member(1).Password);
                // The new password goes to both the server record and the stored credentials, and
                // the toolbar refresh below still loads the dashboard with them.
                Assert.Equal("new-secret", app.Credentials.Password);

                app.Do("back");
                app.Tap("toolbar");
                Assert.Contains("== Dashboard ==", app.Screen);
                Assert.Contains("label \"My Ladders\"", app.Screen);
            }
        }

        [Fact]
        public void A_new_user_name_is_saved_and_the_member_signs_in_again_with_it()
        {
            using (var app = OnProfile())
            {
                // Changing the user name signs the member out: the stored credentials are deleted
                // and the login page shown, and the old password then works with the new name.
                app.Fill("Username", "annie");
                Save(app);

                Assert.Contains("== Login ==", app.Screen);
                Assert.False(app.Credentials.DoCredentialsExist());
                app.SignIn("annie", "ann-pass");
                Assert.Contains("== Dashboard ==", app.Screen);
            }
        }

        [Fact]
        public void Payments_list_the_member_s_transactions_and_view_receipt_opens_the_receipt()
        {
            using (var app = AppSession.SignedIn("ann", "Payments"))
            {
                Assert.Contains("label \"Winter League\"", app.Screen);
                Assert.Contains("label \"$25.00\"", app.Screen);
                Assert.Contains("label \"-$25.00\"", app.Screen);
                Assert.Contains("label \"Dec 2, 2025\"", app.Screen);
                Assert.Contains("label \"Refund\"", app.Screen);

                // Taps the last VIEW RECEIPT button by its number; the receipt opens as a URI
                // handed to the host, which the test then fetches over HTTP to check the served
                // page.
                app.Do("tap " + app.Host.Elements.Last(e => e.Text == "button [VIEW RECEIPT]").Number);

                var address = app.Host.OpenedUris.Single();
                Assert.EndsWith("/receipts/ch_seed_ann_winter", address);
                using (var http = new HttpClient())
                    Assert.Contains("Winter League", http.GetStringAsync(address).Result);
            }
        }
    }
}
