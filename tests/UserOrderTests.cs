/*
 * Tests the user, address, order and form-id endpoints for the seeded tokens. Order bodies come
 * from the Order helper, and several tests create or delete rows, so reruns need a fresh seed.
 */
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace OKPlatform.Tests
{
    /// <summary>
    /// Users, addresses, orders and form ids.
    /// </summary>
    public class UserOrderTests
    {
        /// <summary>
        /// Builds an OrderPostData-shaped body in which goodsJsonStr is a string, so the goods
        /// array ends up escaped inside the outer JSON; peisongType zt gives IsOffline 1 and kd
        /// gives 0.
        /// </summary>
        private static string Order(string goodsJson, string peisongType, string token = "token-alice")
        {
            return JsonSerializer.Serialize(new
            {
                token, goodsJsonStr = goodsJson, linkMan = "Alice", mobile = "13800000001",
                address = "Road 1", remark = "ring", peisongType
            });
        }

        /// <summary>
        /// Both quoted tokens, with and without a backslash before the quote, must find no user and
        /// answer ERROR, so the token is matched only as a literal value.
        /// </summary>
        [Fact]
        public async Task UserDetailFindsTheTokensUserAndNoUserForQuotedTokens()
        {
            JsonElement user = await Api.Get("api/user/detail?token=token-alice");
            Assert.Equal("Alice", user.GetProperty("data").GetProperty("NickName").GetString());
            Assert.Equal(Api.ERROR, Api.Code(await Api.Get("api/user/detail?token=" + System.Uri.EscapeDataString("x' or '1'='1"))));
            Assert.Equal(Api.ERROR, Api.Code(await Api.Get("api/user/detail?token=" + System.Uri.EscapeDataString("x\\' or '1'='1"))));
        }

        /// <summary>
        /// data is the bare level number, 3 for alice; an unknown token answers ERROR.
        /// </summary>
        [Fact]
        public async Task VipLevelIsTheUsersLevelAndFailsOnUnknownToken()
        {
            Assert.Equal(3, (await Api.Get("api/user/vipLevel?token=token-alice")).GetProperty("data").GetInt32());
            Assert.Equal(Api.ERROR, Api.Code(await Api.Get("api/user/vipLevel?token=nope")));
        }

        /// <summary>
        /// The list keeps Address's capitalised Id, while the default is a reAddress with a
        /// lower-case id and its four parts joined with no separator: Guangdong + Shenzhen +
        /// Nanshan + Road 1.
        /// </summary>
        [Fact]
        public async Task AddressListHoldsLiveAddressesAndDefaultTheDefaultOne()
        {
            Assert.Equal(new[] { 1, 2 }, Api.Ids((await Api.Get("api/user/shopaddress/list?token=token-alice")).GetProperty("data"), "Id"));
            JsonElement address = (await Api.Get("api/user/shopaddress/default?token=token-alice")).GetProperty("data");
            Assert.Equal(1, address.GetProperty("id").GetInt32());
            Assert.Equal("GuangdongShenzhenNanshanRoad 1", address.GetProperty("address").GetString());
        }

        /// <summary>
        /// Bob deleting alice's address 1 answers REQUEST_LIMIT; deleting his own address 5
        /// succeeds and leaves only address 4.
        /// </summary>
        [Fact]
        public async Task AddressDeleteTakesOnlyTheTokensOwnAddress()
        {
            // The body is empty; id and token travel in the query.
            Assert.Equal(Api.REQUEST_LIMIT, Api.Code(await Api.Post("api/user/shopaddress/delete?id=1&token=token-bob", "")));
            Assert.Equal(Api.OK, Api.Code(await Api.Post("api/user/shopaddress/delete?id=5&token=token-bob", "")));
            Assert.Equal(new[] { 4 }, Api.Ids((await Api.Get("api/user/shopaddress/list?token=token-bob")).GetProperty("data"), "Id"));
        }

        /// <summary>
        /// Each row is a goods id, a count and the expected express price for kd; goods 3 with 6
        /// items costs 6 while goods 2 with 1 costs 11, so the price depends on each goods' rule.
        /// </summary>
        [Theory]
        [InlineData(1, 1, 10)]
        [InlineData(2, 1, 11)]
        [InlineData(3, 6, 6)]
        [InlineData(4, 1, 10)]
        [InlineData(6, 1, 5)]
        public async Task ExpressPriceFollowsTheGoodsPostageRule(int goodsId, int number, decimal express)
        {
            string goods = "[{\"goodsId\":" + goodsId + ",\"number\":" + number + "}]";
            JsonElement order = (await Api.Post("api/order/create", Order(goods, "kd"))).GetProperty("data");
            Assert.Equal(express, order.GetProperty("ExpressPrice").GetDecimal());
            Assert.Equal(0, order.GetProperty("IsOffline").GetInt32());
        }

        /// <summary>
        /// Goods 3 at 3 plus 3 totals 24, so it costs 4 each and two lines of one goods both count;
        /// then 2 of goods 1 plus 6 of goods 3 = 54 gives goods 1 at 15 each.
        /// </summary>
        [Fact]
        public async Task OrderCreateStoresTheOrderWithItsTotalAndRefusesAnUnknownToken()
        {
            string goods = "[{\"goodsId\":1,\"number\":2},{\"goodsId\":3,\"number\":6}]";
            JsonElement answer = await Api.Post("api/order/create", Order(goods, "zt"));
            Assert.Equal(Api.OK, Api.Code(answer));
            JsonElement order = answer.GetProperty("data");
            Assert.NotEmpty(order.GetProperty("OrderNo").GetString());
            Assert.Equal(54m, order.GetProperty("TotalPrice").GetDecimal());
            // Self collection with zt still carries an express price of 16.
            Assert.Equal(16m, order.GetProperty("ExpressPrice").GetDecimal());
            Assert.Equal(1, order.GetProperty("IsOffline").GetInt32());
            JsonElement twice = (await Api.Post("api/order/create", Order("[{\"goodsId\":3,\"number\":3},{\"goodsId\":3,\"number\":3}]", "kd"))).GetProperty("data");
            Assert.Equal(24m, twice.GetProperty("TotalPrice").GetDecimal());
            // An unknown token answers NOT_VALID_TOKEN here, where other endpoints answer ERROR.
            Assert.Equal(Api.NOT_VALID_TOKEN, Api.Code(await Api.Post("api/order/create", Order(goods, "kd", "nope"))));
        }

        /// <summary>
        /// The stored row comes back with alice's userid 1; an unknown token answers REQUEST_LIMIT.
        /// </summary>
        [Fact]
        public async Task FormIdIsStoredForTheTokensUser()
        {
            // Serialized twice, so the endpoint receives a JSON string that holds the object, not
            // the object itself.
            string body = JsonSerializer.Serialize(JsonSerializer.Serialize(new { token = "token-alice", orderno = "A1", type = "pay", formId = "form-1" }));
            JsonElement stored = await Api.Post("api/template-msg/wxa/formId", body);
            Assert.Equal("form-1", stored.GetProperty("data").GetProperty("formid").GetString());
            Assert.Equal(1, stored.GetProperty("data").GetProperty("userid").GetInt32());
            string unknown = JsonSerializer.Serialize(JsonSerializer.Serialize(new { token = "nope", orderno = "A2", type = "pay", formId = "form-2" }));
            Assert.Equal(Api.REQUEST_LIMIT, Api.Code(await Api.Post("api/template-msg/wxa/formId", unknown)));
        }
    }
}
