/*
 * Checks that the survey client reports the survey as due until account details are set, reading
 * credentials through a user-information provider.
 */
using System;
using System.Threading.Tasks;
using UPSClient_PCL.src;
using UPSClient_PCL.src.Models;
using Xunit;

namespace UPSClient_PCL.Tests
{
    /// <summary>
    /// Shares the "TgfUrls" xUnit collection with TgfUrlsTests, so these tests never run in
    /// parallel with code that rewrites the static addresses.
    /// </summary>
    [Collection("TgfUrls")]
    public class SurveyClientTests
    {
        private sealed class Provider : AbstractUserInformationProvider
        {
            public string Email;
            public string Token;
            public override string UpsEmail => Email;
            public override string UpsToken => Token;
        }

        [Fact]
        public async Task SurveyShowsUntilTheDetailsAreGiven()
        {
            // Local addresses are chosen so the survey request reaches the test server.
            TgfUrls.Initialize(false, true);
            var (email, token) = Service.SignUp();
            var client = new SurveyClient(new Provider { Email = email, Token = token });

            Assert.True((await client.GetSurveyDetailsResponseAsync()).ShouldShowSurvey);
            // Details are set through AccountClient, and the survey client must then see them on
            // its next request.
            new AccountClient(Service.ApiUrl).SetMoreDetails(new SetMoreDetailsRequest { Email = email, Token = token, CompanySize = "11-50", Industry = "Software" });
            var after = await client.GetSurveyDetailsResponseAsync();

            Assert.False(after.ShouldShowSurvey);
            Assert.Equal("11-50", after.AccountDetails.CompanySize);
            Assert.Equal("Software", after.AccountDetails.Industry);
        }

        [Fact]
        public async Task SurveyWithoutProviderThrows()
        {
            // A client built without a provider fails with NullReferenceException instead of a
            // clearer argument error.
            await Assert.ThrowsAsync<NullReferenceException>(() => new SurveyClient().GetSurveyDetailsResponseAsync());
        }
    }
}
