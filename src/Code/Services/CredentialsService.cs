/*
 * Stores one user name and password pair as JSON in credentials.json, in a folder named
 * App.AppName inside local application data, and registers the class with the Xamarin.Forms
 * DependencyService. Nothing is cached: UserName, Password and DoCredentialsExist each read and
 * parse the file again.
 */
using System;
using System.IO;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.AuthModels;
using Newtonsoft.Json;
using Xamarin.Forms;

[assembly: Dependency(typeof(CredentialsService))]

namespace DaltaFen.Code.Services
{
    /// <summary>
    /// Keeps the signed-in member's user name and password in a small file under the local
    /// application data folder.
    /// </summary>
    public class CredentialsService : ICredentialsService
    {
        class StoredCredentials
        {
            public string UserName { get; set; }
            public string Password { get; set; }
        }

        /// <summary>
        /// The Create option makes the special folder if it is missing; the App.AppName subfolder
        /// is made only by Write.
        /// </summary>
        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            App.AppName, "credentials.json");

        public string UserName => Read()?.UserName;

        public string Password => Read()?.Password;

        public bool DoCredentialsExist()
        {
            var stored = Read();
            // Both parts must be non-empty. A file with either part missing counts as no
            // credentials.
            return !string.IsNullOrEmpty(stored?.UserName) && !string.IsNullOrEmpty(stored.Password);
        }

        public void SaveCredentials(UserAccount account)
        {
            Write(new StoredCredentials { UserName = account.UserName, Password = account.Password });
        }

        public void UpdatePassword(string password)
        {
            // With no saved file there is nothing to update, so the call returns instead of
            // writing a file that holds only a password.
            var stored = Read();
            if (stored == null)
                return;
            stored.Password = password;
            Write(stored);
        }

        public void DeleteCredentials()
        {
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }

        static StoredCredentials Read()
        {
            // A missing file gives null, and every member above treats null as no credentials.
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<StoredCredentials>(File.ReadAllText(FilePath)) : null;
        }

        static void Write(StoredCredentials credentials)
        {
            // Makes the App.AppName folder first, because WriteAllText does not create
            // directories.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(credentials));
        }
    }
}
