/*
 * Contract for reading, saving, re-passwording and deleting one stored login. CredentialsService
 * implements it and is found through DependencyService.
 */
using DaltaFen.Models.ApiModels.AuthModels;

namespace DaltaFen.Code.Services
{
    public interface ICredentialsService
    {
        string UserName { get; }
        string Password { get; }
        bool DoCredentialsExist();
        void SaveCredentials(UserAccount account);
        void DeleteCredentials();
        void UpdatePassword(string password);
    }
}
