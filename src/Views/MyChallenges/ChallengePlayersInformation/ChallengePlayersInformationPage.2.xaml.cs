using DaltaFen.Models.ApiModels.MyChallenges;
using DaltaFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyChallenges.ChallengePlayersInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengePlayersInformationPage : ChallengePlayersInformationPageXaml
    {
        /// <summary>
        /// Passes an empty challenge, so SelectedChallenge is never null when this constructor is
        /// used.
        /// </summary>
        public ChallengePlayersInformationPage()
            :this(new MyChallengesDto())
        {
            
        }

        public ChallengePlayersInformationPage(MyChallengesDto challenge)
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so the elements it creates inherit this binding
            // context.
            BindingContext = new ChallengePlayersInformationViewModel {SelectedChallenge = challenge};
        }
    }

    public class ChallengePlayersInformationViewModel : BaseViewModel
    {
        private MyChallengesDto _selectedChallenge;

        public MyChallengesDto SelectedChallenge
        {
            get { return _selectedChallenge; }
            set
            {
                _selectedChallenge = value;
                // Raised on every assignment, even of the same instance.
                OnPropertyChanged(nameof(SelectedChallenge));
            }
        }

        public ChallengePlayersInformationViewModel()
            : base(null)
        {
        }
    }
}
