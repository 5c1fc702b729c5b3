using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyChallenges {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePathAttribute("Views\\MyChallenges\\MyChallengesPage.xaml")]
	public partial class MyChallengesPage:MyChallengesPageXaml {
		/// <summary>
		/// Page for the player's challenge list; row layout and handlers come from the XAML.
		/// </summary>
		public MyChallengesPage() {
			// Must run first so the XAML-declared list, bindings and tap/click handlers are wired.
			InitializeComponent();
		}
	}
}
