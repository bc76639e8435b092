/*
 * Serves goods listings, per-variant prices, goods details with comments and pictures, hot goods,
 * and coupon operations. Most actions call OkDBHandle and wrap its result in an OKResponse
 * serialized to a JSON string: OK with the data when something is found, ERROR with null data
 * otherwise. GetPrice and Get instead query through DBHelper directly. The coupon fetch reads its
 * id and token from a JSON body parsed into a private shape class, and the user coupon list takes
 * its token from the query string.
 */
using Newtonsoft.Json;
using OKPlatform.Domain;
using OKPlatform.Domain.Entity;
using OKPlatform.Domain.Encrypt;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Data;
using System.Security.Cryptography;

namespace OKPlatform.Controllers
{
    public class GoodsController : ApiController
    {
        /// <summary>
        /// Flat shape serialized by GetPrice: the variant's price, name and amount, plus the two
        /// ids that selected it.
        /// </summary>
        private class goodsPrice
        {
            public int goodsId { get; set; }
            public int typeId { get; set; }
            public string name { get; set; }
            public decimal price { get; set; }
            public decimal amount { get; set; }
        }
        /// <summary>
        /// page and pageSize go straight to GetGoodListByPages. The response count is the length of
        /// the returned page, not a total across all pages.
        /// </summary>
        [Route("api/Goods/list/")]
        [HttpGet]
        public string Getlist(int storeid,int catid,int page,int pageSize)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            goodsList thelist = dboper.GetGoodListByPages(storeid, catid, page, pageSize);
            // Only a null result counts as failure here. An empty goodsdata array still returns OK
            // with a count of 0.
            if (thelist!=null)
            {
                resp.code = RespneCode.OK;
                resp.count = thelist.goodsdata.Length;
                resp.data = thelist.goodsdata;
                resp.msg = "Get goods list success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "Get goods list fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        [Route("api/Goods/Price")]
        [HttpGet]
        public string GetPrice(int goodsId,int typeId)
        {
            string sqlGetInfo = "select * from " + GlobalConfig.GoodsTb + " where id=" + goodsId;
            DataTable dtGoods = DBHelper.GetDataTable(null, sqlGetInfo);
            string retGoodsPrice = string.Empty;
            // When no goods row matches, the method returns an empty string rather than an
            // OKResponse.
            if (dtGoods.Rows.Count>0)
            {
                // goodsattrinfo parses the row's attr text. typeId then selects the entry in
                // goodsattrs whose price, name and amount are copied into the reply.
                goodsattrinfo attrInfo = new goodsattrinfo(goodsId,dtGoods.Rows[0]["attr"].ToString());
                goodsPrice _goodsPrice = new goodsPrice()
                {
                    price = attrInfo.goodsattrs[typeId].price,
                    name = attrInfo.goodsattrs[typeId].name,
                    goodsId = goodsId,
                    typeId = typeId,
                    amount = attrInfo.goodsattrs[typeId].amount
                };
                // The price object is serialized bare, without the OKResponse wrapper that the
                // other actions use.
                retGoodsPrice = JsonConvert.SerializeObject(_goodsPrice);
            }
            return retGoodsPrice;
        }
        [Route("api/Goods")]
        [HttpGet]
        public string Get(int id)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            SqlParameter[] param ={
                                     new SqlParameter("@GoodsID",id)
                                 };
            // The code reads three result sets from GoodsInfoGet by position: the goods row, then
            // its comments, then its pictures. The table indexes below depend on that order.
            DataSet ds = DBHelper.ExecuteSP(null,GlobalConfig.GoodsTb,"GoodsInfoGet", param);
            
            DataTable dtbGoodInfos = ds.Tables[0];
            goodsinfo goodsInfo = new goodsinfo();
            goodsInfo.goodsid = id;
            // Comments and pictures are read only once the goods row exists. With no goods row the
            // response is ERROR even if the other result sets have rows.
            if (dtbGoodInfos!=null && dtbGoodInfos.Rows.Count>0)
            {
                goodsInfo.basicInfo = new goods(dtbGoodInfos.Rows[0]);
                //get Comment
                DataTable dtbComments = ds.Tables[1];
                // With no comment rows this method leaves comment unset and builds no empty list.
                if (dtbComments.Rows.Count>0)
                {
                    goodsInfo.comment = new goodsCommentlist(dtbComments);
                }
                //get good banner list
                DataTable dtbPics = ds.Tables[2];
                if (dtbPics.Rows.Count>0)
                {
                    // The pics array is sized to the row count, so picture row i fills slot i.
                    goodsInfo.pics = new picInfo[dtbPics.Rows.Count];
                    for (int i = 0; i < dtbPics.Rows.Count; i++)
                    {
                        picInfo mypic = new picInfo();
                        // A DBNull pic_url becomes an empty string through ToString, while DBNull
                        // in id or goods_id makes Convert.ToInt32 throw.
                        mypic.id = Convert.ToInt32(dtbPics.Rows[i]["id"]);
                        mypic.goodsid = Convert.ToInt32(dtbPics.Rows[i]["goods_id"]);
                        mypic.picurl = dtbPics.Rows[i]["pic_url"].ToString();
                        goodsInfo.pics[i] = mypic;
                    }
                }
                resp.code = RespneCode.OK;
                resp.count = 1;
                resp.data = goodsInfo;
                resp.msg = "get good info success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "get good info fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        [Route("api/Goods/Hot")]
        [HttpGet]
        public string GetHotGoods(int StoreId)
        {
            string apiResult = string.Empty;
            OkDBHandle dboper = new OkDBHandle();
            OKResponse resp = new OKResponse();
            goods[] mygoodslist = dboper.GetHotGoodsList(StoreId, 1);
            // An empty array is treated the same as null and reported as ERROR.
            if (mygoodslist != null && mygoodslist.Length>0)
            {
                resp.code = RespneCode.OK;
                resp.count = mygoodslist.Length;
                resp.data = mygoodslist;
                resp.msg = "get hot goods list success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "get hot goods list fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        [Route("api/Goods/CouponList")]
        [HttpGet]
        public string GetCouponsList(int StoreId)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            StoreCoupon[] coupons = dboper.GetCouponList(StoreId);
            // A store with no coupons gets ERROR, not OK with an empty list.
            if (coupons!=null && coupons.Length>0)
            {
                resp.code = RespneCode.OK;
                resp.count = coupons.Length;
                resp.data = coupons;
                resp.msg = "get suuccess ";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "get fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }
        [Route("api/Goods/CouponDetail")]
        [HttpGet]
        public string GetCouponsDetail(int id)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            StoreCoupon mycoupon = dboper.GetCouponsDetail(id);
            if (mycoupon!=null)
            {
                resp.code = RespneCode.OK;
                resp.count = 1;
                resp.data = mycoupon;
                resp.msg = "get success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "get fail";
            }

            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        /// <summary>
        /// Body shape for CouponFetch: the coupon id and the user's token.
        /// </summary>
        private class couponGet
        {
            public int id { get; set; }
            public string token { get; set; }
        }

        [Route("api/Goods/CouponFetch")]
        [HttpPost]
        public string CouponFetch([FromBody]object value)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            if (value!=null)
            {
                // The body is bound as a plain object, and its ToString text is parsed again into
                // couponGet. Fields missing from the JSON keep their defaults: 0 for id and null
                // for token.
                couponGet inputInfo = JsonConvert.DeserializeObject<couponGet>(value.ToString());
                OkDBHandle dboper = new OkDBHandle();
                int res = dboper.FetchCoupons(inputInfo.id, inputInfo.token);
                // FetchCoupons signals success with a positive number. Zero or a negative result
                // both give ERROR.
                if (res>0)
                {
                    resp.code = RespneCode.OK;
                    resp.count = 1;
                    resp.data = null;
                    resp.msg = "领取成功";
                }
                else
                {
                    resp.code = RespneCode.ERROR;
                    resp.count = 0;
                    resp.data = null;
                    resp.msg = "领取失败";
                }
            }
            else
            {
                // A missing body is reported with NOT_VALID_TOKEN rather than ERROR.
                resp.code = RespneCode.NOT_VALID_TOKEN;
                resp.count = 0;
                resp.data = null;
                resp.msg = "传递参数为空";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        private class myCoupon
        {
            public int status { get; set; }
            public string token { get; set; }
        }

        [Route("api/Goods/MyCoupons")]
        [HttpGet]
        public string GetMyCoupons(string token,int status)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            // Only a null token is rejected here. An empty string is passed on to GetUserCoupons
            // together with the unchanged status.
            if (token != null)
            {
                OkDBHandle dboper = new OkDBHandle();
                StoreCoupon[] coupons = dboper.GetUserCoupons(token, status);
                if (coupons != null && coupons.Length>0)
                {
                    resp.code = RespneCode.OK;
                    resp.count = coupons.Length;
                    resp.data = coupons;
                    resp.msg = "get success";
                }
                else
                {
                    resp.code = RespneCode.ERROR;
                    resp.count = 0;
                    resp.data = null;
                    resp.msg = "获取失败";
                }
            }
            else
            {
                resp.code = RespneCode.NOT_VALID_TOKEN;
                resp.count = 0;
                resp.data = null;
                resp.msg = "传入参数为空";
            }

            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }
    }
}
