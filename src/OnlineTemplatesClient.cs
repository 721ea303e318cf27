/*
 * Searches an online template service and downloads images, using awaited HttpClient calls instead
 * of blocking ones. Search builds a GET query from the request's text and priority against the
 * base URL fixed at construction, and returns the deserialized list or null. DownloadImage fetches
 * any absolute URL, ignoring the base URL and the timeout, and buffers the body in a MemoryStream.
 * A static list of suggestion terms is shared by all instances.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UPSClient_PCL.Models.OnlineTemplates;

namespace UPSClient_PCL
{
    public class OnlineTemplatesClient
    {
        /// <summary>
        /// Relative search path. Its trailing slash places the query string directly after
        /// "Search/".
        /// </summary>
        private const string GetSubscriptionDetailsPath = "Search/";
        private readonly string _apiUrl = "https://www.vendor.example/onlinetemplatesservice/api/";
        private readonly int _timeOutInSeconds = 0;

        /// <summary>
        /// A null apiUrl keeps the default base. Any other value gets a trailing slash if it lacks
        /// one.
        /// </summary>
        public OnlineTemplatesClient(string apiUrl = null, int timeOutInSeconds = 0)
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
        /// Seven fixed suggestion terms. The list is static, so every instance and every caller
        /// sees the same list, including any changes made to it.
        /// </summary>
        public static List<string> SuggestionList = new List<string>()
        {
            "Construction",
            "Manufacturing",
            "Software",
            "Academia",
            "Marketing",
            "Event Planning",
            "PM Offices",
        };

        public async Task<List<SearchResponseModel>> Search(SearchRequestModel request)
        {
            using (HttpClient client = new HttpClient())
            {
                if (_timeOutInSeconds > 0)
                {
                    client.Timeout = new TimeSpan(0, 0, _timeOutInSeconds);
                }

                var url = _apiUrl + GetSubscriptionDetailsPath;
                // A null Query is sent as an empty string, and the text is percent-escaped, so
                // "event planning" becomes "event%20planning". Priority is inserted in its
                // ToString form without escaping.
                var result = await client.GetAsync($"{url}?query={Uri.EscapeDataString(request.Query ?? string.Empty)}&priority={request.Priority}");

                if (result.IsSuccessStatusCode)
                {
                    var response = await result.Content.ReadAsStringAsync();

                    // A successful reply whose body is not a JSON array of results throws here.
                    return JsonConvert.DeserializeObject<List<SearchResponseModel>>(response);
                }
                else
                {
                    switch (result.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            break;
                    }

                    // Any non-success status returns null, whichever case it matches.
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the body as an in-memory copy, or null on any status other than 200 OK. The
        /// caller owns the returned stream and must dispose of it.
        /// </summary>
        public async Task<MemoryStream> DownloadImage(string url)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                // No timeout is set here, so HttpClient's default applies whatever the constructor
                // was given.
                var stream = await httpClient.GetAsync(url);

                if (stream != null && stream.StatusCode == HttpStatusCode.OK)
                {
                    var memoryStream = new MemoryStream();

                    using (Stream strm = await stream.Content.ReadAsStreamAsync())
                    {
                        // After the copy, the stream's Position sits at the end of the data, so a
                        // reader must rewind it before reading.
                        await strm.CopyToAsync(memoryStream);
                    }

                    return memoryStream;
                }
            }

            return null;
        }
    }
}
