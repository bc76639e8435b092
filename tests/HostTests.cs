/*
 * Checks the answers that are not wrapped in OKResponse: products on the api/{controller}/{id}
 * convention route and the fixed version and userpaw strings. It also checks the banner list.
 */
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace OKPlatform.Tests
{
    /// <summary>
    /// The convention route, the fixed answers and the banner list.
    /// </summary>
    public class HostTests
    {
        /// <summary>
        /// Products come back as raw JSON with capitalised names, hence Ids(all, "Id"); the missing
        /// product 9 answers HTTP 404.
        /// </summary>
        [Fact]
        public async Task ProductsAnswerOnTheConventionRoute()
        {
            JsonElement all = JsonDocument.Parse(await Api.Client.GetStringAsync("api/product")).RootElement;
            Assert.Equal(new[] { 1, 2, 3 }, Api.Ids(all, "Id"));
            JsonElement yoyo = JsonDocument.Parse(await Api.Client.GetStringAsync("api/product/2")).RootElement;
            Assert.Equal("Yo-yo", yoyo.GetProperty("Name").GetString());
            Assert.Equal(HttpStatusCode.NotFound, (await Api.Client.GetAsync("api/product/9")).StatusCode);
        }

        /// <summary>
        /// Each body is a JSON string literal, so the expected values include the quotes.
        /// </summary>
        [Fact]
        public async Task VersionAndUserpawAnswerTheirStrings()
        {
            Assert.Equal("\"20190704\"", await Api.Client.GetStringAsync("api/config/version"));
            Assert.Equal("\"/UgEv2HuCGE=\"", await Api.Client.GetStringAsync("api/user/userpaw"));
        }

        /// <summary>
        /// Type index answers store 1's banners 1 and 2, while Type app answers NoData rather than
        /// ERROR.
        /// </summary>
        [Fact]
        public async Task BannerListAnswersTheStoresBannersAndNoDataForApp()
        {
            JsonElement index = await Api.Get("api/banner/list?Type=index&StoreId=1");
            Assert.Equal(Api.OK, Api.Code(index));
            Assert.Equal(new[] { 1, 2 }, Api.Ids(index.GetProperty("data")));
            JsonElement app = await Api.Get("api/banner/list?Type=app&StoreId=1");
            Assert.Equal(Api.NoData, Api.Code(app));
        }
    }
}
