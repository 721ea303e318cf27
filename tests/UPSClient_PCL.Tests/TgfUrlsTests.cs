/*
 * Checks that TgfUrls.Initialize builds every service address from the chosen beta and local
 * flags.
 */
using UPSClient_PCL.src;
using Xunit;

namespace UPSClient_PCL.Tests
{
    /// <summary>
    /// In the same collection as SurveyClientTests because both change the static TgfUrls state.
    /// </summary>
    [Collection("TgfUrls")]
    public class TgfUrlsTests
    {
        /// <summary>
        /// Beta adds "beta" to the portal path and "-beta" to the other service segments. The local
        /// flag moves only the portal to localhost and keeps the non-beta segments.
        /// </summary>
        [Theory]
        [InlineData(false, false, "https://www.taskportal.example/ups", "egp", "htrack", "designer")]
        [InlineData(true, false, "https://www.taskportal.example/upsbeta", "egp-beta", "htrack-beta", "designer-beta")]
        [InlineData(false, true, "http://localhost:1313/ups", "egp", "htrack", "designer")]
        public void InitializeBuildsTheAddressesOfTheChosenHost(bool isBeta, bool isLocal, string portal, string egp, string htrack, string designer)
        {
            TgfUrls.Initialize(isBeta, isLocal);

            Assert.Equal(portal + "/Account/SignIn", TgfUrls.Portal.SignIn);
            Assert.Equal(portal + "/api/Survey/GetSurveyDetails", TgfUrls.Portal.GetSurveyDetails);
            Assert.Equal(portal + "/api", TgfUrls.UpsApiEndpoint);
            Assert.Equal($"https://api-az.aigen.example/{egp}/api/projects/generate", TgfUrls.ErixGenerateProjectApi.StartGenerateProjectRequestEndpoint);
            Assert.Equal($"https://api-az.aigen.example/{egp}/api/projects/status", TgfUrls.ErixGenerateProjectApi.GetGenerateProjectResultApiEndpoint);
            Assert.Equal("https://tr.taskportal.example/" + htrack, TgfUrls.HTrackApiEndpoint);
            Assert.Equal("https://reports.taskportal.example/" + designer, TgfUrls.EnterpriseReportsDesigner);
        }
    }
}
