/*
 * Returns settings of the store matched by an application id. Each lookup action loads a Store
 * through OkDBHandle.GetStoreObjByAppId and, if one is found, picks a value for each requested
 * key. GetConfig sends every key through GetValueByKey, while GetMallName uses its own smaller
 * switch. Results go back as an OKResponse serialized to a JSON string, with an error code and
 * null data when no store matches.
 */
using Newtonsoft.Json;
using OKPlatform.Domain;
using OKPlatform.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace OKPlatform.Controllers
{
    public class ConfigController : ApiController
    {
        [Route("api/config/version")]
        [HttpGet]
        public string GetVersion()
        {
            // Returns a fixed version string without any store or database lookup.
            return "20190704";
        }

        [Route("api/config/get-value")]
        [HttpGet]
        public string GetMallName(string key,string AppId)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            // Every switch branch overwrites retValue, so this initial empty string never reaches
            // the response.
            object retValue = "";
            Store store = dboper.GetStoreObjByAppId(AppId);
            if (store!=null)
            {
                switch (key)
                {
                    // Only mallName yields a single field. The key store and any other key,
                    // including null, return the whole Store object.
                    case "mallName":retValue = store.Name;break;
                    case "store":retValue = store;break;
                    default:retValue = store;break;
                }
                resp.code = RespneCode.OK;
                resp.count = 1;
                resp.data = retValue;
                resp.msg = "Get config info success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "Get config info fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }


        /// <summary>
        /// Maps one key to a value of the given store: mallName gives Name, ALLOW_SELF_COLLECTION
        /// gives IsOffline, and store or any unknown key gives the whole Store. A null store yields
        /// null.
        /// </summary>
        private object GetValueByKey(Store store,string key)
        {
            object ob = null;
            if (store!=null)
            {
                switch (key)
                {
                    case "mallName":
                        ob = store.Name;
                        break;
                    case "store":
                        ob = store;
                        break;
                    case "ALLOW_SELF_COLLECTION":
                        ob = store.IsOffline;
                        break;
                    default:ob = store;break;
                }
            }
            return ob;
        }

        [Route("api/config/values")]
        [HttpGet]
        public string GetConfig(string keys, string AppId)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            Store store = dboper.GetStoreObjByAppId(AppId);
            if (store!=null)
            {
                // Keys are split on commas without trimming, so "mallName, store" looks up "
                // store", which falls to the default case and returns the whole Store. A null keys
                // value throws here.
                string[] aryKeys = keys.Split(',');
                if (aryKeys.Length>1)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so a list such as
                    // mallName,mallName makes the request fail.
                    Dictionary<string,object> retData = new Dictionary<string, object>();
                    for (int i = 0; i < aryKeys.Length; i++)
                    {
                        object keyValue = GetValueByKey(store,aryKeys[i]);
                        retData.Add(aryKeys[i],keyValue);
                    }
                    resp.code = RespneCode.OK;
                    resp.count = aryKeys.Length;
                    resp.data = retData;
                    resp.msg = "Get config info success";
                }
                else
                {
                    // With a single key the bare value is returned rather than a one-entry
                    // dictionary. Callers therefore get a different data shape for one key than
                    // for several.
                    object keyValue = GetValueByKey(store, keys);
                    resp.code = RespneCode.OK;
                    resp.count = 1;
                    resp.data = keyValue;
                    resp.msg = "Get config info success";
                }

            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "Get store fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }
    }
}
