/*
 * Fetches survey details by posting an email and token as JSON to a portal address and parsing the
 * reply. One HttpClient with a 30-second default timeout serves every call. The credentials come
 * either from the provider given at construction or from the caller. Any failure after the
 * argument checks returns null.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UPSClient_PCL.src.Models;
using System.Text;

namespace UPSClient_PCL.src
{
    public sealed class SurveyClient
    {
        private readonly HttpClient _httpClient;
        private AbstractUserInformationProvider _userInformationProvider;

        /// <summary>
        /// A null timeout means 30 seconds. The provider may be null, but then only the overload
        /// that takes explicit credentials can be used.
        /// </summary>
        public SurveyClient(AbstractUserInformationProvider userInformationProvider = null, TimeSpan? timeout = null)
        {
            _userInformationProvider = userInformationProvider;
            _httpClient = new HttpClient
            {
                Timeout = timeout ?? TimeSpan.FromSeconds(30)
            };
        }

        /// <summary>
        /// Reads UpsEmail and UpsToken from the provider on each call and throws
        /// NullReferenceException when no provider was given.
        /// </summary>
        public Task<GetSurveyDetailsResponse> GetSurveyDetailsResponseAsync()
        {
            if (_userInformationProvider == null)
            {
                throw new NullReferenceException("_userInformationProvider");
            }

            return GetSurveyDetailsResponseAsync(_userInformationProvider.UpsEmail, _userInformationProvider.UpsToken);
        }

        /// <summary>
        /// Empty arguments throw before the try block, so the caller sees ArgumentNullException for
        /// them instead of null.
        /// </summary>
        public async Task<GetSurveyDetailsResponse> GetSurveyDetailsResponseAsync(string email, string token)
        {
            if (string.IsNullOrEmpty(email))
            {
                throw new ArgumentNullException(nameof(email));
            }

            if (string.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException(nameof(token));
            }

            try
            {
                string responseContent = null;

                StringContent content = new StringContent(JsonConvert.SerializeObject(new GetSurveyDetailsRequest()
                {
                    Email = email,
                    Token = token,
                }), Encoding.UTF8, "application/json");

                using (HttpResponseMessage request = await _httpClient.PostAsync(TgfUrls.Portal.GetSurveyDetails, content))
                {
                    // A failed status throws here, and the catch below turns that into a null
                    // result.
                    request.EnsureSuccessStatusCode();
                    responseContent = await request.Content.ReadAsStringAsync();
                }

                GetSurveyDetailsResponse response = JsonConvert.DeserializeObject<GetSurveyDetailsResponse>(responseContent);

                return response;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
