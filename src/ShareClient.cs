/*
 * Talks to a file-sharing service. It posts JSON requests to paths under an API base and builds
 * browser links under a separate site base. Each posting method creates its own HttpClient,
 * applies the constructor timeout when it is positive, and blocks until the reply arrives. The
 * share and lookup methods catch every exception and return false or null, so a network error and
 * a negative answer look the same to the caller. GetShareViewUrl and GetOpenShareUrlPath return
 * strings without sending anything.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using UPSClient_PCL.Models;
using UPSClient_PCL.Models.Share;
using UPSClient_PCL.src.Models.Share;

namespace UPSClient_PCL.src
{
    public class ShareClient
    {

        /// <summary>
        /// Base for the JSON posts. Each path constant is appended to it directly.
        /// </summary>
        private readonly string _apiUrl = "https://www.plan-service.example/ups/api/";
        /// <summary>
        /// Base for links given to users. Only GetShareViewUrl uses it.
        /// </summary>
        private readonly string _upsUrl = "https://www.plan-service.example/ups/";
        private const string SharePath = "Share/SendEmail";
        private const string IsFileSharedWithPath = "Share/IsFileSharedWith";
        private const string GetSharedFileInfoPath = "Share/GetSharedFileInfo";
        /// <summary>
        /// Returned as is by GetOpenShareUrlPath, with no base joined on.
        /// </summary>
        private const string OpenSharePath = "Share/OpenShare";
        private const string OpenShareViewPath = "Share/View";
        private const string ShareViewApiPath = "Share/ShareView";
        private int _timeOutInSeconds;

        /// <summary>
        /// apiUrl replaces the default when it is non-null, and upsUrl only when it is non-empty.
        /// Each gets a trailing "/" when missing so the relative paths join onto it.
        /// </summary>
        public ShareClient(string apiUrl = null, string upsUrl = null, int timeOutInSeconds = 0)
        {
            if (apiUrl != null)
            {
                _apiUrl = apiUrl;
                if (!_apiUrl.EndsWith("/", StringComparison.Ordinal))
                {
                    _apiUrl = _apiUrl + "/";
                }
            }

            if (!string.IsNullOrEmpty(upsUrl))
            {
                _upsUrl = upsUrl;
                if (!_upsUrl.EndsWith("/", StringComparison.Ordinal))
                {
                    _upsUrl = _upsUrl + "/";
                }
            }
            _timeOutInSeconds = timeOutInSeconds;
        }

        /// <summary>
        /// A false body, a failure status and any exception all give false.
        /// </summary>
        public bool Share(ShareRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                try
                {
                    // GetResult rethrows the original exception instead of an AggregateException,
                    // but the catch below treats every exception alike.
                    HttpResponseMessage response = client.PostAsync(_apiUrl + SharePath, content).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        // The body is expected to be a bare JSON true or false. A body that does
                        // not parse as a bool throws and is caught as false.
                        var responseObj = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        return responseObj;
                    }
                }
                catch(System.Exception)
                {
                    return false;
                }
               
                return false;
            }
        }

        /// <summary>
        /// As with Share, a failure status with no exception is reported as false.
        /// </summary>
        public bool IsFileSharedWith(string email, string token, string fileId, string toEmail)
        {
            // Builds the request from its arguments and reports whether fileId is shared with
            // toEmail. No argument is checked before sending.
            using (HttpClient client = new HttpClient())
            {
                IsFileSharedWithRequest request = new IsFileSharedWithRequest(){Email = email, Token = token, FileId = fileId, ToEmail = toEmail};
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                try
                {
                    HttpResponseMessage response = client.PostAsync(_apiUrl + IsFileSharedWithPath, content).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var responseObj = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        return responseObj;
                    }
                }
                catch (System.Exception)
                {
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the fields copied by Convert, or null after a failed status or any exception. A
        /// null reply body also ends as null, because Convert throws on it and the catch handles
        /// that.
        /// </summary>
        public SharedFileInfoModel GetSharedFileInfo(string externalId, string email, string token)
        {
            using (HttpClient client = new HttpClient())
            {
                GetSharedFileInfoRequest request = new GetSharedFileInfoRequest()
                {
                    ExternalId = externalId,
                    Email = email,
                    Token = token
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                try
                {
                    HttpResponseMessage response = client.PostAsync(_apiUrl + GetSharedFileInfoPath, content).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var result = response.Content.ReadAsStringAsync().Result;
                        var responseObj = JsonConvert.DeserializeObject<GetSharedFileInfoResponse>(result);
                        return Convert(responseObj);
                    }
                }
                catch (System.Exception)
                {
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Gives only the relative path, for a caller to join to its own base.
        /// </summary>
        public string GetOpenShareUrlPath()
        {
            return OpenSharePath;
        }

        /// <summary>
        /// Copies three fields of the reply into the model returned to callers.
        /// </summary>
        private SharedFileInfoModel Convert(GetSharedFileInfoResponse response)
        {
            SharedFileInfoModel result = new SharedFileInfoModel()
            {
                ToEmail = response.ToEmail,
                FromEmail = response.FromEmail,
                Drive365FileId = response.Drive365FileId
            };
            return result;
        }

        /// <summary>
        /// The view name is Base64 encoded from UTF-8 so that spaces and other non-ASCII characters
        /// survive in the query string. For example, "Gantt" becomes "R2FudHQ=". That value and
        /// the file id are URL-escaped, so a "+" or "=" reaches the server as is. viewType is not
        /// checked and may be empty.
        /// </summary>
        public string GetShareViewUrl(string viewType, string viewName, string drive365FileId)
        {
            // Empty strings are rejected as well as null, both with ArgumentNullException.
            if(string.IsNullOrEmpty(viewName))
            {
                throw new ArgumentNullException("viewName");
            }

            if(string.IsNullOrEmpty(drive365FileId))
            {
                throw new ArgumentNullException("drive365FileId");
            }

            var encoding = System.Text.Encoding.UTF8;
            byte[] textAsBytes = encoding.GetBytes(viewName);
            string viewNameB64 = System.Convert.ToBase64String(textAsBytes);
            // With viewType "Board" the link has the form _upsUrl + "Share/View/Board/?f=" +
            // escaped id + "&v=" + escaped name. An empty viewType gives "Share/View//?f=".
            string url = $"{_upsUrl}{OpenShareViewPath}/{viewType}/?f={Uri.EscapeDataString(drive365FileId)}&v={Uri.EscapeDataString(viewNameB64)}";

            return url;
        }

        /// <summary>
        /// Rejects a null or empty email, token, toEmails, viewType or drive365FileId, then packs
        /// every argument into a ShareViewRequest for the overload below. message, viewName,
        /// projectName and appCode are sent as given, even when null or empty.
        /// </summary>
        public bool ShareView(string email, string token, string toEmails, string message, string viewType, string viewName, string drive365FileId, string projectName, string appCode)
        {
            if(string.IsNullOrEmpty(email))
            {
                throw new ArgumentNullException("email");
            }

            if (string.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException("token");
            }

            if (string.IsNullOrEmpty(toEmails))
            {
                throw new ArgumentNullException("toEmails");
            }

            if (string.IsNullOrEmpty(viewType))
            {
                throw new ArgumentNullException("viewType");
            }

            if (string.IsNullOrEmpty(drive365FileId))
            {
                throw new ArgumentNullException("drive365FileId");
            }

            ShareViewRequest shareViewRequest = new ShareViewRequest(){
                Email = email,
                Token = token,
                ToEmails = toEmails,
                Message = message,
                FileId = drive365FileId,
                ProjectName = projectName,
                ViewType = viewType,
                ViewName = viewName,
                AppCode = appCode
                };

                return ShareView(shareViewRequest);
        }

        /// <summary>
        /// Posts to the ShareView path and reads a bare JSON bool. A failed status and any
        /// exception both return false.
        /// </summary>
        public bool ShareView(ShareViewRequest shareViewRequest)
        {
            using (HttpClient client = new HttpClient()){
                var content = new StringContent(JsonConvert.SerializeObject(shareViewRequest), Encoding.UTF8, "application/json");
                if (_timeOutInSeconds > 0){
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                try{
                    HttpResponseMessage response = client.PostAsync(_apiUrl + ShareViewApiPath, content).GetAwaiter().GetResult();
                    if(response.IsSuccessStatusCode){
                        var responseObj = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        return responseObj;
                    }
                    return false;
                }
                catch(System.Exception){
                    return false;
                }
            }
        }
    }
}
