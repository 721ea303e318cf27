/*
 * Searches templates on the server's template endpoint and downloads their images. Search ignores
 * case and matches part of a category. Downloading an image that does not exist returns null
 * instead of throwing.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UPSClient_PCL.Models.OnlineTemplates;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class OnlineTemplatesClientTests
    {
        private readonly OnlineTemplatesClient _client = new OnlineTemplatesClient(Service.Url + "onlinetemplatesservice/api/");

        [Fact]
        public async Task SearchFindsTemplatesByPartOfTheirCategory()
        {
            _ = Service.Server;

            // The upper-case query still matches, and Assert.Single fails unless exactly one
            // template is found.
            var found = Assert.Single(await _client.Search(new SearchRequestModel { Query = "CONSTRUCT", Priority = 1 }));

            Assert.Equal("House Build", found.Name);
            Assert.Empty(await _client.Search(new SearchRequestModel { Query = "no such template" }));
        }

        [Fact]
        public async Task DownloadImageGivesTheImageBytes()
        {
            _ = Service.Server;
            var found = (await _client.Search(new SearchRequestModel { Query = "House" }))[0];

            var image = await _client.DownloadImage(found.ImageUrl);

            // The expected bytes are read from images/blank.png next to the test assembly, so the
            // download must match it byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "images", "blank.png")), image.ToArray());
            Assert.Null(await _client.DownloadImage(Service.Url + "onlinetemplatesservice/images/missing.png"));
        }
    }
}
