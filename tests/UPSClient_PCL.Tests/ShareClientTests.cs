/*
 * Tests a share client against a local test service: building share-view links, sharing a file by
 * mail, reading a shared file's details, and mailing a view to several addresses. Accounts come
 * from Service.SignUp, and the shared file's id is read back from the mail the server records in
 * its outbox, so the file-sharing checks depend on that outbox capturing sent mail.
 */
using System;
using System.Linq;
using System.Web;
using UPSClient_PCL.src;
using UPSClient_PCL.src.Models.Share;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class ShareClientTests
    {
        /// <summary>
        /// The second argument is the base of view links: the expected link starts with the
        /// localhost portal address plus "/ups".
        /// </summary>
        private readonly ShareClient _client = new ShareClient(Service.ApiUrl, Service.Url + "ups");

        [Fact]
        public void ShareViewUrlCarriesTheViewNameAsBase64()
        {
            // The view name goes into "v" as Base64 with its '=' padding percent-encoded as %3D,
            // while the file id goes into "f" as given.
            Assert.Equal("http://localhost:1313/ups/Share/View/Gantt/?f=file-1&v=R2FudHQ%3D", _client.GetShareViewUrl("Gantt", "Gantt", "file-1"));
            // The name and file id hold characters such as '~', '>', '&' and '=', so parsing the
            // query checks that both values are escaped and come back unchanged.
            var query = HttpUtility.ParseQueryString(new Uri(_client.GetShareViewUrl("Gantt", "Plan ~>", "a&b=c")).Query);
            Assert.Equal("UGxhbiB+Pg==", query["v"]);
            Assert.Equal("a&b=c", query["f"]);
            // An empty view name or file id is rejected with ArgumentNullException, not
            // ArgumentException.
            Assert.Throws<ArgumentNullException>(() => _client.GetShareViewUrl("Gantt", "", "file-1"));
            Assert.Throws<ArgumentNullException>(() => _client.GetShareViewUrl("Gantt", "Gantt", ""));
        }

        [Fact]
        public void SharedFileIsKnownToItsSenderAndReceiverOnly()
        {
            var (sender, senderToken) = Service.SignUp();
            var (receiver, receiverToken) = Service.SignUp();
            var (third, thirdToken) = Service.SignUp();

            Assert.True(_client.Share(new ShareRequest { Email = sender, Token = senderToken, FileId = "file-7", ToEmail = receiver, Message = "Have a look" }));
            // A wrong token makes Share return false rather than throw.
            Assert.False(_client.Share(new ShareRequest { Email = sender, Token = "wrong", FileId = "file-7", ToEmail = third }));

            var mail = Service.Server.Outbox.Single(m => m.To == receiver).Text;
            // The id runs from just after "OpenShare?id=" in the mail text to the first
            // whitespace, since Split() with no arguments splits on whitespace.
            var externalId = mail.Split(new[] { "OpenShare?id=" }, StringSplitOptions.None)[1].Split()[0];
            var info = _client.GetSharedFileInfo(externalId, receiver, receiverToken);
            Assert.Equal(sender, info.FromEmail);
            Assert.Equal(receiver, info.ToEmail);
            Assert.Equal("file-7", info.Drive365FileId);
            // A signed-in account that is neither sender nor receiver gets null rather than an
            // exception.
            Assert.Null(_client.GetSharedFileInfo(externalId, third, thirdToken));
            Assert.True(_client.IsFileSharedWith(sender, senderToken, "file-7", receiver));
            Assert.False(_client.IsFileSharedWith(sender, senderToken, "file-7", third));
            Assert.False(_client.IsFileSharedWith(sender, "wrong", "file-7", receiver));
        }

        [Fact]
        public void ShareViewMailsEachAddress()
        {
            var (email, token) = Service.SignUp();
            var first = Service.FreshEmail();
            var second = Service.FreshEmail();

            // Recipients arrive as one string separated by "; ", and each address must get its own
            // mail.
            Assert.True(_client.ShareView(email, token, first + "; " + second, "See this", "Gantt", "Plan", "file-3", "Move", "APP"));

            Assert.Contains("Plan", Service.Server.Outbox.Single(m => m.To == first).Text);
            Assert.Contains(Service.Server.Outbox, m => m.To == second);
            Assert.Throws<ArgumentNullException>(() => _client.ShareView(email, token, "", "See this", "Gantt", "Plan", "file-3", "Move", "APP"));
            Assert.False(_client.ShareView(email, "wrong", first, "See this", "Gantt", "Plan", "file-3", "Move", "APP"));
        }
    }
}
