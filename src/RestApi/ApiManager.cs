/*
 * Wraps an IRestService supplied at construction and exposes one method per remote operation. Each
 * method hands its arguments unchanged to the method of the same name on that service and returns
 * the resulting Task without awaiting it. The single service reference is the only state kept, so
 * this class adds no caching, retries or error handling of its own. A synchronous exception or a
 * faulted task from the service reaches the caller as is, and callers await the returned tasks
 * themselves.
 */
using DaltaFen.Models.ApiModels.MyProfileModels;
using System.Threading.Tasks;
using DaltaFen.Models.ApiModels.AuthModels;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Models.ApiModels.DashboardModels;
using DaltaFen.Models.ApiModels.MyChallenges;
using DaltaFen.Models.ApiModels.MyCurrentLadderModels;
using DaltaFen.Models.ApiModels.MyRecentMatchesModels;
using System.Collections.Generic;
using DaltaFen.Views.AllMatches.ViewModels;
using DaltaFen.Views.JoinLadder.ViewModels;
using DaltaFen.Views.MyCurrentLadder.ViewModels;
using DaltaFen.Views.MyChallenges.ReportScore.ViewModels;
using DaltaFen.Views.MatchProposals.ViewModels;
using DaltaFen.Views.AllPayments.ViewModels;

namespace DaltaFen.RestApi
{
    /// <summary>
    /// Every member is a one-line delegation, so exposing a new endpoint here needs a method of the
    /// same shape on IRestService first, since this class only forwards.
    /// </summary>
    public class ApiManager
    {
        /// <summary>
        /// The one dependency, set in the constructor and never reassigned afterwards, so every
        /// call goes through the same service instance.
        /// </summary>
        IRestService _restService;

        /// <summary>
        /// No null check is made, so a null service is accepted here and fails only when a method
        /// is first called, with a NullReferenceException.
        /// </summary>
        public ApiManager(IRestService service)
        {
            _restService = service;
        }

        public Task<VmMemberPortalUserProfileUpdate> GetMyProfile()
        {
            return _restService.GetMyProfile();
        }

        /// <summary>
        /// Credentials pass straight through; how they are sent, and whether a failed login yields
        /// a value or an exception, is decided by the service.
        /// </summary>
        public Task<UserAccount> Authenticate(string userName, string password)
        {
            return _restService.Authenticate(userName, password);
        }

        public Task<GenericApiModel> UpdateMyProfile(VmMemberPortalUserProfileUpdate model)
        {
            return _restService.UpdateMyProfile(model);
        }

        public Task<ApiDashboardData> GetMemberDashboardData()
        {
            return _restService.GetMemberDashboardData();
        }

        public Task<IList<VmCurrentLadder>> GetCurrentLadders()
        {
            return _restService.GetCurrentLadders();
        }

        public Task<IList<AllMatchesDto>> GetAllMatches()
        {
            return _restService.GetAllMatches();
        }

        public Task<IList<MyChallengesDto>> GetChallenges()
        {
            return _restService.GetChallenges();
        }

        public Task<IList<MyRecentMatchesDto>> GetPlayerRecentMatches()
        {
            return _restService.GetPlayerRecentMatches();
        }

        public Task<IList<VmIssueChallenge>> GetIssueChallengeList(int ladderId)
        {
            return _restService.GetIssueChallengeList(ladderId);
        }

        public Task<IList<VmLadderInfo>> GetLaddersToJoin()
        {
            return _restService.GetLaddersToJoin();
        }

        public Task<IList<string>> GetLadderRules(int ladderId)
        {
            return _restService.GetLadderRules(ladderId);
        }

        /// <summary>
        /// partnerId is nullable, and null is forwarded as is rather than being replaced by a
        /// default id.
        /// </summary>
        public Task<GenericApiModelV2<JoinLadderResponse>> JoinLadder(int ladderId, int? partnerId)
        {
            return _restService.JoinLadder(ladderId, partnerId);
        }

        public Task<VmProposeMatch> GetProposeMatchModel(int ladderId)
        {
            return _restService.GetProposeMatchModel(ladderId);
        }

        public Task<GenericApiModel> ProposeMatch(VmProposeMatch data)
        {
            return _restService.ProposeMatch(data);
        }

        /// <summary>
        /// The four arguments reach the service in the same order; swapping challengeTeamId and
        /// challengeTeamOpponentId still compiles because both are int, so argument order must be
        /// checked by eye.
        /// </summary>
        public Task<GenericApiModel> IssueChallengeWithOpp(int ladderId, int challengeTeamId, int challengeTeamOpponentId, string challengeEligibilityFlag)
        {
            return _restService.IssueChallengeWithOpp(ladderId, challengeTeamId, challengeTeamOpponentId, challengeEligibilityFlag);
        }

        public Task<GenericApiModel> WithdrawChallenge(int challengeId)
        {
            return _restService.WithdrawChallenge(challengeId);
        }

        public Task<GenericApiModel> AcceptChallenge(int challengeId)
        {
            return _restService.AcceptChallenge(challengeId);
        }

        public Task<GenericApiModel> DenyChallenge(int challengeId)
        {
            return _restService.DenyChallenge(challengeId);
        }

        public Task<VmReportScore> GetReportScore(int ladderId, int challengeId)
        {
            return _restService.GetReportScore(ladderId, challengeId);
        }

        /// <summary>
        /// score and matchOutcome are forwarded without validation, so any checks on their format
        /// happen in the service or on the server.
        /// </summary>
        public Task<GenericApiModel> SubmitScorecard(int challengeId, string score, string matchOutcome, int winnerId)
        {
            return _restService.SubmitScorecard(challengeId, score, matchOutcome, winnerId);
        }

        public Task<GenericApiModel> WithdrawChallengeFromOpp(int challengeId)
        {
            return _restService.WithdrawChallengeFromOpp(challengeId);
        }

        public Task<VmLadderDetails> GetLadderDetails(int ladderId)
        {
            return _restService.GetLadderDetails(ladderId);
        }

        public Task<GenericApiModel> PlayerRemoveFromLadder(int ladderId, int teamId)
        {
            return _restService.PlayerRemoveFromLadder(ladderId, teamId);
        }

        public Task<GenericApiModel> TemporaryLeaveLadder(int ladderId, int teamId)
        {
            return _restService.TemporaryLeaveLadder(ladderId, teamId);
        }

        public Task<IList<MatchProposalsDto>> GetMatchProposals()
        {
            return _restService.GetMatchProposals();
        }

        /// <summary>
        /// Distinct from AcceptMatchProposal below, which takes a spot number instead of a team id;
        /// both forward challengeId first.
        /// </summary>
        public Task<GenericApiModel> AcceptProposal(int challengeId, int teamId)
        {
            return _restService.AcceptProposal(challengeId,teamId);
        }

        public Task<AcceptMatchProposalsDto> GetAcceptMatchProposals(int challengeId)
        {
            return _restService.GetAcceptMatchProposals(challengeId);
        }

        public Task<GenericApiModel> AcceptMatchProposal(int challengeId, int spot)
        {
            return _restService.AcceptMatchProposal(challengeId, spot);
        }

        public Task<IList<AllLadderMatchesDto>> GetAllLadderMatches(int ladderId)
        {
            return _restService.GetAllLadderMatches(ladderId);
        }

        public Task<GenericApiModel> ForgotPassword(string username)
        {
            return _restService.ForgotPassword(username);
        }

        /// <summary>
        /// Returns the same wrapped JoinLadderResponse as JoinLadder, but takes a single post model
        /// instead of separate ids.
        /// </summary>
        public Task<GenericApiModelV2<JoinLadderResponse>> JoinLadderWithFee(JoinLadderWithFeeFilter postModel)
        {
            return _restService.JoinLadderWithFee(postModel);
        }

        /// <summary>
        /// Unlike the other list calls here, the payments list arrives wrapped in GenericApiModelV2
        /// rather than as a bare IList.
        /// </summary>
        public Task<GenericApiModelV2<IList<TransactionDto>>> GetAllPayments()
        {
            return _restService.GetAllPayments();
        }

        /// <summary>
        /// The charge id is passed unchanged; the receipt location comes back as a string inside
        /// GenericApiModelV2.
        /// </summary>
        public Task<GenericApiModelV2<string>> GetReceiptUrlByChargeId(string stripeChargeId)
        {
            return _restService.GetReceiptUrlByChargeId(stripeChargeId);
        }
    }
}
