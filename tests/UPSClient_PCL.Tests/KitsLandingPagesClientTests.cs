/*
 * GetStableKit takes the full kit URL per call, ending in the app code; an unknown code yields
 * null.
 */
using UPSClient_PCL.Models;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class KitsLandingPagesClientTests
    {
        [Fact]
        public void StableKitIsFoundByItsAppCode()
        {
            _ = Service.Server;
            var client = new KitsLandingPagesClient();

            Assert.Equal("Gantt Chart Kit", client.GetStableKit(Service.Url + "kitmanagement/api/kits/KIT-GANTT").Name);
            Assert.Null(client.GetStableKit(Service.Url + "kitmanagement/api/kits/NO-SUCH-KIT"));
        }
    }
}
