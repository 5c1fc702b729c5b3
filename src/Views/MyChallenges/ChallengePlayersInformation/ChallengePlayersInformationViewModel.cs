/*
 * Holds the one challenge whose player details are shown. Each replacement is announced, so
 * bindings to its contact and display fields refresh. No navigation handle is given.
 */
using DaltaFen.Models.ApiModels.MyChallenges;
using DaltaFen.ViewModels;

namespace DaltaFen.Views.MyChallenges.ChallengePlayersInformation
{
    public class ChallengePlayersInformationViewModel : BaseViewModel
    {
        private MyChallengesDto _selectedChallenge;

        public MyChallengesDto SelectedChallenge
        {
            get { return _selectedChallenge; }
            set
            {
                _selectedChallenge = value;
                OnPropertyChanged(nameof(SelectedChallenge));
            }
        }

        public ChallengePlayersInformationViewModel()
            : base(null)
        {
        }
    }
}
