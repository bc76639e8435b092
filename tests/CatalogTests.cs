using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace OKPlatform.Tests
{
    /// <summary>
    /// Categories, store config, goods, coupons and navigation.
    /// </summary>
    public class CatalogTests
    {
        /// <summary>
        /// Store 1 answers ids 2 then 1, so the order follows sort and not id; a non-numeric
        /// storeid answers code ERROR, not an HTTP error.
        /// </summary>
        [Fact]
        public async Task CategoryListKeepsShownLiveTopLevelBySortAndFailsOnBadStore()
        {
            JsonElement list = await Api.Get("api/Category/list?storeid=1");
            Assert.Equal(new[] { 2, 1 }, Api.Ids(list.GetProperty("data")));
            Assert.Equal(Api.ERROR, Api.Code(await Api.Get("api/Category/list?storeid=x")));
        }

        /// <summary>
        /// Store 2 holds only category 6; once it is deleted the list answers ERROR, so an empty
        /// list comes back as an error code, not as an empty array.
        /// </summary>
        [Fact]
        public async Task CategoryDeleteRemovesTheCategory()
        {
            // Running this again without reseeding fails here, since category 6 is already gone.
            Assert.Equal(new[] { 6 }, Api.Ids((await Api.Get("api/Category/list?storeid=2")).GetProperty("data")));
            (await Api.Client.PostAsync("api/Category/delete?id=6", null)).EnsureSuccessStatusCode();
            Assert.Equal(Api.ERROR, Api.Code(await Api.Get("api/Category/list?storeid=2")));
        }

        /// <summary>
        /// The shape of data depends on the key: mallName gives a string, store gives an object
        /// with Id; an unknown AppId answers ERROR.
        /// </summary>
        [Fact]
        public async Task ConfigGetValueAnswersByKeyAndFailsOnUnknownApp()
        {
            JsonElement name = await Api.Get("api/config/get-value?key=mallName&AppId=wx-test-app");
            Assert.Equal("OK Mall", name.GetProperty("data").GetString());
            JsonElement store = await Api.Get("api/config/get-value?key=store&AppId=wx-test-app");
            Assert.Equal(1, store.GetProperty("data").GetProperty("Id").GetInt32());
            Assert.Equal(Api.ERROR, Api.Code(await Api.Get("api/config/get-value?key=mallName&AppId=nope")));
        }

        /// <summary>
        /// With three keys, data is an object keyed by each name and count is 3; with one key, data
        /// is that value alone, not an object.
        /// </summary>
        [Fact]
        public async Task ConfigValuesAnswersEachKeyOrOneValueAlone()
        {
            JsonElement several = await Api.Get("api/config/values?keys=mallName,ALLOW_SELF_COLLECTION,store&AppId=wx-test-app");
            JsonElement data = several.GetProperty("data");
            Assert.Equal(3, several.GetProperty("count").GetInt32());
            Assert.Equal("OK Mall", data.GetProperty("mallName").GetString());
            Assert.Equal(1, data.GetProperty("ALLOW_SELF_COLLECTION").GetInt32());
            Assert.Equal("OK Mall", data.GetProperty("store").GetProperty("Name").GetString());
            JsonElement one = await Api.Get("api/config/values?keys=mallName&AppId=wx-test-app");
            Assert.Equal("OK Mall", one.GetProperty("data").GetString());
        }

        /// <summary>
        /// A pageSize of 2 splits goods 1, 2 and 3 of category 1 into page 1 = [1, 2] and page 2 =
        /// [3], so pages count from 1.
        /// </summary>
        [Fact]
        public async Task GoodsListAnswersThePage()
        {
            Assert.Equal(new[] { 1, 2 }, Api.Ids((await Api.Get("api/Goods/list?storeid=1&catid=1&page=1&pageSize=2")).GetProperty("data")));
            Assert.Equal(new[] { 3 }, Api.Ids((await Api.Get("api/Goods/list?storeid=1&catid=1&page=2&pageSize=2")).GetProperty("data")));
        }

        /// <summary>
        /// This answer has no code or data wrapper: the inner document is the spec object itself,
        /// and typeId 1 selects Large at 12 with 5 in stock.
        /// </summary>
        [Fact]
        public async Task GoodsPriceReadsTheSpecTypeFromAttr()
        {
            JsonElement price = await Api.Get("api/Goods/Price?goodsId=1&typeId=1");
            Assert.Equal("Large", price.GetProperty("name").GetString());
            Assert.Equal(12m, price.GetProperty("price").GetDecimal());
            Assert.Equal(5m, price.GetProperty("amount").GetDecimal());
        }

        /// <summary>
        /// data is a goodsinfo holding basicInfo, comment.comments and pics; the unknown goods 99
        /// answers ERROR.
        /// </summary>
        [Fact]
        public async Task GoodsInfoHoldsCommentsAndPicturesAndFailsOnUnknownGoods()
        {
            JsonElement info = (await Api.Get("api/Goods?id=1")).GetProperty("data");
            Assert.Equal("Apple box", info.GetProperty("basicInfo").GetProperty("name").GetString());
            Assert.Equal(new[] { 1, 2 }, Api.Ids(info.GetProperty("comment").GetProperty("comments")));
            Assert.Equal(new[] { 1, 2 }, Api.Ids(info.GetProperty("pics")));
            Assert.Equal(Api.ERROR, Api.Code(await Api.Get("api/Goods?id=99")));
        }

        /// <summary>
        /// Only goods 1 and 3 of store 1 are hot, so goods 2 is left out.
        /// </summary>
        [Fact]
        public async Task HotGoodsAreTheStoresHotOnes()
        {
            Assert.Equal(new[] { 1, 3 }, Api.Ids((await Api.Get("api/Goods/Hot?StoreId=1")).GetProperty("data")));
        }

        /// <summary>
        /// Store 1 lists coupons 1 and 2; the detail of coupon 3 answers ERROR, as a coupon that is
        /// not live does.
        /// </summary>
        [Fact]
        public async Task CouponsListAndDetailOnlyLiveOnes()
        {
            Assert.Equal(new[] { 1, 2 }, Api.Ids((await Api.Get("api/Goods/CouponList?StoreId=1")).GetProperty("data")));
            JsonElement detail = await Api.Get("api/Goods/CouponDetail?id=2");
            Assert.Equal("Ten off", detail.GetProperty("data").GetProperty("name").GetString());
            Assert.Equal(Api.ERROR, Api.Code(await Api.Get("api/Goods/CouponDetail?id=3")));
        }

        /// <summary>
        /// After the fetch, bob holds coupon 1 with status 0; a fetch with an unknown token answers
        /// ERROR.
        /// </summary>
        [Fact]
        public async Task CouponFetchGivesTheTokensUserTheCoupon()
        {
            // The body carries id and token as a plain JSON object.
            JsonElement fetched = await Api.Post("api/Goods/CouponFetch", "{\"id\":1,\"token\":\"token-bob\"}");
            Assert.Equal(Api.OK, Api.Code(fetched));
            Assert.Equal(new[] { 1 }, Api.Ids((await Api.Get("api/Goods/MyCoupons?token=token-bob&status=0")).GetProperty("data")));
            Assert.Equal(Api.ERROR, Api.Code(await Api.Post("api/Goods/CouponFetch", "{\"id\":1,\"token\":\"nope\"}")));
        }

        /// <summary>
        /// count equals the number of coupons returned: 2 for alice with status 0.
        /// </summary>
        [Fact]
        public async Task MyCouponsCountsTheCouponsWithThatStatus()
        {
            JsonElement mine = await Api.Get("api/Goods/MyCoupons?token=token-alice&status=0");
            Assert.Equal(new[] { 1, 2 }, Api.Ids(mine.GetProperty("data")));
            Assert.Equal(2, mine.GetProperty("count").GetInt32());
        }

        /// <summary>
        /// The list is a JSON string holding a bare Navi, with no OKResponse wrapper: StoreId
        /// echoes the query and Navis holds item 3.
        /// </summary>
        [Fact]
        public async Task NaviAnswersTheAskedStoreAndOneItem()
        {
            JsonElement navi = await Api.Get("api/Navi?storeid=2");
            Assert.Equal(2, navi.GetProperty("StoreId").GetInt32());
            Assert.Equal(new[] { 3 }, Api.Ids(navi.GetProperty("Navis")));
            // The id route answers raw JSON rather than a JSON string, so it is parsed directly; a
            // missing id answers HTTP 404, not a code.
            JsonElement item = JsonDocument.Parse(await Api.Client.GetStringAsync("api/Navi/2")).RootElement;
            Assert.Equal("Cart", item.GetProperty("name").GetString());
            Assert.Equal(System.Net.HttpStatusCode.NotFound, (await Api.Client.GetAsync("api/Navi/99")).StatusCode);
        }
    }
}
