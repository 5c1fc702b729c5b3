/*
 * Builds the relative request paths for the REST API: each nested class under Services groups one
 * server-side service, holds its ServiceName prefix, and its Methods class returns strings of the
 * form prefix/action with any query parameters appended. None of the builders includes BaseUrl;
 * the paths carry no leading slash while BaseUrl ends with one, so BaseUrl plus a path forms a
 * full address. ForgotPassword and SubmitScorecard escape their text arguments with
 * WebUtility.UrlEncode and GetMembersToPlayWith passes its filter through the EncodeParameter
 * extension; numbers are formatted straight into the string. Every builder reads its service's
 * ServiceName at call time, and these static fields are writable, so reassigning a ServiceName
 * changes every path built afterwards.
 */
using System.Net;
using DaltaFen.Code.Extensions;

namespace DaltaFen.RestApi
{
    public static class RestServiceConstants
    {
        /// <summary>
        /// The site root, ending in a slash; BaseUrl is built from it.
        /// </summary>
        public static string Domain = "https://app.courtladder.example/";
        /// <summary>
        /// Concatenated once during static initialization, so assigning Domain later leaves BaseUrl
        /// holding the old root; with the root shown, BaseUrl ends in api/v1/.
        /// </summary>
        public static string BaseUrl = Domain + "api/v1/";

        #region Services
        /// <summary>
        /// Main service class containing all method names
        /// </summary>
        public static class Services
        {
            #region Account 
            /// <summary>
            /// Class that contains account related method names
            /// </summary>
            public static class Accounts
            {
                /// <summary>
                /// Lowercase prefix used exactly as written in every Accounts path, so a change
                /// here renames both account routes at once.
                /// </summary>
                public static string ServiceName = "accounts";
                public static class Methods
                {
                    // The user name and password go in the request's Basic authorization header.
                    public static string Authentication()
                    {
                        return Services.Accounts.ServiceName + "/authenticate";
                    }
                    public static string ForgotPassword(string username)
                    {
                        // The user name is URL-encoded, so a name such as a b&c becomes a+b%26c
                        // and cannot add extra query parameters.
                        return Services.Accounts.ServiceName + "/forgotPassword?userName=" + WebUtility.UrlEncode(username);
                    }                    
                }
            }
            #endregion

            #region My Profile
            /// <summary>
            /// Class that contains my profile related method names
            /// </summary>
            public static class MyProfile
            {
                public static string ServiceName = "MyProfile";
                public static class Methods
                {
                    public static string GetMyProfile()
                    {
                        return Services.MyProfile.ServiceName + "/getMyProfile";
                    }
                    /// <summary>
                    /// Takes no arguments; the profile being updated is not part of the path.
                    /// </summary>
                    public static string UpdateMyProfile()
                    {
                        return Services.MyProfile.ServiceName + "/updateMyProfile";
                    }
                }
            }
            #endregion

            #region Member Dashboard
            /// <summary>
            /// Class that contains Member Dashboard related method names
            /// </summary>
            public static class MemberDashboard
            {
                public static string ServiceName = "MemberDashboard";
                public static class Methods
                {
                    public static string GetDashboardData()
                    {
                        return Services.MemberDashboard.ServiceName + "/getDashboardData";
                    }
                }
            }
            #endregion

            #region Current Ladder 

            /// <summary>
            /// Class that contains Current Ladder related method names
            /// </summary>
            public static class CurrentLadder
            {
                public static string ServiceName = "CurrentLadder";

                public static class Methods
                {
                    public static string GetCurrentLadders()
                    {
                        return Services.CurrentLadder.ServiceName + "/getCurrentLadders";
                    }

                    /// <summary>
                    /// Example: ladderId 5 gives CurrentLadder/getIssueChallengeList?ladderId=5.
                    /// </summary>
                    public static string GetIssueChallengeList(int ladderId)
                    {
                        return string.Format(
                            "{0}/getIssueChallengeList?ladderId={1}",
                            Services.CurrentLadder.ServiceName,
                            ladderId
                        );
                    }

                    /// <summary>
                    /// The action text is GetProposeMatchModel with a capital G, unlike
                    /// getIssueChallengeList above; each action is kept exactly as written.
                    /// </summary>
                    public static string GetProposeMatchModel(int ladderId)
                    {
                        return string.Format(
                            "{0}/GetProposeMatchModel?ladderId={1}",
                            Services.CurrentLadder.ServiceName,
                            ladderId
                        );
                    }

                    /// <summary>
                    /// No query string; whatever describes the proposed match is not carried in the
                    /// path.
                    /// </summary>
                    public static string ProposeMatch()
                    {
                        return Services.CurrentLadder.ServiceName + "/ProposeMatch";
                    }

                    /// <summary>
                    /// Query keys differ from the parameter names: challengeTeamId goes under
                    /// teamId, challengeTeamOpponentId under teamOpponent and
                    /// challengeEligibilityFlag under eligibilityFlag. For example, ladder 3 with
                    /// teams 10 and 11 gives
                    /// CurrentLadder/IssueChallengeWithOpp?ladderId=3&amp;teamId=10&amp;teamOpponent=11&amp;eligibilityFlag=
                    /// followed by the flag as given.
                    /// </summary>
                    public static string IssueChallengeWithOpp(int ladderId, int challengeTeamId, int challengeTeamOpponentId, string challengeEligibilityFlag)
                    {
                        return string.Format(
                            "{0}/IssueChallengeWithOpp?ladderId={1}&teamId={2}&teamOpponent={3}&eligibilityFlag={4}",
                            Services.CurrentLadder.ServiceName,
                            ladderId,
                            challengeTeamId,
                            challengeTeamOpponentId,
                            challengeEligibilityFlag
                        );
                    }

                    /// <summary>
                    /// Example: ladderId 9 gives CurrentLadder/GetLadderDetails?ladderId=9.
                    /// </summary>
                    public static string GetLadderDetails(int ladderId)
                    {
                        return string.Format(
                           "{0}/GetLadderDetails?ladderId={1}",
                           Services.CurrentLadder.ServiceName,
                           ladderId
                       );
                    }
                    
                    /// <summary>
                    /// Shares its query shape with TemporaryLeaveLadder below, ladderId then
                    /// teamId; for example (4, 22) gives
                    /// CurrentLadder/PlayerRemoveFromLadder?ladderId=4&amp;teamId=22.
                    /// </summary>
                    public static string PlayerRemoveFromLadder(int ladderId, int teamId)
                    {
                        return string.Format(
                           "{0}/PlayerRemoveFromLadder?ladderId={1}&teamId={2}",
                           Services.CurrentLadder.ServiceName,
                           ladderId,
                           teamId
                       );
                    }

                    /// <summary>
                    /// Same arguments and key order as PlayerRemoveFromLadder; only the action name
                    /// differs, so the two are easy to mix up when editing.
                    /// </summary>
                    public static string TemporaryLeaveLadder(int ladderId, int teamId)
                    {
                        return string.Format(
                           "{0}/TemporaryLeaveLadder?ladderId={1}&teamId={2}",
                           Services.CurrentLadder.ServiceName,
                           ladderId,
                           teamId
                       );
                    }

                }
            }
            #endregion

            #region All Matches 
            /// <summary>
            /// Class that contains All Matches related method names
            /// </summary>
            public static class AllMatches
            {
                public static string ServiceName = "AllMatches";
                public static class Methods
                {
                    public static string GetAllMatches()
                    {
                        return Services.AllMatches.ServiceName + "/getAllMatches";
                    }

                    /// <summary>
                    /// Lives under AllMatches rather than CurrentLadder even though it takes a
                    /// ladder id; for example ladderId 8 gives
                    /// AllMatches/GetAllLadderMatches?ladderId=8.
                    /// </summary>
                    public static string GetAllLadderMatches(int ladderId)
                    {
                        return string.Format(
                           "{0}/GetAllLadderMatches?ladderId={1}",
                           Services.AllMatches.ServiceName,
                           ladderId
                       );
                    }
                }
            }
            #endregion

            #region Challenges
            /// <summary>
            /// Class that contains Challenges related method names
            /// </summary>
            public static class Challenges
            {
                /// <summary>
                /// The class is named Challenges but its prefix is MyChallenges, so every path
                /// built here begins MyChallenges/.
                /// </summary>
                public static string ServiceName = "MyChallenges";
                public static class Methods
                {
                    /// <summary>
                    /// Returns the challenges list path, MyChallenges/getChallenges.
                    /// </summary>
                    public static string GetAllMatches()
                    {
                        return Services.Challenges.ServiceName + "/getChallenges";
                    }

                    /// <summary>
                    /// Needs both ids, ladder first: (2, 40) gives
                    /// MyChallenges/GetReportScore?ladderId=2&amp;challengeId=40.
                    /// </summary>
                    public static string GetReportScore(int ladderId, int challengeId)
                    {
                        return string.Format(
                            "{0}/GetReportScore?ladderId={1}&challengeId={2}",
                            Services.Challenges.ServiceName,
                            ladderId,
                            challengeId
                        );
                    }

                    /// <summary>
                    /// WithdrawChallenge, AcceptChallenge and DenyChallenge differ only in their
                    /// action name, each taking a single challengeId.
                    /// </summary>
                    public static string WithdrawChallenge(int challengeId)
                    {
                        return string.Format(
                            "{0}/WithdrawChallenge?challengeId={1}",
                            Services.Challenges.ServiceName,
                            challengeId
                        );
                    }

                    public static string AcceptChallenge(int challengeId)
                    {
                        return string.Format(
                            "{0}/AcceptChallenge?challengeId={1}",
                            Services.Challenges.ServiceName,
                            challengeId
                        );
                    }

                    public static string DenyChallenge(int challengeId)
                    {
                        return string.Format(
                            "{0}/DenyChallenge?challengeId={1}",
                            Services.Challenges.ServiceName,
                            challengeId
                        );
                    }

                    /// <summary>
                    /// score and matchOutcome are URL-encoded while the two ids are formatted as
                    /// numbers; for example a score of 6-4 6-3 becomes 6-4+6-3 in the query, the
                    /// space turned into a plus.
                    /// </summary>
                    public static string SubmitScorecard(int challengeId, string score, string matchOutcome, int winnerId)
                    {
                        return string.Format(
                            "{0}/SubmitScorecard?challengeId={1}&score={2}&matchOutcome={3}&winnerId={4}",
                            Services.Challenges.ServiceName,
                            challengeId,
                            WebUtility.UrlEncode(score),
                            WebUtility.UrlEncode(matchOutcome),
                            winnerId
                        );
                    }

                    /// <summary>
                    /// A separate action from WithdrawChallenge, with the same single challengeId
                    /// parameter and the same query shape.
                    /// </summary>
                    public static string WithdrawChallengeFromOpp(int challengeId)
                    {
                        return string.Format(
                            "{0}/WithdrawChallengeFromOpp?challengeId={1}",
                            Services.Challenges.ServiceName,
                            challengeId
                        );
                    }
                }
            }
            #endregion

            #region MyRecentMatches
            /// <summary>
            /// Class that contains MyRecentMatches related method names
            /// </summary>
            public static class RecentMatches
            {
                public static string ServiceName = "RecentMatches";
                public static class Methods
                {
                    public static string GetPlayerRecentMatches()
                    {
                        return Services.RecentMatches.ServiceName + "/getPlayerRecentMatches";
                    }
                }
            }
            #endregion

            #region Public Members
            /// <summary>
            /// Class that contains Public Member related method names
            /// </summary>
            public static class PublicMembers
            {
                public static string ServiceName = "publicmembers";
                public static class Methods
                {
                    /// <summary>
                    /// filterValue goes through the EncodeParameter extension, while orgId, the
                    /// long costTypeId and exceptUsers are formatted into the string as they are.
                    /// </summary>
                    public static string GetMembersToPlayWith(int orgId, long costTypeId, string filterValue, string exceptUsers)
                    {
                        return string.Format(
                            "{0}/GetMembersToPlayWith?orgId={1}&costTypeId={2}&filterValue={3}&exceptUsers={4}",
                            Services.PublicMembers.ServiceName,
                            orgId,
                            costTypeId,
                            filterValue.EncodeParameter(),
                            exceptUsers
                        );
                    }
                }
            }
            #endregion            

            #region Join Ladder

            /// <summary>
            /// Class that contains JoinLadder related method names
            /// </summary>
            public static class JoinLadder
            {
                /// <summary>
                /// Lowercase prefix, so paths read joinladder/GetLaddersToJoin and so on.
                /// </summary>
                public static string ServiceName = "joinladder";

                public static class Methods
                {
                    public static string GetLaddersToJoin()
                    {
                        return Services.JoinLadder.ServiceName + "/GetLaddersToJoin";
                    }
                    /// <summary>
                    /// Example: ladderId 6 gives joinladder/GetLadderRules?ladderId=6.
                    /// </summary>
                    public static string GetLadderRules(int ladderId)
                    {
                        return string.Format(
                            "{0}/GetLadderRules?ladderId={1}",
                            Services.JoinLadder.ServiceName,
                            ladderId
                        );
                    }
                    /// <summary>
                    /// partnerId is nullable and string.Format writes null as an empty string, so
                    /// (7, null) gives joinladder/JoinLadder?ladderId=7&amp;partnerId= with the key
                    /// still present, while (7, 12) ends in partnerId=12.
                    /// </summary>
                    public static string JoinLadder(int ladderId, int? partnerId)
                    {
                        return string.Format("{0}/JoinLadder?ladderId={1}&partnerId={2}",
                            Services.JoinLadder.ServiceName,
                            ladderId,
                            partnerId);
                    }
                    /// <summary>
                    /// No query string, unlike JoinLadder; the fee details are not part of the
                    /// path.
                    /// </summary>
                    public static string JoinLadderWithFee()
                    {
                        return Services.JoinLadder.ServiceName + "/JoinLadderWithFee";
                    }
                }
            }
            #endregion

            #region MatchProposals

            /// <summary>
            /// Class that contains MatchProposals related method names
            /// </summary>
            public class MatchProposals
            {
                public static string ServiceName = "MatchProposals";

                public static class Methods
                {
                    public static string GetMatchProposals()
                    {
                        return Services.MatchProposals.ServiceName + "/GetMatchProposals";
                    }

                    /// <summary>
                    /// Example: (15, 6) gives
                    /// MatchProposals/AcceptProposal?challengeId=15&amp;teamId=6.
                    /// </summary>
                    public static string AcceptProposal(int challengeId,int teamId)
                    {
                        return string.Format(
                            "{0}/AcceptProposal?challengeId={1}&teamId={2}",
                            Services.MatchProposals.ServiceName,
                            challengeId,
                            teamId
                        );
                    }

                    /// <summary>
                    /// Example: challengeId 15 gives
                    /// MatchProposals/GetAcceptMatchProposals?challengeId=15.
                    /// </summary>
                    public static string GetAcceptMatchProposals(int challengeId)
                    {
                        return string.Format(
                            "{0}/GetAcceptMatchProposals?challengeId={1}",
                             Services.MatchProposals.ServiceName,
                             challengeId
                        );
                    }

                    /// <summary>
                    /// The action text is AcceptMatchProposals, plural, and the spot argument goes
                    /// under the key spotInt: (15, 2) gives
                    /// MatchProposals/AcceptMatchProposals?challengeId=15&amp;spotInt=2.
                    /// </summary>
                    public static string AcceptMatchProposal(int challengeId,int spot)
                    {
                        return string.Format(
                            "{0}/AcceptMatchProposals?challengeId={1}&spotInt={2}",
                            Services.MatchProposals.ServiceName,
                            challengeId,
                            spot
                        );                         
                    }
                }
                
            }
            #endregion

            #region Payment
            public class Payment
            {

                public static string ServiceName = "Payment";

                public static class Methods
                {
                    public static string GetAllPayments()
                    {
                        return Services.Payment.ServiceName + "/GetAllPayments";
                    }

                    /// <summary>
                    /// The action is GetReceiptUrl, not GetReceiptUrlByChargeId, and the charge id
                    /// is appended directly after stripeChargeId=, so the path is
                    /// Payment/GetReceiptUrl?stripeChargeId= followed by the id exactly as passed.
                    /// </summary>
                    public static string GetReceiptUrlByChargeId(string stripeChargeId)
                    {
                        return Services.Payment.ServiceName + "/GetReceiptUrl?stripeChargeId=" + stripeChargeId;
                    }
                }
            }
            #endregion
        }
        #endregion

    }
}
