/*
 * Wraps account endpoints of a remote HTTP API. Each public method serializes its request to JSON,
 * POSTs it to the base URL plus a fixed relative path, and turns the reply into a typed object, a
 * bool or nothing. The base URL and optional timeout are fixed at construction and read by every
 * call, and no other state is kept, so the methods can be called in any order. Each call creates
 * and disposes its own HttpClient and blocks on .Result. A non-success status yields null or
 * false, and transport failures surface as exceptions except in GetTrialDays, which falls back to
 * a default.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UPSClient_PCL
{
    public class AccountClient
    {
        /// <summary>
        /// Relative path that StartTrial posts to. Like the other paths below, it has no leading
        /// slash, so it joins the slash-terminated base URL by plain concatenation.
        /// </summary>
        private const string GetSubscriptionDetailsPath = "Account/StartTrial";
        private const string SignUpPath = "Account/SignUp";
        private const string SignInPath = "Account/SignIn";
        private const string GetTrialDaysPath = "Account/GetTrialDays";
        private const string CreateAndAssignDrive365OrganizationFolderPath = "Account/CreateAndAssignDrive365OrganizationFolder";
        private const string SetMoreDetailsPath = "Account/SetMoreDetails";
        private const string StartBusinessTrialFromStandardTrialPath = "Account/StartBusinessTrialFromStandardTrial";
        private const string StartBusinessTrialPath = "Account/StartBusinessTrial";
        private const string StartBusinessTrialWithDaysPath = "Account/StartBusinessTrialWithDays";
        private const string CancelBusinessTrialPath = "Account/CancelBusinessTrial";
        /// <summary>
        /// Trial length that GetTrialDays returns whenever the server call fails, times out,
        /// returns a non-success status or sends an unreadable body.
        /// </summary>
        private const int STANDARD_TRIAL_DAYS = 14;

        /// <summary>
        /// Default base URL, kept when the constructor gets a null apiUrl. It already ends in the
        /// slash that the path constants rely on.
        /// </summary>
        private readonly string _apiUrl = "https://www.vendor.example/ups/api/";
        /// <summary>
        /// Request timeout in whole seconds. Zero or a negative value leaves HttpClient's own
        /// default timeout in place.
        /// </summary>
        private int _timeOutInSeconds = 0;

        /// <summary>
        /// Keeps the default URL and a zero timeout. A call with no arguments binds here rather
        /// than to the optional-parameter overload, with the same result.
        /// </summary>
        public AccountClient() { }

        /// <summary>
        /// Accepts another base URL and a timeout. A null apiUrl keeps the default.
        /// </summary>
        public AccountClient(string apiUrl = null, int timeOutInSeconds = 0)
        {
            if (apiUrl != null)
            {
                _apiUrl = apiUrl;
                
                if (!_apiUrl.EndsWith("/", StringComparison.Ordinal))
                {
                    _apiUrl = _apiUrl + "/";
                }
            }
            // Stored as given with no range check. Only values above zero are later applied to a
            // client.
            _timeOutInSeconds = timeOutInSeconds;
        }

        /// <summary>
        /// Returns the deserialized StartTrialResponse on any 2xx status and null on any other
        /// status. Network errors and timeouts are thrown out of .Result as an AggregateException.
        /// </summary>
        public StartTrialResponse StartTrial(StartTrialRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                // Every request body in this class is UTF-8 JSON sent with the application/json
                // content type.
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    // The seconds map directly onto a TimeSpan, so 90 gives 1 minute 30 seconds.
                    // It must be set before sending, because HttpClient rejects Timeout changes
                    // after its first request.
                    client.Timeout = new TimeSpan(0,0,_timeOutInSeconds);
                }

                // Blocks the calling thread until the POST completes or fails.
                var result = client.PostAsync(_apiUrl + GetSubscriptionDetailsPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    var response = result.Content.ReadAsStringAsync().Result;

                    // A body that is not valid JSON for this type throws here rather than
                    // producing null.
                    return JsonConvert.DeserializeObject<StartTrialResponse>(response);
                }
                else
                {
                    // The listed statuses only select a branch with no action. Every non-success
                    // status, listed or not, reaches the null return below.
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Asks the server for the trial length in days by posting with no body, and expects a bare
        /// JSON integer such as 30. Any non-success status, exception, timeout or unparseable body
        /// gives STANDARD_TRIAL_DAYS (14) instead. This method therefore does not throw for these
        /// cases and always returns a number.
        /// </summary>
        public int GetTrialDays()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var url = this._apiUrl + GetTrialDaysPath;
                    
                    if (_timeOutInSeconds > 0)
                    {
                        client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                    }

                    // A null content sends the POST with an empty body.
                    var result = client.PostAsync(url, null).Result;

                    if (result.IsSuccessStatusCode)
                    {
                        var response = result.Content.ReadAsStringAsync().Result;

                        // A body of "30" yields 30. A JSON string or object throws, the exception
                        // is caught below, and the method falls back to 14.
                        return JsonConvert.DeserializeObject<int>(response);
                    }
                    else
                    {
                        // The InternalServerError case only breaks, so control leaves the using
                        // block and reaches the fallback return.
                        switch (result.StatusCode)
                        {
                            case HttpStatusCode.InternalServerError:
                                break;
                        }
                    }
                }
            }

            catch
            {

            }

            // Reached after any non-success status and after any exception caught above.
            return STANDARD_TRIAL_DAYS;
        }

        /// <summary>
        /// Same flow as StartTrial against the SignUp path: a typed response on 2xx, null on any
        /// other status, and exceptions from the blocking calls propagate.
        /// </summary>
        public Models.SignUpResponse SignUp(Models.SignUpRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var result = client.PostAsync(_apiUrl + SignUpPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    var response = result.Content.ReadAsStringAsync().Result;

                    // A successful status with a malformed body throws here instead of returning
                    // null.
                    return JsonConvert.DeserializeObject<Models.SignUpResponse>(response);
                }
                else
                {
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Posts the sign-in request and returns the typed SignInResponse on 2xx, null otherwise. A
        /// caller cannot tell a 401 from a 403 through the return value.
        /// </summary>
        public src.Models.SignInResponse SignIn(src.Models.SignInRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                // Blocks until the server answers. A timeout or connection failure surfaces as an
                // AggregateException.
                var result = client.PostAsync(_apiUrl + SignInPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    var response = result.Content.ReadAsStringAsync().Result;

                    return JsonConvert.DeserializeObject<src.Models.SignInResponse>(response);
                }
                else
                {
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Sends the folder request to the organization folder endpoint. Returns the typed response
        /// on success and null on any non-success status.
        /// </summary>
        public UPSWebSite.Api.Models.CreateDrive365FolderResponse CreateAndAssignDrive365OrganizationFolder(UPSWebSite.Api.Models.CreateDrive365FolderRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var result = client.PostAsync(_apiUrl + CreateAndAssignDrive365OrganizationFolderPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    var response = result.Content.ReadAsStringAsync().Result;

                    return JsonConvert.DeserializeObject<UPSWebSite.Api.Models.CreateDrive365FolderResponse>(response);
                }
                else
                {
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Returns nothing, so success and non-success statuses look the same to the caller. Only
        /// transport errors, timeouts and serialization errors surface, as exceptions.
        /// </summary>
        public void SetMoreDetails(src.Models.SetMoreDetailsRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var result = client.PostAsync(_apiUrl + SetMoreDetailsPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    var response = result.Content.ReadAsStringAsync().Result;
                }
                else
                {
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true on any 2xx status without reading the body, and false on any other status.
        /// Exceptions from the blocking call propagate.
        /// </summary>
        public bool StartBusinessTrialFromStandardTrial(src.Models.StartBusinessTrialFromStandardTrialRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                // The status code alone decides the result. Any response body is ignored.
                var result = client.PostAsync(_apiUrl + StartBusinessTrialFromStandardTrialPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Same true/false contract as StartBusinessTrialFromStandardTrial, but with a
        /// BusinessTrialRequest body and its own path.
        /// </summary>
        public bool StartBusinessTrial(src.Models.BusinessTrialRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var result = client.PostAsync(_apiUrl + StartBusinessTrialPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Works like StartBusinessTrial, but also passes trialDays in the query string while the
        /// request object still travels in the body.
        /// </summary>
        public bool StartBusinessTrialWithDays(src.Models.BusinessTrialRequest request, int trialDays)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var path = _apiUrl + StartBusinessTrialWithDaysPath;
                // The number is formatted into the query, so 30 gives
                // ".../Account/StartBusinessTrialWithDays?trialDays=30". The value is not checked,
                // so zero or negative numbers are sent as they are.
                var url = $"{path}?trialDays={trialDays}";
                var result = client.PostAsync(url, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    // Non-success statuses leave the switch and the using block and reach the
                    // false return after it.
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Posts the same BusinessTrialRequest shape to the cancel path. Returns true on 2xx and
        /// false otherwise.
        /// </summary>
        public bool CancelBusinessTrial(src.Models.BusinessTrialRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var result = client.PostAsync(_apiUrl + CancelBusinessTrialPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            // Missing Username or Token
                            break;

                        case HttpStatusCode.Unauthorized:
                            // InvalidUsernameOrToken : Unable to authenticate the user
                            break;

                        case HttpStatusCode.PaymentRequired:
                            // Trial Expired
                            break;

                        case HttpStatusCode.Forbidden:
                            // the request is understood, but it has been refused or access is not allowed
                            break;
                    }

                    return false;
                }
            }
        }
    }
}
