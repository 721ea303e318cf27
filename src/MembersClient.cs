/*
 * Calls the members endpoints of a remote API. Each method serializes its request to JSON, POSTs
 * it synchronously to the base URL plus a relative path, and deserializes the typed reply on a 2xx
 * status. The base URL and timeout are set once by the constructor and shared by all calls. Any
 * non-success status returns null. GetOrganizationMembers also turns every exception into null,
 * while the other two methods let transport and parsing errors propagate.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using UPSClient_PCL.Models;

namespace UPSClient_PCL
{
    public class MembersClient
    {
        private int _timeOutInSeconds = 0;
        /// <summary>
        /// Default base URL, used when apiUrl is null. It ends in a slash so the relative paths
        /// below append directly.
        /// </summary>
        private readonly string _apiUrl = "https://www.vendor.example/ups/api/";

        private const string GetOrganizationMembersPath = "Members/GetOrganizationMembers";
        private const string AddOrganizationMembersPath = "Members/AddOrganizationMembers";
        private const string SetDivisionsPath = "Members/SetDivisions";

        /// <summary>
        /// A null apiUrl keeps the default. The timeout is stored without validation.
        /// </summary>
        public MembersClient(string apiUrl = null, int timeOutInSeconds = 0)
        {
            if (apiUrl != null)
            {
                _apiUrl = apiUrl;
                
                if (!_apiUrl.EndsWith("/", StringComparison.Ordinal))
                {
                    _apiUrl = _apiUrl + "/";
                }
            }
            // Only values above zero are applied, as a TimeSpan of whole seconds; for example, 45
            // gives 45 seconds.
            _timeOutInSeconds = timeOutInSeconds;
        }

        /// <summary>
        /// Posts the divisions and returns the server's SetDivisionsResponse on 2xx, null on any
        /// other status. Exceptions from the blocking calls reach the caller.
        /// </summary>
        public SetDivisionsResponse SetDivisions(SetDivisionsRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var result = client.PostAsync(_apiUrl + SetDivisionsPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    var response = result.Content.ReadAsStringAsync().Result;

                    // Invalid JSON throws here instead of producing null.
                    return JsonConvert.DeserializeObject<SetDivisionsResponse>(response);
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
        /// Looks up an organization's members. The whole exchange is wrapped, so any failure, from
        /// a timeout to a malformed body, becomes null just like a rejected status.
        /// </summary>
        public MembersResponse GetOrganizationMembers(MembersRequest request)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                    if (_timeOutInSeconds > 0)
                    {
                        client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                    }

                    // A timeout here throws an AggregateException, which the catch below converts
                    // to null.
                    var result = client.PostAsync(_apiUrl + GetOrganizationMembersPath, stringContent).Result;

                    if (result.IsSuccessStatusCode)
                    {
                        var response = result.Content.ReadAsStringAsync().Result;

                        return JsonConvert.DeserializeObject<MembersResponse>(response);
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

            catch (Exception)
            {
                // Callers get the same null for an exception as for a non-success status, and the
                // exception details are not kept.
                return null;
            }
        }

        /// <summary>
        /// Serializes the whole MembersRequest, InsertList included. Returns the MembersResponse on
        /// 2xx and null otherwise, and exceptions propagate.
        /// </summary>
        public MembersResponse AddOrganizationMembers(MembersRequest request)
        {
            using (HttpClient client = new HttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var result = client.PostAsync(_apiUrl + AddOrganizationMembersPath, stringContent).Result;

                if (result.IsSuccessStatusCode)
                {
                    var response = result.Content.ReadAsStringAsync().Result;

                    return JsonConvert.DeserializeObject<MembersResponse>(response);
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
    }
}
