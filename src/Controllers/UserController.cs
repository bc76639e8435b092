/*
 * Answers user queries keyed by an access token: user details, the address list, the default
 * address, vip level, and address deletion. GetDetail queries the user table directly through
 * DBHelper, while the other token actions go through OkDBHandle. Each wraps its result in an
 * OKResponse serialized to a JSON string, with null data and ERROR or REQUEST_LIMIT on failure.
 * GetUserPawByName returns DESEncrypt's output for a fixed input.
 */
using Newtonsoft.Json;
using OKPlatform.Domain;
using OKPlatform.Domain.Entity;
using OKPlatform.Domain.Encrypt;
using System;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Data;
using System.Security.Cryptography;

namespace OKPlatform.Controllers
{
    public class UserController : ApiController
    {
        [Route("api/user/userpaw")]
        [HttpGet]
        public string GetUserPawByName()
        {
            // The input is a constant, and no request data is used.
            string pw = DESEncrypt.Encrypt("admin");
            return pw;
        }
        /// <summary>
        /// 获取用户详细信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [Route("api/user/detail")]
        [HttpGet]
        public string GetDetail(string token)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            // A null token becomes an empty string, and each single quote is doubled so the token
            // stays inside the quoted SQL literal. For example, the token a'b is written as a''b.
            string safeToken = (token ?? string.Empty).Replace("'", "''");
            // Rows with a nonzero is_delete are excluded, so such a user gets the error response.
            string sqlGetUser = "select * from " + GlobalConfig.UserTb + " where access_token='" + safeToken + "' and is_delete=0";
            DataTable dtUser = DBHelper.GetDataTable(null, sqlGetUser);
            if (dtUser != null && dtUser.Rows.Count > 0)
            {
                // If several rows match the token, only the first is used.
                WxUser theUser = new WxUser(dtUser.Rows[0]);
                resp.code = RespneCode.OK;
                resp.count = 1;
                resp.data = theUser;
                resp.msg = "get user info success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "get user info fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        [Route("api/user/shopaddress/delete")]
        [HttpPost]
        public string DeleteUserAddress(int id,string token)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();

            OkDBHandle dboper = new OkDBHandle();
            // The id and token are both passed on. A positive retRows is reported back as both
            // count and data.
            int retRows = dboper.DeleteUserAddress(id,token);
            if (retRows>0)
            {
                resp.code = RespneCode.OK;
                resp.count = retRows;
                resp.data = retRows;
                resp.msg = "delete success";
            }
            else
            {
                // Zero or fewer affected rows is reported as REQUEST_LIMIT rather than ERROR.
                resp.code = RespneCode.REQUEST_LIMIT;
                resp.count = 0;
                resp.data = null;
                resp.msg = "delete fail";
            }

            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        [Route("api/user/shopaddress/list")]
        [HttpGet]
        public string GetAddress(string token)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            // GetAddress passes 2 and GetUserDefaultAddress passes 1 to this same call. How that
            // value is handled is left to GetUserAddress.
            Address[] addresses = dboper.GetUserAddress(token, 2);
            // An empty address list is reported as ERROR, just like a null one.
            if (addresses != null && addresses.Length > 0)
            {
                resp.code = RespneCode.OK;
                resp.count = addresses.Length;
                resp.data = addresses;
                resp.msg = "get address info success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "get address info fail";
            }

            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        [Route("api/user/shopaddress/default")]
        [HttpGet]
        public string GetUserDefaultAddress(string token)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            Address[] addresses = dboper.GetUserAddress(token,1);
            if (addresses != null && addresses.Length>0)
            {
                // Only the first address returned is used, and it is sent back as a reAddress
                // built from it.
                reAddress retAddress = new reAddress(addresses[0]);
                
                resp.code = RespneCode.OK;
                resp.count = 1;
                resp.data = retAddress;
                resp.msg = "get address success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "get address fail";
            }

            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }
        /// <summary>
        /// 获取用户vip等级
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [Route("api/user/vipLevel")]
        [HttpGet]
        public string GetvipLevel(string token)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            // Only VipLevel is sent back, not the whole user record.
            WxUser wxuser = dboper.GetUserEByToken(token);
            if (wxuser != null)
            {
                resp.code = RespneCode.OK;
                resp.count = 1;
                resp.data = wxuser.VipLevel;
                resp.msg = "get user info success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "get user info fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }
    }
}
