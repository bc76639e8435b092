/*
 * Maps one stored form-id row; the form-id test reads formid and userid back from this shape after
 * posting a token and form id.
 */
using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A stored form id, kept for sending a template message later.
    /// </summary>
    public class WxAppTempleMsg
    {
        public int id { get; set; }
        public int userid { get; set; }
        public string formid { get; set; }
        public string orderno { get; set; }
        public string type { get; set; }
        public int sendcount { get; set; }
        /// <summary>
        /// A long, the type GlobalConfig.GetTimeStamp returns for Unix seconds; Convert.ToInt64
        /// throws on DBNull.
        /// </summary>
        public long addtime { get; set; }

        public WxAppTempleMsg(DataRow dr)
        {
            id = Convert.ToInt32(dr["id"]);
            userid = Convert.ToInt32(dr["user_id"]);
            formid = dr["form_id"].ToString();
            orderno = dr["order_no"].ToString();
            type = dr["type"].ToString();
            sendcount = Convert.ToInt32(dr["send_count"]);
            addtime = Convert.ToInt64(dr["addtime"]);
        }
    }
}
