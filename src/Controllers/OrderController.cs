/*
 * Creates an order from a JSON body. The body is parsed into OrderPostData, whose goodsJsonStr
 * field holds a second JSON array describing the goods. The token selects the WxUser whose store
 * and id are stamped on the order, and OkDBHandle prices the goods and inserts the order. On
 * success the serialized OKResponse carries the built Order.
 */
using Newtonsoft.Json;
using OKPlatform.Domain;
using OKPlatform.Domain.Entity;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;

namespace OKPlatform.Controllers
{
    public class OrderController : ApiController
    {
        [Route("api/order/create")]
        [HttpPost]
        public string OrderCreate([FromBody]object value)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();

            
            // value.ToString() is parsed a second time here, so a null body throws before any
            // check runs.
            OrderPostData orderinfo = JsonConvert.DeserializeObject<OrderPostData>(value.ToString());
            GoodsJsonString[] goodsinfo = JsonConvert.DeserializeObject<GoodsJsonString[]>(orderinfo.goodsJsonStr);

            WxUser wxuser = dboper.GetUserEByToken(orderinfo.token);
            if (wxuser == null)
            {
                resp.code = RespneCode.NOT_VALID_TOKEN;
                resp.count = 0;
                resp.data = null;
                resp.msg = "Not valid token";
                return JsonConvert.SerializeObject(resp);
            }
            //生成订单
            Order order = new Order();//订单对象
            order.StoreId = wxuser.StoreId;
            order.UserId = wxuser.Id;
            order.OrderNo = GlobalConfig.CreatOrderNo(wxuser.StoreId);
            // price[1] is stored as the express price, and TotalPrice adds it to price[0]. With
            // {100, 10}, TotalPrice is 110 and ExpressPrice is 10.
            decimal[] price = dboper.GetTotalPrice(goodsinfo);
            order.TotalPrice = price[0] + price[1];
            order.ExpressPrice = price[1];
            order.Name = orderinfo.linkMan;
            order.Mobile = orderinfo.mobile;
            order.Address = orderinfo.address;
            order.Remark = orderinfo.remark;
            order.IsPay = 0;
            order.PayType = 1;
            order.AddTime = DateTime.Now;
            order.CouponSubPrice = 0M;
            // Only the exact value kd sets IsOffline to 0. Any other peisongType, including null,
            // sets it to 1.
            if (orderinfo.peisongType=="kd")
            {
                order.IsOffline = 0;
            }
            else
            {
                order.IsOffline = 1;
            }
            order.IsTransfer = 0;
            order.IsSend = 0;
            order.IsDel = 0;
            int orderId = dboper.CreatOrder(order);
            // A non-positive id from CreatOrder is reported as REQUEST_LIMIT.
            if (orderId>0)
            {
                resp.code = RespneCode.OK;
                resp.count = 1;
                resp.data = order;
                resp.msg = "Creat Order successful";
            }
            else
            {
                resp.code = RespneCode.REQUEST_LIMIT;
                resp.count = 0;
                resp.data = null;
                resp.msg = "Creat Order fail";
            }

            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }
    }
}
