/*
 * Serves a GET endpoint that returns a store's banners as a JSON-serialized OKResponse. The Type
 * query value picks the branch. "app" gets a fixed no-data reply. "index" with a StoreId loads
 * banners through OkDBHandle and reports success or failure by whether any came back.
 */
using System.Web.Http;

using Newtonsoft.Json;
using OKPlatform.Domain;
using OKPlatform.Domain.Entity;
using System.Web;
using System;
using Newtonsoft.Json.Linq;

namespace OKPlatform.Controllers
{
    /// <summary>
    /// 横幅展示类
    /// </summary>
    public class BannerController : ApiController
    {
        /// <summary>
        /// 获取横幅/轮播列表
        /// </summary>
        /// <param name="Type">代表获取类别 种类包括 app/index</param>
        /// <param name="StoreId">商户ID</param>
        /// <returns></returns>
        [Route("api/banner/list")]
        [HttpGet]
        public string GetBannerList(string Type, string StoreId)
        {
            string strret = string.Empty;
            OKResponse resRep = new OKResponse();
            // The comparison is exact and case-sensitive, so "App" or "INDEX" match neither
            // branch. Such values, and "index" with a null or empty StoreId, skip both branches,
            // and resRep is serialized with none of its fields set here.
            if (Type == "app")
            {
                resRep.code = RespneCode.NoData;
                resRep.count = 0;
                resRep.data = null;
                resRep.msg = "No banner info";
            }
            else if (Type == "index" && !string.IsNullOrEmpty(StoreId))
            {
                OkDBHandle dbHandle = new OkDBHandle();
                // Convert.ToInt32 throws on a non-numeric StoreId such as "abc", and nothing in
                // this method catches it. A null or empty StoreId never reaches this line because
                // of the check above.
                StoreBanner[] storeBanners = dbHandle.GetStoreBannersByStoreId( Convert.ToInt32(StoreId));
                // GetStoreBannersByStoreId gives null rather than an empty array when nothing
                // matches or its query throws, so both tests are needed before reading Length.
                if (storeBanners!=null && storeBanners.Length>0)
                {
                    resRep.code = RespneCode.Sucess;
                    resRep.count = storeBanners.Length;
                    resRep.data = storeBanners;
                    resRep.msg = "get success";
                }
                else
                {
                    resRep.code = RespneCode.Fail;
                    resRep.count = 0;
                    resRep.data = null;
                    resRep.msg = "get fail";
                }
            }
            strret = JsonConvert.SerializeObject(resRep);
            return strret;
        }

        // GET: api/Banner/5
        public string Get(int id)
        {
            return "value";
        }

        // POST: api/Banner
        public void Post([FromBody]string value)
        {
        }

        // PUT: api/Banner/5
        public void Put(int id, [FromBody]string value)
        {
        }

        // DELETE: api/Banner/5
        public void Delete(int id)
        {
        }

        private class bannerRes
        {
            public string type { get; set; }
            public string storeid { get; set; }
        }
    }
}
