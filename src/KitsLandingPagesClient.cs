/*
 * Fetches one kit description by app code with a GET to a fixed kits endpoint, choosing between a
 * beta host and a live host at construction. The JSON reply is deserialized into a KitModel, and
 * any status other than 200 OK gives null.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using UPSClient_PCL.Models;

namespace UPSClient_PCL
{
    public class KitsLandingPagesClient
    {
        private int _timeOutInSeconds = 0;
        private readonly string _apiUrl = "";

        private const string BetaApiUrl = "https://beta.vendor.example/kitmanagement/api/kits/";
        private const string LiveApiUrl = "https://www.vendor.example/kitmanagement/api/kits/";

        /// <summary>
        /// useBeta selects the beta host over the live one. The timeout is applied per request, and
        /// only when it is above zero.
        /// </summary>
        public KitsLandingPagesClient(bool useBeta, int timeOutInSeconds = 0)
        {
            if (useBeta)
            {
                _apiUrl = BetaApiUrl;
            }
            else
            {
                _apiUrl = LiveApiUrl;
            }
            _timeOutInSeconds = timeOutInSeconds;
        }

        /// <summary>
        /// Leaves _apiUrl empty and the timeout at zero, so GetStableKit builds its request URL
        /// from the app code alone.
        /// </summary>
        public KitsLandingPagesClient()
        {
        }

        public KitModel GetStableKit(string appCode)
        {
            using (var client = new HttpClient())
            {
                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }
                // The app code is appended unescaped, so "abc" on the live host requests
                // ".../api/kits/abc". The call blocks until the response arrives.
                var status = client.GetAsync(_apiUrl + appCode).Result;

                // Only exactly 200 counts as success. Other 2xx codes, such as 204 NoContent, fall
                // through to null.
                if (status.StatusCode.Equals(HttpStatusCode.OK))
                {
                    var response = status.Content.ReadAsStringAsync().Result;
                    return JsonConvert.DeserializeObject<KitModel>(response);
                }

                var httpCode = status.StatusCode;
                // Every case, default included, just breaks, so the status is not passed on to the
                // caller.
                switch (httpCode)
                {
                    case HttpStatusCode.NoContent:
                        break;
                    case HttpStatusCode.BadRequest:
                        break;
                    default:
                        break;
                }

                return null;
            }
        }
    }
}
