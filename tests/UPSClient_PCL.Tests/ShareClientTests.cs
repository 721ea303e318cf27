using System;
using UPSClient_PCL.src;
using Xunit;

namespace UPSClient_PCL.Tests
{
    public class ShareClientTests
    {
        [Fact]
        public void ShareViewUrlCarriesTheViewNameAsBase64()
        {
            var client = new ShareClient(upsUrl: "http://localhost:1313/ups");

            Assert.Equal("http://localhost:1313/ups/Share/View/Gantt/?f=file-1&v=R2FudHQ=", client.GetShareViewUrl("Gantt", "Gantt", "file-1"));
            Assert.Throws<ArgumentNullException>(() => client.GetShareViewUrl("Gantt", "", "file-1"));
            Assert.Throws<ArgumentNullException>(() => client.GetShareViewUrl("Gantt", "Gantt", ""));
        }
    }
}
