/*
 * Binds a content page type to ChallengePlayersInformationViewModel through ModelBoundContentPage
 * and adds no members.
 */
using DaltaFen.Views.Base;

namespace DaltaFen.Views.MyChallenges.ChallengePlayersInformation
{
    public abstract class ChallengePlayersInformationPageXaml : ModelBoundContentPage<ChallengePlayersInformationViewModel>
    {
    }
}
