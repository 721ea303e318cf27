/*
 * Holds the base addresses and password every test uses. The server starts lazily the first time
 * Server is read, so whichever test touches it first starts it and the rest share it. SignUp
 * creates a new account and returns its email with the token the sign-up reply carried.
 */
using System;
using Stubs;
using UPSClient_PCL.Models;
using UPSClient_PCL.src;
using UPSClient_PCL.src.Models.Members;

namespace UPSClient_PCL.Tests
{
    /// <summary>
    /// Starts the stand-in web service once for the whole run and signs up fresh accounts on it.
    /// </summary>
    public static class Service
    {
        public const string Url = "http://localhost:1313/";
        public const string ApiUrl = Url + "ups/api/";
        public const string Password = "secret";

        /// <summary>
        /// Lazy&lt;T&gt; by default runs its factory once even under concurrent access, so tests
        /// running in parallel still start a single server.
        /// </summary>
        private static readonly Lazy<UpsServer> _server = new Lazy<UpsServer>(() => UpsServer.Start(Url));

        public static UpsServer Server => _server.Value;

        public static string FreshEmail()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call yields a new,
            // unused address.
            return Guid.NewGuid().ToString("N") + "@example.com";
        }

        public static (string Email, string Token) SignUp()
        {
            // The server must be running before the sign-up request is sent.
            _ = Server;
            var email = FreshEmail();
            var response = new AccountClient(ApiUrl).SignUp(new SignUpRequest { Name = "Tester", Email = email, Password = Password });
            return (email, response.Token);
        }

        public static int TeamId(string email, string token)
        {
            // Reads the id of the team the account belongs to, which tests pass as OrganizationID
            // or to MigrateTeam.
            return new TeamClient(ApiUrl).GetTeam(new GetTeamMembersInfoRequest { Email = email, Token = token }).TeamId;
        }
    }
}
