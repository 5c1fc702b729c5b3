using System;
using DaltaFen.Model;
using Xamarin.Forms;

namespace DaltaFen.Views.MyChallenges.ChallengePlayersInformation
{
    public partial class ChallengePlayersInformationPage : ChallengePlayersInformationPageXaml
    {
        public ChallengePlayersInformationPage()
        {
            InitializeComponent();
        }

        private void PartnerEmail_OnClick(object sender, EventArgs e)
        {
            // Any failure, such as a null SelectedChallenge or a string the Uri constructor
            // rejects, is caught and ignored, so the tap does nothing.
            try
            {
                string emailAdd = ViewModel.SelectedChallenge.PartnerEmail;
                // Spaces are removed so the address reaches the mail client as one piece. The
                // guard only skips Replace on null; an empty or null address still opens a bare
                // "mailto:".
                if (!string.IsNullOrEmpty(emailAdd)) { emailAdd = emailAdd.Replace(" ", ""); }
                Device.OpenUri(new Uri("mailto:" + emailAdd));
            }
            catch (Exception) { }
        }

        private void PartnerPhone_OnClick(object sender, EventArgs e)
        {
            try
            {
                string phone = ViewModel.SelectedChallenge.PartnerPhone;
                // Unlike the e-mail handlers, the number is used exactly as stored.
                Device.OpenUri(new Uri("sms:" + phone));
            }
            catch (Exception) { }
        }

        private void OpponentEmail_OnClick(object sender, EventArgs e)
        {
            try
            {
                string emailAdd = ViewModel.SelectedChallenge.TeamOpponentEmailDisplay;
                // Same space removal as the partner address.
                if (!string.IsNullOrEmpty(emailAdd)) { emailAdd = emailAdd.Replace(" ", ""); }
                Device.OpenUri(new Uri("mailto:" + emailAdd));
            }
            catch (Exception) { }
        }

        private void OpponentPhone_OnClick(object sender, EventArgs e)
        {
            try
            {
                string phone = ViewModel.SelectedChallenge.TeamOpponentPhoneDisplay;
                Device.OpenUri(new Uri("sms:" + phone));
            }
            catch (Exception) { }
        }
        private void Opponent2Email_OnClick(object sender, EventArgs e)
        {
            try
            {
                string emailAdd = ViewModel.SelectedChallenge.Team2OpponentEmailDisplay;
                // Same space removal as the partner address.
                if (!string.IsNullOrEmpty(emailAdd)) { emailAdd = emailAdd.Replace(" ", ""); }
                Device.OpenUri(new Uri("mailto:" + emailAdd));
            }
            catch (Exception) { }
        }

        private void Opponent2Phone_OnClick(object sender, EventArgs e)
        {
            try
            {
                string phone = ViewModel.SelectedChallenge.Team2OpponentPhoneDisplay;
                Device.OpenUri(new Uri("sms:" + phone));
            }
            catch (Exception) { }
        }

    }
}
