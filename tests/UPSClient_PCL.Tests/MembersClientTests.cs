/*
 * Adds members to a fresh account's organization and places a member into divisions.
 * DivisionsClient creates the divisions first, and MembersClient then assigns the account's own
 * email to them and reads the result.
 */
using System.Collections.Generic;
using System.Linq;
using UPSClient_PCL.Models;
using UPSClient_PCL.src;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class MembersClientTests
    {
        private readonly MembersClient _client = new MembersClient(Service.ApiUrl);

        [Fact]
        public void AddedMembersAreListed()
        {
            var (email, token) = Service.SignUp();
            var first = Service.FreshEmail();
            var second = Service.FreshEmail();

            // Both members go in one request, and the reply reports a message key with the count
            // as text: two new members give "MembersAdded" and "2".
            var added = _client.AddOrganizationMembers(new MembersRequest
            {
                Email = email,
                Token = token,
                InsertList = new List<MembersResponse.MemberModel> { new MembersResponse.MemberModel { Name = "First", Email = first }, new MembersResponse.MemberModel { Name = "Second", Email = second } }
            });

            Assert.Equal("MembersAdded", added.MessageKey);
            Assert.Equal("2", added.MessageParam);
            var listed = _client.GetOrganizationMembers(new MembersRequest { Email = email, Token = token }).MembersList.Select(m => m.Email);
            Assert.Contains(first, listed);
            Assert.Contains(second, listed);
        }

        [Fact]
        public void SetDivisionsPutsTheMemberIntoExactlyTheDivisionsNamed()
        {
            var (email, token) = Service.SignUp();
            var divisions = new DivisionsClient(Service.ApiUrl) { GetAuthEmail = () => email, GetAuthToken = () => token };
            var first = divisions.CreateDivision("First").Division.Id;
            var second = divisions.CreateDivision("Second").Division.Id;
            var request = new SetDivisionsRequest { Email = email, Token = token, MemberEmail = email, DivisionIds = new[] { first } };

            _client.SetDivisions(request);
            // The same request is sent again naming only the second division. The member must then
            // leave the first one, so SetDivisions replaces the member's divisions rather than
            // adding to them.
            request.DivisionIds = new[] { second };
            var result = _client.SetDivisions(request).Divisions;

            Assert.Empty(result.Single(d => d.Id == first).Members);
            Assert.Equal(email, result.Single(d => d.Id == second).Members.Single().Email);
        }
    }
}
