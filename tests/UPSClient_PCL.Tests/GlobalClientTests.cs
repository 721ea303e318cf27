/*
 * Checks GlobalClient settings and team migration for fresh accounts. Writing Zoom after Theme
 * must leave Theme readable, so each write adds its keys to the stored settings rather than
 * replacing them. The sync and async forms are mixed to cover both.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UPSClient_PCL.Models;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class GlobalClientTests
    {
        private readonly GlobalClient _client = new GlobalClient(Service.ApiUrl);

        [Fact]
        public async Task SettingsSetAreReadBack()
        {
            var (email, token) = Service.SignUp();

            _client.SetSettings(new SettingsSetRequest { Email = email, Token = token, Settings = new Dictionary<string, string> { ["Theme"] = "Dark" } });
            await _client.SetSettingsAsync(new SettingsSetRequest { Email = email, Token = token, Settings = new Dictionary<string, string> { ["Zoom"] = "120" } });

            Assert.Equal("Dark", _client.GetSettings(new SettingsRequest { Email = email, Token = token }).Settings["Theme"]);
            Assert.Equal("120", (await _client.GetSettingsAsync(new SettingsRequest { Email = email, Token = token })).Settings["Zoom"]);
        }

        [Fact]
        public void TeamMigratesOnce()
        {
            var (email, token) = Service.SignUp();
            var teamId = Service.TeamId(email, token);

            // Migration succeeds once, and a repeat returns a response with Success false. A team
            // id that does not exist returns null instead of a response.
            Assert.True(_client.MigrateTeam(teamId).Success);
            Assert.False(_client.MigrateTeam(teamId).Success);
            Assert.Null(_client.MigrateTeam(-1));
        }
    }
}
