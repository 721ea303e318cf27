/*
 * Drives DivisionsClient, which gets the account's email and token from the GetAuthEmail and
 * GetAuthToken delegates set on the client, not from each request. One test follows a division
 * from creation through members and folder to removal. Another checks how failures surface from
 * the async calls and their synchronous wrappers. The last proves the wrappers finish even when
 * the calling thread's SynchronizationContext never runs posted work.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UPSClient_PCL.Models;
using UPSClient_PCL.src;
using UPSClient_PCL.src.Models.Divisions;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class DivisionsClientTests
    {
        [Fact]
        public void DivisionIsCreatedFilledGivenAFolderAndRemoved()
        {
            var (email, token) = Service.SignUp();
            // TrimEnd drops the trailing slash of ApiUrl. Other tests pass ApiUrl unchanged, so
            // both forms are expected to work.
            var client = new DivisionsClient(Service.ApiUrl.TrimEnd('/')) { GetAuthEmail = () => email, GetAuthToken = () => token };

            var id = client.CreateDivision("Design").Division.Id;
            Assert.Contains(client.GetDivisionsForTeam(), d => d.Id == id && d.Name == "Design");
            client.SetMembers(id, new[] { email });
            var folderId = client.CreateDivisionFolder(email, token, id);
            // The division is read again so that the member set and the folder just created both
            // show up on it.
            var division = client.GetDivisionsForTeam().Single(d => d.Id == id);
            Assert.Equal(email, division.Members.Single().Email);
            Assert.Equal(folderId, division.FolderId);
            Assert.NotNull(folderId);
            client.RemoveDivision(id, RemoveDivisionRequest.FilesActions.Keep);
            Assert.DoesNotContain(client.GetDivisionsForTeam(), d => d.Id == id);
        }

        [Fact]
        public async Task DivisionErrorsAndMissingCredentialsThrow()
        {
            var (email, token) = Service.SignUp();
            var client = new DivisionsClient(Service.ApiUrl.TrimEnd('/')) { GetAuthEmail = () => email, GetAuthToken = () => token };

            // An empty name fails with DivisionApiException on the async path. The synchronous
            // CreateDivision reports it wrapped in an AggregateException, which is how Task.Wait
            // and Task.Result surface a faulted task.
            await Assert.ThrowsAsync<DivisionApiException>(() => client.CreateDivisionAsync(""));
            Assert.IsType<DivisionApiException>(Assert.Throws<AggregateException>(() => client.CreateDivision("")).InnerException);
            // With GetAuthToken left unset, the call throws NullReferenceException whose message
            // is the delegate's name.
            var missing = await Assert.ThrowsAsync<NullReferenceException>(() => new DivisionsClient(Service.ApiUrl.TrimEnd('/')) { GetAuthEmail = () => email }.GetDivisionsForTeamAsync());
            Assert.Equal("GetAuthToken", missing.Message);
            // Division id 0 fails as HttpRequestException, not as DivisionApiException.
            Assert.Throws<HttpRequestException>(() => client.SetMembers(0, new[] { email }));
            var unauthorized = new DivisionsClient(Service.ApiUrl) { GetAuthEmail = () => email, GetAuthToken = () => "wrong" };
            await Assert.ThrowsAsync<HttpRequestException>(() => unauthorized.RemoveDivisionAsync(1, RemoveDivisionRequest.FilesActions.Keep));
        }

        [Fact]
        public void SynchronousCallsReturnOnABlockedSingleThreadedContext()
        {
            var (email, token) = Service.SignUp();
            var client = new DivisionsClient(Service.ApiUrl) { GetAuthEmail = () => email, GetAuthToken = () => token };
            var id = client.CreateDivision("Support").Division.Id;

            // Each call runs on a pool thread whose context discards posted callbacks. If a
            // wrapper resumed on the captured context it would hang, and Wait would return false
            // after ten seconds.
            Assert.True(Task.Run(() => { SynchronizationContext.SetSynchronizationContext(new BlockedContext()); client.GetDivisionsForTeam(); }).Wait(10000));
            Assert.True(Task.Run(() => { SynchronizationContext.SetSynchronizationContext(new BlockedContext()); client.RemoveDivision(id, RemoveDivisionRequest.FilesActions.Keep); }).Wait(10000));
        }

        /// <summary>
        /// A UI thread's context while that thread waits: what is posted to it never runs.
        /// </summary>
        private class BlockedContext : SynchronizationContext
        {
            /// <summary>
            /// Doing nothing here is what models the blocked thread. Send keeps the base behaviour.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
            }
        }
    }
}
