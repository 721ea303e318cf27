/*
 * Tests the team client against a local test service: adding, listing, updating, resetting and
 * removing team members, and deciding who can be invited. Each test signs up a fresh owner, and
 * mail checks read the server's outbox. Failures surface in different ways: a wrong token gives
 * null or false on some calls but HttpRequestException on removal, and server-side rule violations
 * throw UpsApiException.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UPSClient_PCL.src;
using UPSClient_PCL.src.Errors;
using UPSClient_PCL.src.Models.Members;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class TeamClientTests
    {
        private readonly TeamClient _client = new TeamClient(Service.ApiUrl);

        /// <summary>
        /// Signs up a new owner and adds one fresh address as an Editor, so each test works on its
        /// own team.
        /// </summary>
        private (string Email, string Token, string Member) SignUpWithMember()
        {
            var (email, token) = Service.SignUp();
            var member = Service.FreshEmail();
            _client.AddNewTeamMember(new AddMemberRequest { Email = email, Token = token, Name = "Member", MemberEmail = member, Role = "Editor" });
            return (email, token, member);
        }

        [Fact]
        public async Task AddedMemberIsListedOnce()
        {
            var (email, token, member) = SignUpWithMember();
            var request = new GetTeamMembersInfoRequest { Email = email, Token = token };

            Assert.Contains(_client.GetTeam(request).TeamMembers, m => m.Email == member && m.Role == "Editor");
            Assert.Contains((await _client.GetTeamAsync(request)).TeamMembers, m => m.Email == member);
            // Adding the same address again throws UpsApiException, whose message is the server's
            // text naming the address.
            var error = Assert.Throws<UpsApiException>(() => _client.AddNewTeamMember(new AddMemberRequest { Email = email, Token = token, MemberEmail = member }));
            Assert.Equal($"{member} is already a member of a team.", error.Message);
            // A wrong token makes GetTeam return null rather than throw.
            Assert.Null(_client.GetTeam(new GetTeamMembersInfoRequest { Email = email, Token = "wrong" }));
        }

        [Fact]
        public void UpdateTeamMemberChangesTheRole()
        {
            var (email, token, member) = SignUpWithMember();

            var updated = _client.UpdateTeamMember(new UpdateTeamMemberRequest { Email = email, Token = token, MemberEmail = member, Role = "Read Only" });

            Assert.Equal("Read Only", updated.Role);
            Assert.Contains(_client.GetTeam(new GetTeamMembersInfoRequest { Email = email, Token = token }).TeamMembers, m => m.Email == member && m.Role == "Read Only");
        }

        [Fact]
        public async Task ResetPasswordMailsTheMember()
        {
            var (email, token, member) = SignUpWithMember();
            var request = new ResetMemberPasswordRequest { Email = email, Token = token, MemberEmail = member };

            Assert.Equal(member, _client.ResetMemberPassword(request).Email);
            Assert.Equal(member, (await _client.ResetMemberPasswordAsync(request)).TeamMemberInfo.Email);
            // The sync and async resets each send a mail, so the member receives exactly two.
            Assert.Equal(2, Service.Server.Outbox.Count(m => m.To == member));
        }

        [Fact]
        public void RemovedMemberLeavesTheTeam()
        {
            var (email, token, member) = SignUpWithMember();
            var request = new RemoveTeamMemberRequest { Email = email, Token = token, MemberEmail = member };

            // Removal with a wrong token throws HttpRequestException, unlike GetTeam, which
            // returns null.
            Assert.Throws<HttpRequestException>(() => _client.RemoveTeamMember(new RemoveTeamMemberRequest { Email = email, Token = "wrong", MemberEmail = member }));
            _client.RemoveTeamMember(request);

            Assert.DoesNotContain(_client.GetTeam(new GetTeamMembersInfoRequest { Email = email, Token = token }).TeamMembers, m => m.Email == member);
            // Removing a member who has already left throws UpsApiException.
            Assert.Throws<UpsApiException>(() => _client.RemoveTeamMember(request));
        }

        [Fact]
        public void OnlyAddressesInNoOtherTeamAreInvited()
        {
            var (email, token) = Service.SignUp();
            var (other, _) = Service.SignUp();
            var fresh = Service.FreshEmail();

            // A signed-up account counts as being in another team, while a fresh address does not.
            Assert.True(_client.IsUserInAnotherTeam(new CanBeInvitedRequest { Email = email, Token = token, MemberEmail = other }));
            Assert.False(_client.IsUserInAnotherTeam(new CanBeInvitedRequest { Email = email, Token = token, MemberEmail = fresh }));
            Assert.True(_client.SendTeamInvitation(new SendTeamInvitationRequest { Email = email, Token = token, MemberEmail = fresh }));
            // Sending an invitation to someone already in a team returns false, and the outbox
            // checks below confirm that no mail went to them.
            Assert.False(_client.SendTeamInvitation(new SendTeamInvitationRequest { Email = email, Token = token, MemberEmail = other }));
            Assert.Contains(Service.Server.Outbox, m => m.To == fresh);
            Assert.DoesNotContain(Service.Server.Outbox, m => m.To == other);
        }
    }
}
