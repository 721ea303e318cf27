/*
 * Wraps the team-management endpoints of a remote JSON API. Each public method serializes its
 * request object with Json.NET, POSTs it to the configured base URL plus a fixed relative path,
 * and maps the HTTP result back to a typed value. Every call builds and disposes its own
 * HttpClient, so the only state shared between calls is the base URL and timeout fixed in the
 * constructor, and no call order is required. The synchronous methods block on .Result, while
 * GetTeamAsync and ResetMemberPasswordAsync give task-based access. On failure, some methods
 * return null or false, some throw UpsApiException built from the error body, and some throw
 * HttpRequestException.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UPSClient_PCL.Models;
using UPSClient_PCL.src.Errors;
using UPSClient_PCL.src.Models.Members;
using UPSClient_PCL.src.Util;


namespace UPSClient_PCL.src
{
    /// <summary>
    /// Holds only values set in the constructor, so one instance can serve any number of calls.
    /// </summary>
    public sealed class TeamClient
    {
        /// <summary>
        /// Relative paths that are appended to m_ApiUrl by plain concatenation. They carry no
        /// leading slash, which is why the constructor makes sure the base ends in one.
        /// </summary>
        private const string GetTeamMembersInfoPath = "Team/GetTeamMembersInfo";
        private const string AddNewTeamMemberPath = "Team/AddMember";
        private const string RemoveTeamMemberPath = "Team/RemoveTeamMember";
        private const string UpdateTeamMemberPath = "Team/UpdateMember";
        private const string ResetTeamMemberPasswordPath = "Team/ResetTeamMemberPassword";
        /// <summary>
        /// Used by IsUserInAnotherTeam, whose request type is CanBeInvitedRequest.
        /// </summary>
        private const string CanBeInvitedPath = "Team/IsUserInAnotherTeam";
        private const string SendTeamInvitationPath = "Team/SendTeamInvitation";
        /// <summary>
        /// Seconds for HttpClient.Timeout. Zero or a negative value leaves the HttpClient default
        /// of 100 seconds in place.
        /// </summary>
        private int m_TimeOutInSeconds;
        /// <summary>
        /// Default base used when the constructor gets no apiUrl. It already ends in a slash, so
        /// the constructor leaves it alone.
        /// </summary>
        private readonly string m_ApiUrl = "https://www.taskportal.example/ups/api/";
        /// <summary>
        /// Both arguments are optional: new TeamClient() posts to the default base with the
        /// HttpClient default timeout.
        /// </summary>
        public TeamClient(string apiUrl = null, int timeOutInSeconds = 0)
        {
            if (apiUrl != null)
            {
                m_ApiUrl = apiUrl;
                // Appends a slash when it is missing so the path constants join cleanly. A base
                // ending in /api becomes /api/, and AddNewTeamMember then posts to
                // /api/Team/AddMember. An empty string becomes a single slash.
                if (!m_ApiUrl.EndsWith("/", StringComparison.Ordinal))
                {
                    m_ApiUrl += "/";
                }
            }
            m_TimeOutInSeconds = timeOutInSeconds;
        }
        /// <summary>
        /// Returns the deserialized team on a success status and null in every other case. That
        /// covers a failure status, a network error or timeout surfacing from .Result, and a body
        /// Json.NET cannot parse, because the outer catch swallows every exception.
        /// </summary>
        public GetTeamMembersInfoResponse GetTeam(GetTeamMembersInfoRequest request)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8,
                        "application/json");
                    if (m_TimeOutInSeconds > 0)
                    {
                        // TimeSpan normalizes the seconds argument, so 90 gives 1 minute 30
                        // seconds. The timeout has to be set here, before PostAsync, because
                        // HttpClient refuses changes once a request has started.
                        client.Timeout = new TimeSpan(0, 0, m_TimeOutInSeconds);
                    }
                    // .Result blocks the caller until the response arrives and rethrows any fault
                    // wrapped in AggregateException.
                    var result = client.PostAsync(m_ApiUrl + GetTeamMembersInfoPath, content).Result;
                    if (result.IsSuccessStatusCode)
                    {
                        return JsonConvert.DeserializeObject<GetTeamMembersInfoResponse>(result.Content.ReadAsStringAsync().Result);
                    }
                    switch (result.StatusCode)
                    {
                        case System.Net.HttpStatusCode.BadRequest:
                        case System.Net.HttpStatusCode.Unauthorized:
                        case System.Net.HttpStatusCode.PaymentRequired:
                        case System.Net.HttpStatusCode.Forbidden:
                            break;
                    }
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Runs the blocking GetTeam on a thread-pool thread. Because GetTeam catches everything,
        /// the task completes with null instead of faulting when the request fails.
        /// </summary>
        public Task<GetTeamMembersInfoResponse> GetTeamAsync(GetTeamMembersInfoRequest request)
        {
            return Task.Run(() =>
            {
                return GetTeam(request);
            });
        }
        /// <summary>
        /// On success, returns MemberInfo from the parsed AddMemberResponse. On a failure status it
        /// throws UpsApiException when the body parses as UpsApiErrorResponse, and returns null
        /// when it does not. Network errors and timeouts are not caught and escape from .Result as
        /// AggregateException.
        /// </summary>
        public GetTeamMembersInfoResponse.TeamMemberInfo AddNewTeamMember(AddMemberRequest request)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8,
                    "application/json");
                if (m_TimeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, m_TimeOutInSeconds);
                }
                var result = client.PostAsync(m_ApiUrl + AddNewTeamMemberPath, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<AddMemberResponse>(result.Content.ReadAsStringAsync().Result).MemberInfo;
                }
                // Parsing the error body sits inside this try so that a Json.NET failure lands in
                // the empty catch below, and the method goes on to its final return.
                try
                {
                    throw new UpsApiException(JsonConvert.DeserializeObject<UpsApiErrorResponse>(result.Content.ReadAsStringAsync().Result));
                }
                catch (UpsApiException)
                {
                    // This catch must stay ahead of catch (Exception). It rethrows the
                    // UpsApiException just built, which the general catch would otherwise swallow.
                    throw;
                }
                catch (Exception)
                {

                }
                switch (result.StatusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                    case System.Net.HttpStatusCode.Unauthorized:
                    case System.Net.HttpStatusCode.PaymentRequired:
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns normally on a success status. Throws UpsApiException when the error body parses,
        /// and otherwise HttpRequestException.
        /// </summary>
        public void RemoveTeamMember(RemoveTeamMemberRequest request)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8,
                    "application/json");
                if (m_TimeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, m_TimeOutInSeconds);
                }
                // Transport failures are not caught here, so they surface as AggregateException
                // rather than as the exceptions described above.
                var result = client.PostAsync(m_ApiUrl + RemoveTeamMemberPath, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    return;
                }
                try
                {
                    throw new UpsApiException(JsonConvert.DeserializeObject<UpsApiErrorResponse>(result.Content.ReadAsStringAsync().Result));
                }
                catch (UpsApiException)
                {
                    throw;
                }
                catch (Exception)
                {

                }
                switch (result.StatusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                    case System.Net.HttpStatusCode.Unauthorized:
                    case System.Net.HttpStatusCode.PaymentRequired:
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                // Success already returned above, so this line is reached only with a failure
                // status whose body did not parse, and it throws in every such case.
                result.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Follows the same flow as AddNewTeamMember against Team/UpdateMember. It returns
        /// TeamMemberInfo from the parsed UpdateTeamMemberResponse on success, throws
        /// UpsApiException for a parseable error body, and returns null otherwise.
        /// </summary>
        public GetTeamMembersInfoResponse.TeamMemberInfo UpdateTeamMember(UpdateTeamMemberRequest request)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8,
                    "application/json");
                if (m_TimeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, m_TimeOutInSeconds);
                }
                var result = client.PostAsync(m_ApiUrl + UpdateTeamMemberPath, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<UpdateTeamMemberResponse>(result.Content.ReadAsStringAsync().Result).TeamMemberInfo;
                }
                try
                {
                    throw new UpsApiException(JsonConvert.DeserializeObject<UpsApiErrorResponse>(result.Content.ReadAsStringAsync().Result));
                }
                catch (UpsApiException)
                {
                    throw;
                }
                catch (Exception)
                {

                }
                switch (result.StatusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                    case System.Net.HttpStatusCode.Unauthorized:
                    case System.Net.HttpStatusCode.PaymentRequired:
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                return null;
            }
        }

        /// <summary>
        /// Blocking counterpart of ResetMemberPasswordAsync. It unwraps TeamMemberInfo from the
        /// response and also parses the error body, so a parseable error throws UpsApiException and
        /// any other failure status gives null.
        /// </summary>
        public GetTeamMembersInfoResponse.TeamMemberInfo ResetMemberPassword(ResetMemberPasswordRequest request)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8,
                    "application/json");
                if (m_TimeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, m_TimeOutInSeconds);
                }
                var result = client.PostAsync(m_ApiUrl + ResetTeamMemberPasswordPath, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<ResetMemberPasswordResponse>(result.Content.ReadAsStringAsync().Result).TeamMemberInfo;
                }
                try
                {
                    throw new UpsApiException(JsonConvert.DeserializeObject<UpsApiErrorResponse>(result.Content.ReadAsStringAsync().Result));
                }
                catch (UpsApiException)
                {
                    throw;
                }
                catch (Exception)
                {

                }
                switch (result.StatusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                    case System.Net.HttpStatusCode.Unauthorized:
                    case System.Net.HttpStatusCode.PaymentRequired:
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                return null;
            }
        }
        /// <summary>
        /// Awaits the POST instead of blocking and returns the whole ResetMemberPasswordResponse,
        /// not just its TeamMemberInfo. It never reads the error body, so every failure status
        /// yields null. Network errors fault the returned task, and awaiting it rethrows them
        /// unwrapped.
        /// </summary>
        public async Task<ResetMemberPasswordResponse> ResetMemberPasswordAsync(ResetMemberPasswordRequest request)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8,
                    "application/json");
                if (m_TimeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, m_TimeOutInSeconds);
                }
                var result = await client.PostAsync(m_ApiUrl + ResetTeamMemberPasswordPath, content);
                if (result.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<ResetMemberPasswordResponse>(result.Content.ReadAsStringAsync().Result);
                }
                switch (result.StatusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                    case System.Net.HttpStatusCode.Unauthorized:
                    case System.Net.HttpStatusCode.PaymentRequired:
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the JSON boolean from the body. An error status throws HttpRequestException, so
        /// false means the user is in no other team.
        /// </summary>
        public bool IsUserInAnotherTeam(CanBeInvitedRequest request)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8,
                    "application/json");
                if (m_TimeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, m_TimeOutInSeconds);
                }
                var result = client.PostAsync(m_ApiUrl + CanBeInvitedPath, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    // A body that JsonConvert cannot turn into a bool makes it throw, and that
                    // exception propagates to the caller.
                    return JsonConvert.DeserializeObject<bool>(result.Content.ReadAsStringAsync().Result);
                }
                switch (result.StatusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                    case System.Net.HttpStatusCode.Unauthorized:
                    case System.Net.HttpStatusCode.PaymentRequired:
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                result.EnsureSuccessStatusCode();
                return false;
            }
        }

        /// <summary>
        /// Returns the boolean the server sends on success and false on any failure status, so
        /// false does not tell a declined invitation apart from an HTTP error. Transport failures
        /// are not caught and arrive as AggregateException.
        /// </summary>
        public bool SendTeamInvitation(SendTeamInvitationRequest request)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8,
                    "application/json");
                if (m_TimeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, m_TimeOutInSeconds);
                }
                var result = client.PostAsync(m_ApiUrl + SendTeamInvitationPath, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<bool>(result.Content.ReadAsStringAsync().Result);
                }
                switch (result.StatusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                    case System.Net.HttpStatusCode.Unauthorized:
                    case System.Net.HttpStatusCode.PaymentRequired:
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                return false;
            }
        }
    }
}
