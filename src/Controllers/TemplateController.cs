/*
 * Records form ids for template messages. addTempleMsgFormid parses the posted string into
 * WxAppTempleMsgData and stamps it with GlobalConfig.GetTimeStamp. It then stores it through
 * OkDBHandle.AddTempleMsg and returns the stored record in an OKResponse serialized to JSON.
 */
using Newtonsoft.Json;
using OKPlatform.Domain;
using OKPlatform.Domain.Entity;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace OKPlatform.Controllers
{
    public class TemplateController : ApiController
    {
        [Route("api/template-msg/wxa/formId")]
        [HttpPost]
        public string addTempleMsgFormid([FromBody]string value)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
           
            // An empty string deserializes to null and skips storage. The response then carries
            // OKResponse's fields as constructed, since no branch sets them.
            WxAppTempleMsgData templeData = JsonConvert.DeserializeObject<WxAppTempleMsgData>(value);
            if (templeData != null)
            {
                OkDBHandle dboper = new OkDBHandle();
                // The timestamp is taken once here and passed to AddTempleMsg together with the
                // token, order number, type and form id.
                long ts = GlobalConfig.GetTimeStamp();
                WxAppTempleMsg templeMsg = dboper.AddTempleMsg(templeData.token, templeData.orderno, templeData.type, templeData.formId, ts);
                // A null record from AddTempleMsg is reported as REQUEST_LIMIT.
                if (templeMsg != null)
                {
                    resp.code = RespneCode.OK;
                    resp.count = 1;
                    resp.data = templeMsg;
                    resp.msg = "Add Temple Msg successful";
                }
                else
                {
                    resp.code = RespneCode.REQUEST_LIMIT;
                    resp.count = 0;
                    resp.data = null;
                    resp.msg = "Add Temple Msg fail";
                }
            }

            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }

        [Route("api/template-msg/put")]
        [HttpPost]
        public void SendTempleMsg([FromBody] string value)
        {

        }

        // PUT: api/Template/5
        public void Put(int id, [FromBody]string value)
        {
        }

        // DELETE: api/Template/5
        public void Delete(int id)
        {
        }
    }
}
