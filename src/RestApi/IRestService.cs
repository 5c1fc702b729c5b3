/*
 * Declares the asynchronous calls the app makes to its server: sign-in and password reset, profile
 * read and update, dashboard data, the ladder workflow of joining, challenging, proposing matches,
 * reporting scores and leaving, and payment history with receipts. Every member returns a Task, so
 * callers await each result. GetMyProfile returns the same VmMemberPortalUserProfileUpdate type
 * that UpdateMyProfile accepts, and GetProposeMatchModel and ProposeMatch likewise share
 * VmProposeMatch. Most write operations return GenericApiModel, while joins, payments and receipt
 * lookups wrap their payload in the generic GenericApiModelV2.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DaltaFen.Models.ApiModels.AuthModels;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Models.ApiModels.DashboardModels;
using DaltaFen.Models.ApiModels.MyChallenges;
using DaltaFen.Models.ApiModels.MyCurrentLadderModels;
using DaltaFen.Models.ApiModels.MyProfileModels;
using DaltaFen.Models.ApiModels.MyRecentMatchesModels;
using DaltaFen.Views.AllMatches.ViewModels;
using DaltaFen.Views.AllPayments.ViewModels;
using DaltaFen.Views.JoinLadder.ViewModels;
using DaltaFen.Views.MatchProposals.ViewModels;
using DaltaFen.Views.MyChallenges.ReportScore.ViewModels;
using DaltaFen.Views.MyCurrentLadder.ViewModels;

namespace DaltaFen.RestApi
{
    public interface IRestService
    {
        Task<VmMemberPortalUserProfileUpdate> GetMyProfile();
        Task<ApiDashboardData> GetMemberDashboardData();
        /// <summary>
        /// Takes the user name and password as plain strings and returns a UserAccount directly,
        /// not a result wrapper.
        /// </summary>
        Task<UserAccount> Authenticate(string userName, string password);
        Task<GenericApiModel> UpdateMyProfile(VmMemberPortalUserProfileUpdate model);

        #region -Ladder-

        Task<IList<VmCurrentLadder>> GetCurrentLadders();
        Task<IList<AllMatchesDto>> GetAllMatches();
        Task<IList<MyChallengesDto>> GetChallenges();
        Task<IList<MyRecentMatchesDto>> GetPlayerRecentMatches();
        Task<IList<VmIssueChallenge>> GetIssueChallengeList(int ladderId);
        Task<IList<VmLadderInfo>> GetLaddersToJoin();
        Task<IList<string>> GetLadderRules(int ladderId);
        /// <summary>
        /// partnerId is nullable, so a join can be requested with no partner; the outcome arrives
        /// as a JoinLadderResponse inside GenericApiModelV2.
        /// </summary>
        Task<GenericApiModelV2<JoinLadderResponse>> JoinLadder(int ladderId, int? partnerId);
        Task<VmProposeMatch> GetProposeMatchModel(int ladderId);
        Task<GenericApiModel> ProposeMatch(VmProposeMatch data);
        /// <summary>
        /// Identifies the ladder and both teams by id; the eligibility flag is a free string, not
        /// an enum.
        /// </summary>
        Task<GenericApiModel> IssueChallengeWithOpp(int ladderId, int challengeTeamId, int challengeTeamOpponentId,
            string challengeEligibilityFlag);
        Task<GenericApiModel> WithdrawChallenge(int challengeId);
        Task<GenericApiModel> AcceptChallenge(int challengeId);
        Task<GenericApiModel> DenyChallenge(int challengeId);
        Task<VmReportScore> GetReportScore(int ladderId, int challengeId);

        /// <summary>
        /// Score and outcome are passed as strings, and the winner as a numeric id.
        /// </summary>
        Task<GenericApiModel> SubmitScorecard(int challengeId, string score, string matchOutcome,
                                                      int winnerId);

        Task<GenericApiModel> WithdrawChallengeFromOpp(int challengeId);
        Task<VmLadderDetails> GetLadderDetails(int ladderId);
        Task<GenericApiModel> PlayerRemoveFromLadder(int ladderId, int teamId);
        Task<GenericApiModel> TemporaryLeaveLadder(int ladderId, int teamId);
        Task<IList<MatchProposalsDto>> GetMatchProposals();
        Task<GenericApiModel> AcceptProposal(int challengeId, int teamId);
        Task<AcceptMatchProposalsDto> GetAcceptMatchProposals(int challengeId);
        Task<GenericApiModel> AcceptMatchProposal(int challengeId, int spot);
        Task<IList<AllLadderMatchesDto>> GetAllLadderMatches(int ladderId);
        Task<GenericApiModel> ForgotPassword(string username);

        /// <summary>
        /// Returns the same wrapped JoinLadderResponse as JoinLadder, but takes all of its inputs
        /// in one JoinLadderWithFeeFilter.
        /// </summary>
        Task<GenericApiModelV2<JoinLadderResponse>> JoinLadderWithFee(JoinLadderWithFeeFilter postModel);

        Task<GenericApiModelV2<IList<TransactionDto>>> GetAllPayments();

        /// <summary>
        /// Takes a Stripe charge id string, and the receipt URL comes back as the string payload of
        /// GenericApiModelV2.
        /// </summary>
        Task<GenericApiModelV2<string>> GetReceiptUrlByChargeId(string stripeChargeId);

        #endregion
    }
}
