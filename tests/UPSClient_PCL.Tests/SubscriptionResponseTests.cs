/*
 * Deserializes subscription JSON and checks the seat counts derived from the team members' roles.
 */
using Newtonsoft.Json;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class SubscriptionResponseTests
    {
        [Fact]
        public void SeatsCountOnlyEditorsAndNeverGoBelowZero()
        {
            // Only the exact "Editor" role counts, so lowercase "editor" is skipped and two seats
            // are assigned.
            var members = "\"TeamMembers\": [{\"Role\": \"Editor\"}, {\"Role\": \"editor\"}, {\"Role\": \"Read Only\"}, {\"Role\": \"Editor\"}]";

            var some = JsonConvert.DeserializeObject<SubscriptionResponse>("{\"QtyPmo\": 5, " + members + "}");
            var none = JsonConvert.DeserializeObject<SubscriptionResponse>("{\"QtyPmo\": 1, " + members + "}");

            Assert.Equal(5, some.QtyPurchased);
            Assert.Equal(2, some.QtyAssigned);
            Assert.Equal(3, some.QtyAvailable);
            // With 1 purchased and 2 assigned, the available count stops at 0 rather than going to
            // -1.
            Assert.Equal(0, none.QtyAvailable);
        }
    }
}
