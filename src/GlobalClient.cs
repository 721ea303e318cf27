/*
 * Exposes settings and team migration calls. Each one hands a request object, a relative path and
 * an optional timeout to request helpers inherited from UPSClient, and the constructor forwards
 * the base URL and default timeout to the base class.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UPSClient_PCL.Models;

namespace UPSClient_PCL
{
    public class GlobalClient : UPSClient
    {
        private const string GetSettingsPath = "Global/GetSettings";
        private const string SetSettingsPath = "Global/SetSettings";
        private const string MigratePath = "Global/Migrate";
        public GlobalClient(string apiUrl = null, int timeOutInSeconds = 0) : base(apiUrl, timeOutInSeconds) { }


        /// <summary>
        /// Blocking variant. timeOutInSeconds is passed per call to the inherited helper and
        /// defaults to 0.
        /// </summary>
        public SettingsResponse GetSettings(SettingsRequest request, int timeOutInSeconds = 0)
        {
            return RequestResponse<SettingsResponse>(request, GetSettingsPath, timeOutInSeconds);
        }

        public SettingsSetResponse SetSettings(SettingsSetRequest request, int timeOutInSeconds = 0)
        {
            return RequestResponse<SettingsSetResponse>(request, SetSettingsPath, timeOutInSeconds);
        }

        /// <summary>
        /// Awaits the inherited async helper instead of blocking, using the same path and arguments
        /// as GetSettings.
        /// </summary>
        public async Task<SettingsResponse> GetSettingsAsync(SettingsRequest request, int timeOutInSeconds = 0)
        {
            return await RequestResponseAsync<SettingsResponse>(request, GetSettingsPath, timeOutInSeconds);

        }


        public async Task<SettingsSetResponse> SetSettingsAsync(SettingsSetRequest request, int timeOutInSeconds = 0)
        {
            return await RequestResponseAsync<SettingsSetResponse>(request, SetSettingsPath, timeOutInSeconds);

        }

        /// <summary>
        /// Builds the migration request from the inherited _appSecret and the team id. Calls the
        /// helper without a timeout argument.
        /// </summary>
        public MigrateResponse MigrateTeam(int teamId)
        {
            var request = new MigrateRequest()
            {
                AppSecret = _appSecret,
                TeamId = teamId
            };

            return RequestResponse<MigrateResponse>(request, MigratePath);
        }
    }
}
