/*
 * Wraps a JSON-over-HTTP division service. Each call builds a request object with the email and
 * token returned by the two delegates, posts it with one shared HttpClient to a path under a
 * single base URI, and parses the JSON reply, whose Errors list decides whether to throw. The
 * delegates must be assigned before any call that runs CheckCredentials. The async methods do the
 * work, and their synchronous twins run them on the thread pool and block for the result. A failed
 * HTTP status returns null, except in RemoveDivisionAsync and SetMembers, which call
 * EnsureSuccessStatusCode and throw.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UPSClient_PCL.Models;
using UPSClient_PCL.src;

namespace UPSClient_PCL.src
{
    public class DivisionsClient
    {
        public DivisionsClient(string apiUrl = null)
        {
            m_HttpClient = new HttpClient();
            if (m_Timeout.TotalMilliseconds > 0)
            {
                m_HttpClient.Timeout = m_Timeout;
            }

            if (!string.IsNullOrEmpty(apiUrl))
            {
                m_ApiUrl = new Uri(apiUrl.EndsWith("/", StringComparison.Ordinal) ? apiUrl : apiUrl + "/");
            }
        }

        /// <summary>
        /// These paths are relative to m_ApiUrl and are only ever passed through GetUriForEndpoint.
        /// </summary>
        public static class Endpoints
        {
            public const string CreateDivision = "/Divisions/Create";
            public const string RemoveDivision = "/Divisions/Remove";
            public const string UpdateDivision = "/Divisions/Update";
            public const string GetDivision = "/Divisions/Get";
            public const string GetDivisionsForTeam = "/Divisions/GetDivisionsForTeam";
            public const string SetMembers = "/Divisions/SetMembers";
            public const string CreateDivisionFolder = "/Divisions/CreateDivisionFolder";
        }

        /// <summary>
        /// One instance serves every request for the life of this object, and HttpClient refuses a
        /// change to Timeout once it has started sending, so the timeout is fixed in the
        /// constructor.
        /// </summary>
        private HttpClient m_HttpClient;
        /// <summary>
        /// Applied only when positive, so a zero here would leave HttpClient's own default timeout
        /// in place.
        /// </summary>
        private TimeSpan m_Timeout = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Replaced in the constructor when apiUrl is given. It must end in "/" for the string
        /// joining in GetUriForEndpoint to produce a path under it.
        /// </summary>
        private readonly Uri m_ApiUrl = new Uri("https://www.plan-service.example/ups/api/");

        private Uri GetUriForEndpoint(string endpoint)
        {
            // The leading slash is trimmed so that the endpoint is appended under the base path
            // rather than replacing it: "/Divisions/Create" becomes
            // ".../ups/api/Divisions/Create". The constructor makes sure the base ends in "/".
            return new Uri(m_ApiUrl.ToString() + endpoint.TrimStart('/'));
        }

        /// <summary>
        /// Invoked once per request while the body is built, so a value that changes between calls
        /// is picked up by the next request.
        /// </summary>
        public DivisionsClient.GetAuthEmailDelegate GetAuthEmail;

        /// <summary>
        /// Read the same way as GetAuthEmail, on every request.
        /// </summary>
        public DivisionsClient.GetAuthTokenDelegate GetAuthToken;

        public delegate string GetAuthEmailDelegate();
        public delegate string GetAuthTokenDelegate();

        /// <summary>
        /// Only checks that both delegates are assigned and names the first missing one. It does
        /// not check the strings they return, which may be null or empty. CreateDivisionFolder
        /// takes credentials as arguments and skips this check.
        /// </summary>
        private void CheckCredentials()
        {
            if (GetAuthEmail == null)
            {
                throw new NullReferenceException("GetAuthEmail");
            }

            if (GetAuthToken == null)
            {
                throw new NullReferenceException("GetAuthToken");
            }
        }

        /// <summary>
        /// Returns the parsed reply when the status succeeds and the reply lists no errors. Listed
        /// errors throw DivisionApiException with the list, and a failed status returns null
        /// without an exception.
        /// </summary>
        public async Task<CreateDivisionResponse> CreateDivisionAsync(string name)
        {
            CheckCredentials();
            var content = new StringContent(JsonConvert.SerializeObject(new CreateDivisionRequest
            {
                Email = GetAuthEmail(),
                Token = GetAuthToken(),
                AppSecret = "YOUR_APP_SECRET",
                Name = name
            }), Encoding.UTF8, "application/json");


            HttpResponseMessage response = await m_HttpClient.PostAsync(GetUriForEndpoint(Endpoints.CreateDivision), content);
            if(response.IsSuccessStatusCode)
            {
                // PostAsync reads the whole body before completing by default, so Result here
                // waits only for decoding the buffered content, not for the network.
                var responseContent = response.Content.ReadAsStringAsync().Result;
                var res = JsonConvert.DeserializeObject<CreateDivisionResponse>(responseContent);
                // Any entry in Errors turns an HTTP success into an exception, so a returned
                // response always has an empty Errors list.
                if(res.Errors.Count > 0)
                {
                    throw new Models.Divisions.DivisionApiException(res.Errors);
                }
                
                return res;
            }
            else
            {
                var statusCode = response.StatusCode;
                switch(statusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        break;
                    case System.Net.HttpStatusCode.PaymentRequired:
                        break;
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
            }

            // Reached only after a failed status, and the caller gets null with no status code.
            return null;
        }

        /// <summary>
        /// Runs the async version on the thread pool and blocks for it, as RemoveDivision does, but
        /// returns the reply, which is null after a failed status. A thrown error arrives wrapped
        /// in AggregateException.
        /// </summary>
        public CreateDivisionResponse CreateDivision(string name)
        {
            return Task.Run(async () =>
            {
                return await CreateDivisionAsync(name);
            }).Result;
        }

        /// <summary>
        /// An error from the server is thrown as a generic Exception, and a non-success HTTP
        /// status as HttpRequestException.
        /// </summary>
        public async Task RemoveDivisionAsync(int divisionId, RemoveDivisionRequest.FilesActions filesAction)
        {
            CheckCredentials();
            var content = new StringContent(JsonConvert.SerializeObject(new RemoveDivisionRequest
            {
                Email = GetAuthEmail(),
                Token = GetAuthToken(),
                AppSecret = "YOUR_APP_SECRET",
                DivisionId = divisionId,
                FilesAction = filesAction
            }), Encoding.UTF8, "application/json");


            // Awaited, so the caller's thread is free while the request is in flight. The async
            // sibling methods use the same pattern.
            HttpResponseMessage response = await m_HttpClient.PostAsync(GetUriForEndpoint(Endpoints.RemoveDivision), content);
            if(response.IsSuccessStatusCode)
            {
                var responseContent = response.Content.ReadAsStringAsync().Result;
                var res = JsonConvert.DeserializeObject<RemoveDivisionResponse>(responseContent);
                if(res.Errors.Count > 0)
                {
                    // The server's error list is not passed on. Only this fixed message reaches
                    // the caller.
                    throw new Exception("Error while deleting division!");
                }
            }

            else
            {
                var statusCode = response.StatusCode;
                switch(statusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        break;
                    case System.Net.HttpStatusCode.PaymentRequired:
                        break;
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                // With a failed status this call always throws, so the method completes normally
                // only when the status succeeds.
                response.EnsureSuccessStatusCode();
            }
        }

        public void RemoveDivision(int divisionId, RemoveDivisionRequest.FilesActions filesAction)
        {
            // Wait blocks the calling thread, and any failure comes out wrapped in
            // AggregateException. Task.Run keeps the await continuations off the caller's
            // synchronization context.
            Task.Run(() => RemoveDivisionAsync(divisionId, filesAction)).Wait();
        }

        public void UpdateDivision()
        {

        }

        public void AssignMemberToDivision()
        {

        }

        public void UnassignMemberFromDivision(string userEmail, int divisionId)
        {

        }

        public void GetDivision(int divisionId)
        {

        }

        /// <summary>
        /// Sends only the credentials and returns the Divisions array from the reply. Listed errors
        /// throw an Exception with no message, and a failed status returns null.
        /// </summary>
        public async Task<DivisionInformation[]> GetDivisionsForTeamAsync()
        {
            CheckCredentials();
            var content = new StringContent(JsonConvert.SerializeObject(new BaseDivisionRequest()
            {
                Email = GetAuthEmail(),
                Token = GetAuthToken(),
                AppSecret = "YOUR_APP_SECRET"
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await m_HttpClient.PostAsync(GetUriForEndpoint(Endpoints.GetDivisionsForTeam), content);
            if(response.IsSuccessStatusCode)
            {
                var responseContent = response.Content.ReadAsStringAsync().Result;
                var res = JsonConvert.DeserializeObject<GetDivisionsForTeamResponse>(responseContent);
                if(res.Errors.Count > 0)
                {
                    throw new Exception();
                }
                return res.Divisions;
            }
            else
            {
                var statusCode = response.StatusCode;
                switch(statusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        break;
                    case System.Net.HttpStatusCode.PaymentRequired:
                        break;
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
            }

            return null;
        }

        public DivisionInformation[] GetDivisionsForTeam()
        {
            // Task.Run keeps the await continuations off the caller's synchronization context, so
            // a thread with a single-threaded one does not deadlock here.
            return Task.Run(() => GetDivisionsForTeamAsync()).Result;
        }

        /// <summary>
        /// This is synchronous and returns nothing. Errors listed in the reply are thrown as
        /// DivisionApiException, and a failed status as HttpRequestException.
        /// </summary>
        public void SetMembers(int divisionId, string[] emails)
        {
            CheckCredentials();
            var content = new StringContent(JsonConvert.SerializeObject(new SetMembersRequest()
            {
                Email = GetAuthEmail(),
                Token = GetAuthToken(),
                AppSecret = "YOUR_APP_SECRET",
                DivisionId = divisionId,
                MemberEmails = emails
            }), Encoding.UTF8, "application/json");

            // Blocks on Result directly on the calling thread instead of going through Task.Run as
            // the other synchronous methods do.
            HttpResponseMessage response = m_HttpClient.PostAsync(GetUriForEndpoint(Endpoints.SetMembers), content).Result;
            if(response.IsSuccessStatusCode)
            {
                var responseContent = response.Content.ReadAsStringAsync().Result;
                var res = JsonConvert.DeserializeObject<SetMembersResponse>(responseContent);
                // A null reply or a missing Errors list makes the whole expression null, and null
                // > 0 is false, so either case counts as success.
                if(res?.Errors?.Count > 0)
                {
                    throw new Models.Divisions.DivisionApiException(res.Errors);
                }
            }
            else
            {
                var statusCode = response.StatusCode;
                switch(statusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        break;
                    case System.Net.HttpStatusCode.PaymentRequired:
                        break;
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
                response.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Takes email and token as arguments instead of using the delegates, so it works without
        /// them assigned, and it sets no AppSecret. Returns the FolderId from the reply, or null
        /// after a failed status.
        /// </summary>
        public string CreateDivisionFolder(string email, string token, int divisionId)
        {
            CreateDivisionFolderRequest request = new CreateDivisionFolderRequest(){
                Email = email,
                Token = token,
                DivisionId = divisionId
            };

             var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

            // Blocks the calling thread. A transport failure or timeout comes out wrapped in
            // AggregateException.
            HttpResponseMessage response = m_HttpClient.PostAsync(GetUriForEndpoint(Endpoints.CreateDivisionFolder), content).Result;
            if(response.IsSuccessStatusCode)
            {
                var responseContent = response.Content.ReadAsStringAsync().Result;
                CreateDivisionFolderResponse res = JsonConvert.DeserializeObject<CreateDivisionFolderResponse>(responseContent);
                return res.FolderId;
            }
            else
            {
                var statusCode = response.StatusCode;
                switch(statusCode)
                {
                    case System.Net.HttpStatusCode.BadRequest:
                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        break;
                    case System.Net.HttpStatusCode.PaymentRequired:
                        break;
                    case System.Net.HttpStatusCode.Forbidden:
                        break;
                }
            }

            return null;
        }
    }
}
