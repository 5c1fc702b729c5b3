/*
 * Checks the first screen: a fresh AppSession opens the login page with user name and password
 * entries, and tapping LOGIN with both empty raises the required-fields alert.
 */
using Xunit;

namespace DaltaFen.Tests
{
    public class StartTests
    {
        [Fact]
        public void Starts_on_the_sign_in_page_and_refuses_an_empty_user_name()
        {
            using (var app = new AppSession())
            {
                Assert.Contains("== Login ==", app.Screen);
                Assert.Contains("entry \"Username\"", app.Screen);
                Assert.Contains("entry \"Password\"", app.Screen);

                app.Tap("[LOGIN]");

                Assert.Equal("Username and Password are required", app.Host.PendingAlert?.Message);
            }
        }
    }
}
