/*
 * Covers sign-in, stored credentials, password reset, log-out and the member dashboard, mostly
 * through AppSession screens. AppSession() starts on the login page, while AppSession(user,
 * password) starts with those credentials stored, so the app signs in on launch or, when the
 * server refuses them, deletes them. TileCount reads a dashboard tile's count from the element
 * right after the tile's label. The last test calls BuildDashboardLinks on the view model directly
 * under a ConsoleHost that it shuts down in finally.
 */
using System;
using System.Linq;
using ConsolePlatform;
using DaltaFen.Models.ApiModels.DashboardModels;
using DaltaFen.Views.Navigation.ViewModels;
using LadderServer;
using Xunit;

namespace DaltaFen.Tests
{
    public class SignInAndDashboardTests
    {
        /// <summary>The count shown on the dashboard tile with this name, or null when it shows none.</summary>
        static string TileCount(AppSession app, string name)
        {
            var elements = app.Host.Elements.ToList();
            var tile = elements.FindIndex(e => e.Text == "label \"" + name + "\"");
            Assert.True(tile >= 0, name + " tile missing on\n" + app.Screen);
            // A tile that is the last element has nothing after it, so an empty string stands in
            // and the result is null.
            var next = tile + 1 < elements.Count ? elements[tile + 1].Text : "";
            // The next element counts only if it is a label whose text after the 'label "' prefix
            // is all digits: 'label "3"' gives "3", while another tile's name label gives null.
            return next.StartsWith("label \"") && next.Trim('"').Substring(7).All(char.IsDigit) ? next.Substring(7).Trim('"') : null;
        }

        [Fact]
        public void Sign_in_saves_the_credentials_and_shows_the_dashboard()
        {
            using (var app = new AppSession())
            {
                app.SignIn("ann", "ann-pass");

                Assert.Contains("== Dashboard ==", app.Screen);
                Assert.Equal("ann", app.Credentials.UserName);
                Assert.Equal("ann-pass", app.Credentials.Password);
            }
        }

        [Fact]
        public void Sign_in_refuses_a_wrong_password_and_an_expired_member_with_the_app_s_messages()
        {
            using (var app = new AppSession())
            {
                app.SignIn("ann", "wrong");
                Assert.Equal("Login failed", app.Host.PendingAlert.Title);
                Assert.Equal("The user name or password is incorrect.", app.Host.PendingAlert.Message);
                // Re-try dismisses the alert and leaves the login page up for the next attempt.
                app.Answer("Re-try");

                app.SignIn("dana", "dana-pass");
                // An expired account is refused with its own message, and no credentials are left
                // stored afterwards.
                Assert.StartsWith("Sorry - This account has expired", app.Host.PendingAlert.Message);
                app.Answer("OK");

                Assert.Contains("== Login ==", app.Screen);
                Assert.False(app.Credentials.DoCredentialsExist());
            }
        }

        [Fact]
        public void Start_with_stored_credentials_opens_the_dashboard()
        {
            using (var app = new AppSession("erin", "erin-pass"))
            {
                Assert.Contains("== Dashboard ==", app.Screen);
                Assert.Contains("label \"Singles Ladder\"", app.Screen);
            }
        }

        [Fact]
        public void Forgot_password_requires_a_user_name_and_answers_from_the_server()
        {
            using (var app = new AppSession())
            {
                // An empty name is refused first; an unknown name then returns an Error alert and
                // a known one a Success alert mentioning the address on file, after which the
                // login page shows.
                app.Tap("[Forgot your password?]");
                app.Tap("[RESET MY PASSWORD]");
                Assert.Equal("Username is required", app.Host.PendingAlert.Message);
                app.Answer("OK");

                app.Type("entry", "nobody");
                app.Tap("[RESET MY PASSWORD]");
                Assert.Equal("Error", app.Host.PendingAlert.Title);
                app.Answer("OK");

                app.Type("entry", "bob");
                app.Tap("[RESET MY PASSWORD]");
                Assert.Equal("Success", app.Host.PendingAlert.Title);
                Assert.Contains("bob.stone@club.test", app.Host.PendingAlert.Message);
                app.Answer("OK");

                Assert.Contains("== Login ==", app.Screen);
            }
        }

        [Fact]
        public void Dashboard_tiles_show_the_member_s_counts_refresh_reloads_and_a_tile_opens_its_page()
        {
            using (var app = new AppSession("ann", "ann-pass"))
            {
                // Counts come from the seeded data for this member; All Matches shows no count, so
                // TileCount returns null for it.
                Assert.Equal("3", TileCount(app, "My Ladders"));
                Assert.Equal("4", TileCount(app, "Join Ladder"));
                Assert.Equal("3", TileCount(app, "My Challenges"));
                Assert.Equal("3", TileCount(app, "My Results"));
                Assert.Equal("2", TileCount(app, "Open Proposals"));
                Assert.Null(TileCount(app, "All Matches"));
                Assert.Equal("2", TileCount(app, "Payments"));

                // A payment is added straight to the server data; tapping the toolbar reloads the
                // dashboard and the Payments count goes from 2 to 3.
                app.Data.Payments.Add(new Payment { Id = 900, MemberId = 1, LadderId = 4, Amount = 25, TransactionType = 1, Date = DateTime.Today });
                app.Tap("toolbar");
                Assert.Equal("3", TileCount(app, "Payments"));

                app.Tap("label \"My Profile\"");
                Assert.Contains("== My Profile ==", app.Screen);
            }
        }

        [Fact]
        public void Side_menu_dashboard_link_shows_the_dashboard_with_its_data()
        {
            using (var app = new AppSession("erin", "erin-pass"))
            {
                // Opening the menu reveals LOGOUT and a Dashboard link; the link must reload the
                // dashboard with this member's data, here one challenge.
                app.Do("menu");
                Assert.Contains("[LOGOUT]", app.Screen);

                app.Tap("label \"Dashboard\"");

                Assert.Contains("== Dashboard ==", app.Screen);
                Assert.Equal("1", TileCount(app, "My Challenges"));
            }
        }

        [Fact]
        public void Log_out_deletes_the_credentials_and_forgot_password_works_from_that_sign_in_page()
        {
            using (var app = new AppSession("erin", "erin-pass"))
            {
                app.Do("menu");
                app.Tap("[LOGOUT]");
                // Log-out asks for confirmation; after yes the stored credentials are gone and the
                // login page still offers the reset link.
                app.Answer("yes");

                Assert.Contains("== Login ==", app.Screen);
                Assert.False(app.Credentials.DoCredentialsExist());

                app.Tap("[Forgot your password?]");
                Assert.Contains("== Forgot Password ==", app.Screen);
            }
        }

        [Fact]
        public void Stored_credentials_the_server_refuses_are_deleted_and_the_sign_in_page_shown()
        {
            // Stored credentials with a password the server rejects lead to the login page, with
            // the credentials deleted.
            using (var app = new AppSession("ann", "old-pass"))
            {
                Assert.Contains("== Login ==", app.Screen);
                Assert.False(app.Credentials.DoCredentialsExist());
            }
        }

        [Fact]
        public void BuildDashboardLinks_picks_tiles_in_order_and_shows_counts_by_the_rule()
        {
            // The view model is tested without an AppSession; the host started here is shut down
            // in finally even if an assertion throws.
            var host = ConsoleHost.Initialize();
            try
            {
                // Builds a fresh view model around the given data, runs BuildDashboardLinks and
                // returns the link ids in order, handing the view model out for further checks.
                int[] Ids(ApiDashboardData data, out MemberDashboardPageViewModel vm)
                {
                    vm = new MemberDashboardPageViewModel { DashboardData = data };
                    vm.BuildDashboardLinks();
                    return vm.DashboardLinks.Select(l => l.Id).ToArray();
                }

                // With exactly one current ladder the first tile is that ladder itself: named
                // after it, opening LadderDetails, with no count; tile 2 is absent because there
                // are no joinable ladders.
                var one = Ids(new ApiDashboardData { MyCurrentLaddersCount = 1, LadderName = "Singles Ladder", LadderId = 1 }, out var vm);
                Assert.Equal(new[] { 1, 3, 4, 6, 7 }, one);
                Assert.Equal("Singles Ladder", vm.DashboardLinks[0].Name);
                Assert.Equal(MemberNavPageTypeEnum.LadderDetails, vm.DashboardLinks[0].PageType);
                Assert.False(vm.DashboardLinks[0].DisplayCount);

                // With three ladders the first tile opens MyCurrentLadder instead and shows 3;
                // joinable ladders add tile 2, and tile 3 carries the pending challenge count 4.
                var several = Ids(new ApiDashboardData { MyCurrentLaddersCount = 3, JoinableLaddersCount = 2, PendingChallengeCount = 4 }, out vm);
                Assert.Equal(new[] { 1, 2, 3, 4, 6, 7 }, several);
                Assert.Equal(MemberNavPageTypeEnum.MyCurrentLadder, vm.DashboardLinks[0].PageType);
                Assert.Equal(3, vm.DashboardLinks[0].Count);
                Assert.True(vm.DashboardLinks[0].DisplayCount);
                Assert.Equal(4, vm.DashboardLinks[2].Count);

                // With no current ladders tile 1 is dropped; proposals add tile 5 with count 2,
                // transactions add tile 8 with count 1, and tile 6 shows no count.
                var proposalsAndPayments = Ids(new ApiDashboardData { PendingProposals = 2, TransactionCount = 1 }, out vm);
                Assert.Equal(new[] { 3, 4, 5, 6, 7, 8 }, proposalsAndPayments);
                Assert.Equal(2, vm.DashboardLinks[2].Count);
                Assert.Equal(1, vm.DashboardLinks[5].Count);
                Assert.False(vm.DashboardLinks.Single(l => l.Id == 6).DisplayCount);
            }
            finally
            {
                host.Shutdown();
            }
        }
    }
}
