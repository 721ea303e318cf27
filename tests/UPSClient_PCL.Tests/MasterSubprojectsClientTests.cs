/*
 * Saves subproject info for a master project, reads it back, and then asks which of a caller's
 * copies need refreshing. The refresh check compares the LastModified the caller sends for each
 * subproject with the saved one. A newly generated master id keeps this data apart from other
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UPSClient_PCL.src;
using UPSClient_PCL.src.Models.Subprojects;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class MasterSubprojectsClientTests
    {
        [Fact]
        public async Task SavedSubprojectsAreReadAndOnlyNewerOnesRefresh()
        {
            var (email, token) = Service.SignUp();
            var client = new MasterSubprojectsClient(Service.ApiUrl);
            var master = Guid.NewGuid().ToString();
            var day = new DateTime(2026, 12, 1);
            var saved = new List<SubprojectInfoResponse>
            {
                new SubprojectInfoResponse { SubprojectId = "a", Name = "A", LastModified = day },
                new SubprojectInfoResponse { SubprojectId = "b", Name = "B", LastModified = day }
            };

            client.SaveSubscriptionInfo(new SaveSubprojectsInfoRequest { Email = email, Token = token, MasterProjectId = master, SubprojectsInfo = saved });
            var read = client.GetSubprojectsInfo(new GetSubprojectsInfoRequest { Email = email, Token = token, MasterProjectId = master });
            // Refresh entries carry only id and time. "a" is sent one day older than saved, so it
            // must refresh, while "b" has exactly the saved time and must not; equal times count
            // as current.
            var refresh = await client.ShouldRefreshSubprojects(new SubprojectRefreshRequest
            {
                Email = email,
                Token = token,
                MasterProjectId = master,
                SubprojectsInfo = new List<SubprojectInfoResponse>
                {
                    new SubprojectInfoResponse { SubprojectId = "a", LastModified = day.AddDays(-1) },
                    new SubprojectInfoResponse { SubprojectId = "b", LastModified = day }
                }
            });

            // Assert.Equal compares sequences in order, so the names must come back in the order
            // they were saved.
            Assert.Equal(new[] { "A", "B" }, read.Select(s => s.Name));
            Assert.True(refresh.Single(r => r.SubprojectId == "a").ShouldRefresh);
            Assert.False(refresh.Single(r => r.SubprojectId == "b").ShouldRefresh);
            // Unlike AccountClient, a wrong token here throws HttpRequestException instead of
            // returning null.
            Assert.Throws<HttpRequestException>(() => client.SaveSubscriptionInfo(new SaveSubprojectsInfoRequest { Email = email, Token = "wrong", MasterProjectId = master, SubprojectsInfo = saved }));
        }
    }
}
