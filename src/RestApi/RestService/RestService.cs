/*
 * Wraps every call the app makes to a remote JSON web API. Each public method builds a fresh
 * HttpClient through GetHttpClient, which sets the base address and, when stored credentials
 * exist, adds a Basic authorization header. The method then sends one GET or POST to a path built
 * by RestServiceConstants. Replies pass two checks: first the HTTP status, where 401 becomes an
 * UnauthorizedRequestException and only 200 has its body read, then the IsSuccessStatusCode flag
 * inside the JSON envelope. The only shared state is the credential store fetched once in the
 * constructor and read again on every request.
 */
using ModernHttpClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.AuthModels;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Models.ApiModels.DashboardModels;
using DaltaFen.Models.ApiModels.MemberModels;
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
using Xamarin.Forms;

namespace DaltaFen.RestApi.RestService
{
    /// <summary>
    /// Implements IRestService, so callers that hold the interface reach these endpoints without
    /// knowing about HttpClient or JSON. Methods fall into groups with different failure policies:
    /// list getters return an empty list, some single-object getters return null, the
    /// GenericApiModelV2 getters throw, and command methods hand the envelope back unchanged for
    /// the caller to inspect.
    /// </summary>
    public class RestService : IRestService
    {
        #region members
        /// <summary>
        /// Credential store read by GetHttpClient on every request, so a user name and password
        /// saved after this object was built are still used by later calls.
        /// </summary>
        private ICredentialsService storeService;
        #endregion

        #region constructors
        public RestService()
        {
            // Resolved through the Xamarin.Forms DependencyService, so a platform implementation
            // of ICredentialsService has to be registered before this service is constructed.
            storeService = DependencyService.Get<ICredentialsService>();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Builds a new client per call instead of sharing one. With userCredentials left true and
        /// credentials present, the header carries "Basic " plus Base64 of "name:password"; for
        /// user and pass that is "Basic dXNlcjpwYXNz". With userCredentials false, or with nothing
        /// stored, the client goes out with no Authorization header at all.
        /// </summary>
        public HttpClient GetHttpClient(bool userCredentials = true)
            {
                var client = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                 // Raises the buffering limit to the largest int, so large list responses read
                 // through ReadAsStringAsync are not cut off by the default limit.
                 client.MaxResponseContentBufferSize = int.MaxValue;
                 // Every endpoint path from RestServiceConstants is relative, so it resolves
                 // against this base address.
                 client.BaseAddress = new Uri(RestServiceConstants.BaseUrl);
        
                //Add authentication
                if (userCredentials && storeService.DoCredentialsExist())
                {  
                    // Joins the two stored values with a colon, the form that HTTP Basic
                    // authentication expects before encoding.
                    var credentials = string.Format("{0}:{1}", storeService.UserName, storeService.Password);
                    // Encodes the text as UTF-8 before Base64, so non-ASCII characters in a name
                    // or password become multi-byte sequences in the header value.
                    var encodedCredentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));
                    client.DefaultRequestHeaders.Authorization =   new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", encodedCredentials);
                }

                // The caller owns the returned client; the methods below use it for a single
                // request.
                return client;
            }



        /// <summary>
        /// Turns login into a UserAccount in every case instead of throwing. A 200 body is
        /// deserialized as the account, any other status yields IsSuccessStatusCode false with the
        /// server's reason phrase, and any exception, such as a network failure or malformed JSON,
        /// yields the same flag with a generic message.
        /// </summary>
        public async Task<UserAccount> Authenticate(string userName, string password) 
        {
            try
            {
                // Skips the stored credentials so the header set next comes only from the name and
                // password being tried, not from whatever login was saved earlier.
                var client = GetHttpClient(userCredentials: false);
                var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("{0}:{1}", userName, password)));
                // Applies the candidate credentials the same way GetHttpClient applies stored
                // ones: Base64 of "name:password" under the Basic scheme.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", credentials);
                var response = await client.GetAsync(RestServiceConstants.Services.Accounts.Methods.Authentication());

                // Only 200 counts as success here; a 401 from bad credentials lands in the else
                // branch and is not thrown as UnauthorizedRequestException.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var userAcc = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<UserAccount>(userAcc);
                }
                else
                {
                    // Status text such as "Unauthorized" is passed through as Message, so the UI
                    // can show the server's own phrase.
                    return new UserAccount 
                    {
                        IsSuccessStatusCode = false,
                        Message = response.ReasonPhrase
                    };
                }
                
            }
            catch(Exception ex)
            {
                // Catches every exception, so a timeout, a DNS failure or a deserialization error
                // all produce this one message and the caller never sees the original exception.
                return new UserAccount
                {
                    IsSuccessStatusCode = false,
                    Message = "Unexpected Error, please try again"
                };
            }
        }


        /// <summary>
        /// Sends the user name to the endpoint as a bodiless POST. Status 401 throws; status 200
        /// returns the server's envelope; any other status returns the freshly built model
        /// unchanged, with whatever defaults that type sets.
        /// </summary>
        public async Task<GenericApiModel> ForgotPassword(string username)
        {

            GenericApiModel model = new GenericApiModel();

            // Sends the stored credentials if there are any; when none are stored the request
            // simply goes out without an Authorization header.
            var client = GetHttpClient(userCredentials: true);
            var response = await client.PostAsync(RestServiceConstants.Services.Accounts.Methods.ForgotPassword(username), null);

            // Raised as a typed exception so callers can react to a rejected login separately from
            // other failures; nothing in this method catches it.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(response.ReasonPhrase);
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                model = JsonConvert.DeserializeObject<GenericApiModel>(responseContent);
            }

            // Reached both after a 200 and after any non-401 error status, so callers have to
            // check the envelope's own flag rather than assume success.
            return model;

        }

        #region Dashboard


        /// <summary>
        /// Two-stage decode: the envelope's Data is a JSON string that is parsed a second time into
        /// ApiDashboardData. Returns null when the envelope reports failure, so callers must
        /// null-check.
        /// </summary>
        public async Task<ApiDashboardData> GetMemberDashboardData()
        {

            // Starting value used when the status is neither 401 nor 200; in that case the check
            // below reads this object's default flag.
            var response = new GenericApiModel();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.MemberDashboard.Methods.GetDashboardData());

            // Thrown before the body is read, so a 401 never reaches the envelope checks below.
            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);

            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            // The envelope flag is checked after the HTTP check because a 200 reply can still
            // carry a failure reported by the server.
            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<ApiDashboardData>(response.Data);
                return data;
            }

            // Null covers both an error status and an envelope that reports failure; this method
            // does not tell the two apart.
            return null;
        }


        #endregion



        #region all_Ladder_Matches Screen


        /// <summary>
        /// Same two-stage decode as the dashboard, but a failure yields an empty list instead of
        /// null, so list screens can bind the result without a null check.
        /// </summary>
        public async Task<IList<AllMatchesDto>> GetAllMatches()
        {

            var response = new GenericApiModel();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.AllMatches.Methods.GetAllMatches());

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            // With a 200 reply whose envelope succeeds, Data holds a JSON array string that is
            // deserialized into the DTO list.
            if (response.IsSuccessStatusCode)
            {
                var list = JsonConvert.DeserializeObject<IList<AllMatchesDto>>(response.Data);
                return list;
            }
            else
            {
                // An empty list here means either "no matches" or "request failed"; the caller
                // cannot tell which.
                return new List<AllMatchesDto>();
            }
        }

        /// <summary>
        /// Same flow as GetAllMatches, limited to one ladder by passing ladderId into the endpoint
        /// path.
        /// </summary>
        public async Task<IList<AllLadderMatchesDto>> GetAllLadderMatches(int ladderId)
        {

            var response = new GenericApiModel();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.AllMatches.Methods.GetAllLadderMatches(ladderId));

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);

            }


            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            if (response.IsSuccessStatusCode)
            {
                var list = JsonConvert.DeserializeObject<IList<AllLadderMatchesDto>>(response.Data);
                return list;
            }
            else
            {
                return new List<AllLadderMatchesDto>();
            }
        }


        #endregion

        #region all_ladder_and_match_Challeges

        /// <summary>
        /// Loads the current user's challenges. It calls the endpoint helper named GetAllMatches on
        /// the Challenges service group, not the AllMatches one, and decodes Data into
        /// MyChallengesDto items.
        /// </summary>
        public async Task<IList<MyChallengesDto>> GetChallenges()
        {

            var response = new GenericApiModel();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.Challenges.Methods.GetAllMatches());

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            if (response.IsSuccessStatusCode)
            {
                var list = JsonConvert.DeserializeObject<IList<MyChallengesDto>>(response.Data);
                return list;
            }
            else
            {
                return new List<MyChallengesDto>();
            }
        }

        /// <summary>
        /// Command pattern shared by the challenge actions below: a bodiless POST with the id in
        /// the path, 401 thrown, and the envelope returned for the caller to read its flag and
        /// message.
        /// </summary>
        public async Task<GenericApiModel> WithdrawChallenge(int challengeId)
        {

            var response = new GenericApiModel();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.Challenges.Methods.WithdrawChallenge(challengeId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            // Any status other than 401 or 200 returns the initial model, so callers should not
            // treat a returned object as proof that the action happened.
            return response;
        }

        /// <summary>
        /// Same command flow as WithdrawChallenge, aimed at the accept endpoint for the given
        /// challenge.
        /// </summary>
        public async Task<GenericApiModel> AcceptChallenge(int challengeId)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.Challenges.Methods.AcceptChallenge(challengeId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        /// <summary>
        /// Same command flow as WithdrawChallenge, aimed at the deny endpoint for the given
        /// challenge.
        /// </summary>
        public async Task<GenericApiModel> DenyChallenge(int challengeId)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.Challenges.Methods.DenyChallenge(challengeId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        /// <summary>
        /// Uses the typed GenericApiModelV2 envelope, so Data arrives already deserialized as
        /// VmReportScore. Unlike the list getters it throws on any failure: a status other than 401
        /// or 200 gives a generic message, and a failing envelope gives the server's Message.
        /// </summary>
        public async Task<VmReportScore> GetReportScore(int ladderId, int challengeId)
        {

            var response = new GenericApiModelV2<VmReportScore>();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.Challenges.Methods.GetReportScore(ladderId, challengeId));

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<VmReportScore>>(responseRaw);
            }
            else
            {
                // Thrown for statuses such as 404 or 500, after the 401 case has already been
                // handled above.
                throw new Exception("Something went wrong, please try again.");
            }

            if (response.IsSuccessStatusCode)
            {
                return response.Data;
            }
            else
            {
                // Carries the server's own text so the caller can display it directly.
                throw new Exception(response.Message);
            }
        }




        /// <summary>
        /// Sends score, outcome and winner as parts of the endpoint path built by SubmitScorecard,
        /// with no request body; the reply envelope comes back unchanged.
        /// </summary>
        public async Task<GenericApiModel> SubmitScorecard(int challengeId, string score, string matchOutcome, int winnerId)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.Challenges.Methods.SubmitScorecard(challengeId, score, matchOutcome, winnerId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        /// <summary>
        /// Same command flow as WithdrawChallenge, aimed at the endpoint that withdraws a challenge
        /// on the opponent's side.
        /// </summary>
        public async Task<GenericApiModel> WithdrawChallengeFromOpp(int challengeId)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.Challenges.Methods.WithdrawChallengeFromOpp(challengeId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        #endregion

        #region my_current_ladder

        /// <summary>
        /// Lists the ladders the user is on, using the string-Data envelope and returning an empty
        /// list on any non-success.
        /// </summary>
        public async Task<IList<VmCurrentLadder>> GetCurrentLadders()
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.CurrentLadder.Methods.GetCurrentLadders());

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            if (response.IsSuccessStatusCode)
            {
                var list = JsonConvert.DeserializeObject<IList<VmCurrentLadder>>(response.Data);
                return list;
            }
            else
            {
                return new List<VmCurrentLadder>();
            }
        }

        /// <summary>
        /// Loads the entries the user may challenge on one ladder; same empty-list policy as
        /// GetCurrentLadders.
        /// </summary>
        public async Task<IList<VmIssueChallenge>> GetIssueChallengeList(int ladderId)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.CurrentLadder.Methods.GetIssueChallengeList(ladderId));

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            if (response.IsSuccessStatusCode)
            {
                var list = JsonConvert.DeserializeObject<IList<VmIssueChallenge>>(response.Data);
                return list;
            }
            else
            {
                return new List<VmIssueChallenge>();
            }
        }

        /// <summary>
        /// Fetches the template used to build a match proposal. A status other than 401 or 200
        /// returns a blank VmProposeMatch, but a 200 whose envelope reports failure throws with the
        /// server message, so the two kinds of failure reach the caller differently.
        /// </summary>
        public async Task<VmProposeMatch> GetProposeMatchModel(int ladderId)
        {
            // Blank model returned unchanged when the status is neither 401 nor 200.
            var response = new VmProposeMatch();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.CurrentLadder.Methods.GetProposeMatchModel(ladderId));

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                var apiResponse = JsonConvert.DeserializeObject<GenericApiModelV2<VmProposeMatch>>(responseRaw);
                
                // Checked inside the 200 branch because apiResponse only exists there.
                if (apiResponse.IsSuccessStatusCode)
                {
                    response = apiResponse.Data;
                }
                else
                {
                    throw new Exception(apiResponse.Message);
                }
            }

            return response;
        }

        /// <summary>
        /// Unlike the bodiless commands, this one posts the whole model as JSON, typically the
        /// object filled in after GetProposeMatchModel, and returns the reply envelope.
        /// </summary>
        public async Task<GenericApiModel> ProposeMatch(VmProposeMatch model)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);

            // Newtonsoft serializes the model's public properties with default settings, so
            // property names in the JSON match the C# names.
            var modelRaw = JsonConvert.SerializeObject(model);
            StringContent content = new StringContent(modelRaw, Encoding.UTF8, "application/json");

            var resposne = await client.PostAsync(RestServiceConstants.Services.CurrentLadder.Methods.ProposeMatch(), content);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        /// <summary>
        /// Issues a challenge; the ladder, both team ids and the eligibility flag all go into the
        /// endpoint path, not into a body.
        /// </summary>
        public async Task<GenericApiModel> IssueChallengeWithOpp(int ladderId, int challengeTeamId, int challengeTeamOpponentId, string challengeEligibilityFlag)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.CurrentLadder.Methods.IssueChallengeWithOpp(ladderId, challengeTeamId, challengeTeamOpponentId, challengeEligibilityFlag), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        /// <summary>
        /// Same throwing policy as GetReportScore: generic message for a status other than 401 or
        /// 200, the server's Message when the envelope fails, and otherwise the typed Data.
        /// </summary>
        public async Task<VmLadderDetails> GetLadderDetails(int ladderId)
        {
            var response = new GenericApiModelV2<VmLadderDetails>();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.CurrentLadder.Methods.GetLadderDetails(ladderId));

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<VmLadderDetails>>(responseRaw);
            }
            else
            {
                // Thrown only for a status other than 200, because the 401 case has already thrown
                // UnauthorizedRequestException.
                throw new Exception("Something went wrong, please try again.");
            }

            if(response.IsSuccessStatusCode)
            {
                return response.Data;
            }
            else
            {
                throw new Exception(response.Message);
            }
        }

        /// <summary>
        /// Removes the given team from the given ladder through a bodiless POST and returns the
        /// envelope unchanged.
        /// </summary>
        public async Task<GenericApiModel> PlayerRemoveFromLadder(int ladderId, int teamId)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.CurrentLadder.Methods.PlayerRemoveFromLadder(ladderId, teamId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        /// <summary>
        /// Same flow as PlayerRemoveFromLadder, aimed at the endpoint for a temporary leave.
        /// </summary>
        public async Task<GenericApiModel> TemporaryLeaveLadder(int ladderId, int teamId)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.CurrentLadder.Methods.TemporaryLeaveLadder(ladderId, teamId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }


        #endregion

        #region join_Ladder

        /// <summary>
        /// Lists the ladders open to join. Data is typed as IList&lt;VmLadderInfo&gt; inside the V2
        /// envelope, so no second parse is needed; failures throw instead of returning an empty
        /// list.
        /// </summary>
        public async Task<IList<VmLadderInfo>> GetLaddersToJoin()
        {
            var response = new GenericApiModelV2<IList<VmLadderInfo>>();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.JoinLadder.Methods.GetLaddersToJoin());

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);

            }


            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<IList<VmLadderInfo>>>(responseRaw);
            }
            else
            {
                throw new Exception("Something went wrong, please try again.");
            }

            if (response.IsSuccessStatusCode)
            {
                return response.Data;
            }
            else
            {
                throw new Exception(response.Message);
            }
        }

        /// <summary>
        /// Returns a ladder's rules as plain strings, one per list item, with the same throwing
        /// policy as GetLaddersToJoin.
        /// </summary>
        public async Task<IList<string>> GetLadderRules(int ladderId)
        {
            var response = new GenericApiModelV2<IList<string>>();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.JoinLadder.Methods.GetLadderRules(ladderId));

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);

            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<IList<string>>>(responseRaw);
            }
            else
            {
                throw new Exception("Something went wrong, please try again.");
            }

            if (response.IsSuccessStatusCode)
            {
                return response.Data;
            }
            else
            {
                throw new Exception(response.Message);
            }
        }

        /// <summary>
        /// Returns the whole typed envelope instead of unwrapping it, so the caller reads both the
        /// flag and JoinLadderResponse. A null partnerId is passed on to the path builder as is.
        /// </summary>
        public async Task<GenericApiModelV2<JoinLadderResponse>> JoinLadder(int ladderId, int? partnerId)
        {
            var response = new GenericApiModelV2<JoinLadderResponse>();


            var client = GetHttpClient(userCredentials: true);
            // How a null partnerId appears in the URL is decided by JoinLadder in
            // RestServiceConstants.
            var resposne = await client.PostAsync(RestServiceConstants.Services.JoinLadder.Methods.JoinLadder(ladderId, partnerId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<JoinLadderResponse>>(responseRaw);
            }

            // Any status other than 401 or 200 returns the blank envelope created at the start.
            return response;
        }

        /// <summary>
        /// Variant of JoinLadder for ladders that charge a fee: the filter object is sent as a JSON
        /// body, and the typed envelope is returned in the same way.
        /// </summary>
        public async Task<GenericApiModelV2<JoinLadderResponse>> JoinLadderWithFee(JoinLadderWithFeeFilter postModel)
        {
            var response = new GenericApiModelV2<JoinLadderResponse>();

            var client = GetHttpClient(userCredentials: true);

            // Serialized with default Newtonsoft settings, so the filter's property names must
            // match what the endpoint expects.
            var modelRaw = JsonConvert.SerializeObject(postModel);
            StringContent content = new StringContent(modelRaw, Encoding.UTF8, "application/json");

            var resposne = await client.PostAsync(RestServiceConstants.Services.JoinLadder.Methods.JoinLadderWithFee(), content);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<JoinLadderResponse>>(responseRaw);
            }

            return response;
        }

        #endregion

        #region Match_Proposals
        /// <summary>
        /// Lists pending match proposals from the typed envelope, throwing on an error status or on
        /// a failing envelope.
        /// </summary>
        public async Task<IList<MatchProposalsDto>> GetMatchProposals()
        {
            var response = new GenericApiModelV2<IList<MatchProposalsDto>>();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.MatchProposals.Methods.GetMatchProposals());

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);

            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<IList<MatchProposalsDto>>>(responseRaw);
            }
            else
            {
                throw new Exception("Something went wrong, please try again.");
            }

            if (response.IsSuccessStatusCode)
            {
                return response.Data;
            }
            else
            {
                throw new Exception(response.Message);
            }
        }

        /// <summary>
        /// Accepts a proposal for the given team through a bodiless POST; the envelope comes back
        /// unchanged and is not checked here.
        /// </summary>
        public async Task<GenericApiModel> AcceptProposal(int challengeId, int teamId)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.MatchProposals.Methods.AcceptProposal(challengeId, teamId), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        /// <summary>
        /// Loads the data needed before accepting a proposal, as a typed DTO, with the same
        /// throwing policy as GetMatchProposals.
        /// </summary>
        public async Task<AcceptMatchProposalsDto> GetAcceptMatchProposals(int challengeId)
        {
            var response = new GenericApiModelV2<AcceptMatchProposalsDto>();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.MatchProposals.Methods.GetAcceptMatchProposals(challengeId));

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);

            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<AcceptMatchProposalsDto>>(responseRaw);
            }
            else
            {
                throw new Exception("Something went wrong, please try again.");
            }

            if (response.IsSuccessStatusCode)
            {
                return response.Data;
            }
            else
            {
                throw new Exception(response.Message);
            }
        }

        /// <summary>
        /// Confirms acceptance using the chosen spot value, typically one picked from the
        /// GetAcceptMatchProposals data; the envelope is returned unchanged.
        /// </summary>
        public async Task<GenericApiModel> AcceptMatchProposal(int challengeId, int spot)
        {
            var response = new GenericApiModel();

            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.PostAsync(RestServiceConstants.Services.MatchProposals.Methods.AcceptMatchProposal(challengeId, spot), null);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }
        #endregion


        #region My_Profile

        /// <summary>
        /// Uses the string-Data envelope and parses Data a second time into the editable profile
        /// model; on any failure it returns null instead of throwing.
        /// </summary>
        public async Task<VmMemberPortalUserProfileUpdate> GetMyProfile()
        {

            var response = new GenericApiModel();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.MyProfile.Methods.GetMyProfile());

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            if (response.IsSuccessStatusCode)
            {
                // The same model type is later posted back by UpdateMyProfile, so a fetched
                // profile can be edited and sent back unchanged in shape.
                var model = JsonConvert.DeserializeObject<VmMemberPortalUserProfileUpdate>(response.Data);
                return model;
            }

            // Null covers both an error status and an envelope that reports failure.
            return null;
        }

        /// <summary>
        /// Posts the profile model as a JSON body and returns the server's envelope; validation
        /// messages, if any, come back in that envelope.
        /// </summary>
        public async Task<GenericApiModel> UpdateMyProfile(VmMemberPortalUserProfileUpdate model)
        {

            var response = new GenericApiModel();


            var client = GetHttpClient(userCredentials: true);

            var modelRaw = JsonConvert.SerializeObject(model);
            StringContent content = new StringContent(modelRaw, Encoding.UTF8, "application/json");

            var resposne = await client.PostAsync(RestServiceConstants.Services.MyProfile.Methods.UpdateMyProfile(), content);

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);

            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            return response;
        }

        #endregion

        #region all_payments

        /// <summary>
        /// Returns the typed envelope holding the payment list, leaving the success check to the
        /// caller.
        /// </summary>
        public async Task<GenericApiModelV2<IList<TransactionDto>>> GetAllPayments()
        {

            var response = new GenericApiModelV2<IList<TransactionDto>>();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.Payment.Methods.GetAllPayments());

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<IList<TransactionDto>>>(responseRaw);
                // Returns early with the deserialized envelope; the final return below is reached
                // only for statuses other than 401 or 200.
                return response;
            }

            return response;
        }

        /// <summary>
        /// Looks up a receipt link for the given stripeChargeId; Data is the link as a string
        /// inside the typed envelope, returned without checking its flag.
        /// </summary>
        public async Task<GenericApiModelV2<string>> GetReceiptUrlByChargeId(string stripeChargeId)
        {

            var response = new GenericApiModelV2<string>();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.Payment.Methods.GetReceiptUrlByChargeId(stripeChargeId));

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);
            }

            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModelV2<string>>(responseRaw);
                return response;
            }

            return response;
        }

        #endregion



        #region ForPublics 

        /// <summary>
        /// Searches members for one organisation and cost type, filtered by filterValue and leaving
        /// out those listed in exceptUsers; all four values go into the path. Every exception
        /// except UnauthorizedRequestException is caught by the exception filter, so only a
        /// rejected login reaches the caller and all other failures give an empty list.
        /// </summary>
        public async Task<IList<VmMemberToPlayWith>> GetMembersToPlayWith(int orgId, long costTypeId, string filterValue, string exceptUsers)
        {

            // The try block also covers GetAsync, so network errors end in the empty list instead
            // of propagating, which the other getters do not do.
            try
            {
                var response = new GenericApiModel();


                var client = GetHttpClient(userCredentials: true);
                var resposne = await client.GetAsync(RestServiceConstants.Services.PublicMembers.Methods.GetMembersToPlayWith(orgId, costTypeId, filterValue, exceptUsers));

                if (resposne.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new UnauthorizedRequestException(resposne.ReasonPhrase);

                }


                if (resposne.StatusCode == HttpStatusCode.OK)
                {
                    var responseRaw = await resposne.Content.ReadAsStringAsync();
                    response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
                }

                if (response.IsSuccessStatusCode)
                {
                    var list = JsonConvert.DeserializeObject<IList<VmMemberToPlayWith>>(response.Data);
                    return list;
                }

            }
            catch (Exception ex) when (!(ex is UnauthorizedRequestException))
            {
            }

            // Reached after a swallowed exception, a status other than 200, or an envelope that
            // reports failure.
            return new List<VmMemberToPlayWith>();

        }




        #endregion


        #region RecentMatches
        /// <summary>
        /// Loads the player's recent matches through the string-Data envelope, returning an empty
        /// list when the request or the envelope does not succeed.
        /// </summary>
        public async Task<IList<MyRecentMatchesDto>> GetPlayerRecentMatches()
        {

            var response = new GenericApiModel();


            var client = GetHttpClient(userCredentials: true);
            var resposne = await client.GetAsync(RestServiceConstants.Services.RecentMatches.Methods.GetPlayerRecentMatches());

            if (resposne.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedRequestException(resposne.ReasonPhrase);

            }


            if (resposne.StatusCode == HttpStatusCode.OK)
            {
                var responseRaw = await resposne.Content.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<GenericApiModel>(responseRaw);
            }

            if (response.IsSuccessStatusCode)
            {
                var list = JsonConvert.DeserializeObject<IList<MyRecentMatchesDto>>(response.Data);
                return list;
            }
            else
            {
                // Same ambiguity as the other list getters: no recent matches and a failed request
                // both yield this empty list.
                return new List<MyRecentMatchesDto>();
            }
        }
        #endregion

        #endregion
    }

}
