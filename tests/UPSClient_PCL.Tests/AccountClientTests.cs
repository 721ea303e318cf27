/*
 * Exercises AccountClient against the shared local server. Each test signs up a new account
 * through Service and asserts the replies. Bad credentials and repeated actions come back as null
 * or false instead of throwing. Each account uses a freshly generated email, so the tests can run
 * in any order.
 */
using UPSClient_PCL.Models;
using UPSClient_PCL.src.Models;
using UPSWebSite.Api.Models;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class AccountClientTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own client.
        /// </summary>
        private readonly AccountClient _client = new AccountClient(Service.ApiUrl);

        [Fact]
        public void SignInGivesTheTokenOfSignUp()
        {
            var (email, token) = Service.SignUp();

            Assert.Equal(token, _client.SignIn(new SignInRequest { Email = email, Password = Service.Password }).Token);
            // A wrong password gives null. Signing up again with an email that is already
            // registered also gives null, even with a different name and password.
            Assert.Null(_client.SignIn(new SignInRequest { Email = email, Password = "wrong" }));
            Assert.Null(_client.SignUp(new SignUpRequest { Name = "Again", Email = email, Password = "other" }));
        }

        [Fact]
        public void StartTrialStartsOncePerProduct()
        {
            var (email, token) = Service.SignUp();
            var request = new StartTrialRequest { Email = email, Token = token, Product = "Desktop" };

            // The identical request sent twice gives Started and then AlreadyStarted. The third
            // call gives null because its token is wrong, not because of its product.
            Assert.Equal(StartTrialStatus.Started, _client.StartTrial(request).Status);
            Assert.Equal(StartTrialStatus.AlreadyStarted, _client.StartTrial(request).Status);
            Assert.Null(_client.StartTrial(new StartTrialRequest { Email = email, Token = "wrong", Product = "Web" }));
        }

        [Fact]
        public void TrialDaysComeFromTheServiceOrFallBackToFourteen()
        {
            // This test never signs up, so it reads Server to start the shared server itself
            // before expecting the 30 days it reports.
            _ = Service.Server;

            Assert.Equal(30, _client.GetTrialDays());
            // A client aimed at an address where nothing listens returns 14 rather than throwing.
            Assert.Equal(14, new AccountClient("http://localhost:1/ups/api").GetTrialDays());
        }

        [Fact]
        public void BusinessTrialStartsAndCancelsOnce()
        {
            var (email, token) = Service.SignUp();
            var request = new BusinessTrialRequest { Email = email, Token = token };
            var fromStandard = new StartBusinessTrialFromStandardTrialRequest { Email = email, Token = token };

            // Each action succeeds only once: starting twice gives true then false, and cancelling
            // twice gives true then false. Zero days is refused, while 7 days starts a new trial.
            Assert.True(_client.StartBusinessTrial(request));
            Assert.False(_client.StartBusinessTrial(request));
            Assert.True(_client.CancelBusinessTrial(request));
            Assert.False(_client.CancelBusinessTrial(request));
            Assert.False(_client.StartBusinessTrialWithDays(request, 0));
            Assert.True(_client.StartBusinessTrialWithDays(request, 7));
            Assert.False(_client.StartBusinessTrialFromStandardTrial(fromStandard));
            // The result is ignored. What matters is that a standard trial now exists, which turns
            // the earlier false into true.
            _client.StartTrial(new StartTrialRequest { Email = email, Token = token, Product = "Desktop" });
            Assert.True(_client.StartBusinessTrialFromStandardTrial(fromStandard));
        }

        [Fact]
        public void OrganizationFolderIsCreatedOnce()
        {
            var (email, token) = Service.SignUp();
            var request = new CreateDrive365FolderRequest { Email = email, Token = token, OrganizationID = Service.TeamId(email, token) };

            var created = _client.CreateAndAssignDrive365OrganizationFolder(request);
            var again = _client.CreateAndAssignDrive365OrganizationFolder(request);

            Assert.Equal(CreateDrive365FolderStatus.Created, created.Status);
            Assert.Equal(CreateDrive365FolderStatus.AlreadyExists, again.Status);
            // The repeated call reports the folder that already exists, with the same id, instead
            // of creating a second one.
            Assert.Equal(created.Drive365FolderId, again.Drive365FolderId);
            // The same request with a team id that no team has gives null.
            request.OrganizationID = -1;
            Assert.Null(_client.CreateAndAssignDrive365OrganizationFolder(request));
        }
    }
}
