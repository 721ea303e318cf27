using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UPSClient_PCL
{
    /// <summary>
    /// Base of the clients that post a request as JSON and read the JSON reply; any non-success
    /// status gives the default of the reply type.
    /// </summary>
    public class UPSClient
    {
        protected readonly string _apiUrl = "https://www.vendor.example/ups/api/";
        protected int _timeOutInSeconds;
        protected readonly string _appSecret = "YOUR_APP_SECRET";

        public UPSClient(string apiUrl = null, int timeOutInSeconds = 0)
        {
            if (apiUrl != null)
            {
                _apiUrl = apiUrl;

                if (!_apiUrl.EndsWith("/", StringComparison.Ordinal))
                {
                    _apiUrl = _apiUrl + "/";
                }
            }
            _timeOutInSeconds = timeOutInSeconds;
        }

        /// <summary>
        /// The call's timeout takes precedence over the instance's; zero or less in both keeps
        /// HttpClient's own default.
        /// </summary>
        protected async Task<T> RequestResponseAsync<T>(object request, string path, int timeOutInSeconds = 0)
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

                HttpResponseMessage response = await client.PostAsync(_apiUrl + path, content);
                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                }

                return default(T);
            }
        }

        /// <summary>
        /// Blocks the caller; Task.Run keeps the await continuations off its synchronization
        /// context.
        /// </summary>
        protected T RequestResponse<T>(object request, string path, int timeOutInSeconds = 0)
        {
            return Task.Run(async () =>
            {
                return await RequestResponseAsync<T>(request, path, timeOutInSeconds);
            }).Result;
        }
    }
}
