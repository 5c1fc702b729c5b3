/*
 * Shows contact details for the players in one challenge and lets the user tap a partner's or
 * opponent's email or phone to start a message. The parameterless constructor passes an empty
 * MyChallengesDto to the other constructor. That constructor wraps the challenge in a new
 * ChallengePlayersInformationViewModel and makes it the binding context. Each tap handler reads
 * one field from ViewModel.SelectedChallenge, builds a mailto or sms URI and passes it to
 * Device.OpenUri.
 */
using System;
using DaltaFen.Models.ApiModels.MyChallenges;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyChallenges.ChallengePlayersInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengePlayersInformationPage : ChallengePlayersInformationPageXaml
    {
        /// <summary>
        /// Passing a new MyChallengesDto means SelectedChallenge always holds a challenge object.
        /// </summary>
        public ChallengePlayersInformationPage()
            :this(new MyChallengesDto())
        {
            
        }

        public ChallengePlayersInformationPage(MyChallengesDto challenge)
        {
            InitializeComponent();

            BindingContext = new ChallengePlayersInformationViewModel {SelectedChallenge = challenge};
        }

        private void PartnerEmail_OnClick(object sender, EventArgs e)
        {
            try
            {
                string emailAdd = ViewModel.SelectedChallenge.PartnerEmail;
                if (!string.IsNullOrEmpty(emailAdd)) { emailAdd = emailAdd.Replace(" ", ""); }
                // If a step throws, for example the Uri constructor, the catch below ignores it
                // and the tap does nothing.
                Device.OpenUri(new Uri("mailto:" + emailAdd));
            }
            catch (Exception) { }
        }

        private void PartnerPhone_OnClick(object sender, EventArgs e)
        {
            try
            {
                string phone = ViewModel.SelectedChallenge.PartnerPhone;
                // The phone number is used as stored, with no spaces removed.
                Device.OpenUri(new Uri("sms:" + phone));
            }
            catch (Exception) { }
        }

        private void OpponentEmail_OnClick(object sender, EventArgs e)
        {
            try
            {
                string emailAdd = ViewModel.SelectedChallenge.TeamOpponentEmailDisplay;
                // Spaces are removed in the same way as for the partner's email.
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
                // Same space removal, applied to the second opponent's email.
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
