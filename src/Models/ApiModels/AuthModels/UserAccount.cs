/*
 * Carries a success flag, a message and an active state, with the user name and password that
 * SaveCredentials stores.
 */
namespace DaltaFen.Models.ApiModels.AuthModels
{
    public class UserAccount
    {
        public bool IsSuccessStatusCode { get; set; }
        public string Message { get; set; }
        public bool IsActive { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
