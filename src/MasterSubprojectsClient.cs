/*
 * Posts caller-built subproject requests as JSON to three fixed paths under one base URL and
 * parses the replies. Each method creates and disposes its own HttpClient. The timeout comes from
 * the per-call argument first, then the constructor value, and otherwise stays at HttpClient's
 * default. GetSubprojectsInfo and SaveSubscriptionInfo block on Result, while
 * ShouldRefreshSubprojects awaits. The two reading methods return null after a failed status, and
 * the save throws.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UPSClient_PCL.src.Models.Subprojects;

namespace UPSClient_PCL.src
{
    public class MasterSubprojectsClient
    {
        /// <summary>
        /// Paths are joined by plain string concatenation, so this must end in "/". The constructor
        /// adds the slash to a supplied value.
        /// </summary>
        private readonly string _apiUrl = "https://www.plan-service.example/ups/api/";
        private const string GetSubprojectsInfoPath = "MasterSubprojects/GetSubprojectsInfo";
        private const string SaveSubprojectsInfoPath = "MasterSubprojects/SaveSubprojectsInfo";
        private const string ShouldRefreshSubprojectsPath = "MasterSubprojects/ShouldRefreshSubprojects";
        /// <summary>
        /// Fallback timeout in seconds. Zero or a negative value means no timeout is set from here.
        /// </summary>
        private int _timeOutInSeconds;

        public MasterSubprojectsClient(string apiUrl = null, int timeOutInSeconds = 0)
        {
            if(apiUrl != null)
            {
                _apiUrl = apiUrl;
                if(!_apiUrl.EndsWith("/", StringComparison.Ordinal))
                {
                    _apiUrl = _apiUrl + "/";
                }
            }
            _timeOutInSeconds = timeOutInSeconds;
        }

        /// <summary>
        /// Returns the SubprojectsInfo list from the reply, or null when the status fails.
        /// </summary>
        public List<SubprojectInfoResponse> GetSubprojectsInfo(GetSubprojectsInfoRequest request, int timeOutInSeconds = 0)
        {
            // The client is disposed when the block ends, so no connection is kept between calls.
            using(HttpClient client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                // The per-call value wins. With timeOutInSeconds 5 and a constructor value of 20
                // the request waits 5 seconds, and with 0 it waits 20.
                if(timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, timeOutInSeconds);
                }
                else if(_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                // Blocks the calling thread until the reply arrives. A timeout or transport error
                // surfaces wrapped in AggregateException.
                HttpResponseMessage response = client.PostAsync(_apiUrl + GetSubprojectsInfoPath, content).Result;
                if(response.IsSuccessStatusCode)
                {
                    var responseObj = JsonConvert.DeserializeObject<GetSubprojectsInfoResponse>(response.Content.ReadAsStringAsync().Result);
                    return responseObj.SubprojectsInfo;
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

        /// <summary>
        /// This posts to the SaveSubprojectsInfo path despite the method's name. A failure status
        /// throws HttpRequestException.
        /// </summary>
        public void SaveSubscriptionInfo(SaveSubprojectsInfoRequest request, int timeOutInSeconds = 0)
        {
            using(HttpClient client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                if(timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, timeOutInSeconds);
                }
                else if(_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                HttpResponseMessage response = client.PostAsync(_apiUrl + SaveSubprojectsInfoPath, content).Result;
                if(!response.IsSuccessStatusCode)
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
                    // A failed status always throws here, so the method returns normally only on
                    // success.
                    response.EnsureSuccessStatusCode();
                }
            }
        }

        /// <summary>
        /// Awaits the post inside the using block, so the client stays alive until the reply
        /// arrives. Returns the SubprojectsRefreshList from the reply, or null after a failed
        /// status.
        /// </summary>
        public async Task<List<SubprojectsRefresh>> ShouldRefreshSubprojects(SubprojectRefreshRequest request, int timeOutInSeconds = 0)
        {
            using (HttpClient client = new HttpClient())
            {
                
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                if (timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, timeOutInSeconds);
                }
                else if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }
                HttpResponseMessage response = await client.PostAsync(_apiUrl + ShouldRefreshSubprojectsPath, content);
                if(response.IsSuccessStatusCode)
                {
                    // The body has already been buffered by the awaited post, so Result here does
                    // not wait on the network.
                    var responseObj = JsonConvert.DeserializeObject<SubprojectsRefreshResponse>(response.Content.ReadAsStringAsync().Result);
                    return responseObj.SubprojectsRefreshList;
                }
                else
                {
                    var statusCode = response.StatusCode;
                    switch (statusCode)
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
}
