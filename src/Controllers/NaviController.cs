/*
 * Reads navigation items through DBHelper from the table named in GlobalConfig.NaviTb. GetNavis
 * returns every item of one store, wrapped in a Navi object and serialized to a JSON string.
 * GetNaviInfo returns a single Navitem for Web API to serialize and answers 404 when no row
 * matches.
 */
using OKPlatform.Domain.Entity;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Data;
using Newtonsoft.Json;

namespace OKPlatform.Controllers
{
    public class NaviController : ApiController
    {
        // GET: api/Navi
        [Route("api/Navi")]
        [HttpGet]
        public string GetNavis(int storeid)
        {
            string sqlSearch = "select * from " + GlobalConfig.NaviTb + " where store_id=" + storeid;
            DataTable dtNavis = DBHelper.GetDataTable(null,sqlSearch);
            // The array is sized to the row count, so a store with no rows yields an empty Navis
            // array rather than an error.
            Navitem[] items = new Navitem[dtNavis.Rows.Count];
            for (int i = 0; i < dtNavis.Rows.Count; i++)
            {
                DataRow dr = dtNavis.Rows[i];
                Navitem item = new Navitem();
                item.id = Convert.ToInt32(dr["id"]);
                item.name = dr["name"].ToString();
                item.picname = dr["pic_name"].ToString();
                items[i] = item;
            }
            Navi navis = new Navi() { Navis = items,StoreId = storeid};

            return JsonConvert.SerializeObject(navis);
        }

        // GET: api/Navi/5
        [Route("api/Navi/{id=5}")]
        [HttpGet]
        public Navitem GetNaviInfo(int id)
        {
            string sqlSearch = "select * from " + GlobalConfig.NaviTb + " where id=" + id;
            DataTable dtNavi = DBHelper.GetDataTable(null, sqlSearch);
            if (dtNavi.Rows.Count == 0)
            {
                // Throwing HttpResponseException makes Web API reply with 404 Not Found instead of
                // returning an item.
                throw new HttpResponseException(HttpStatusCode.NotFound);
            }
            Navitem item = new Navitem();
            // Only the first row is read. If several rows share the id, the rest are ignored.
            item.id = Convert.ToInt32(dtNavi.Rows[0]["id"]);
            item.name = dtNavi.Rows[0]["name"].ToString();
            item.picname = dtNavi.Rows[0]["pic_name"].ToString();
            return item;
        }

        // POST: api/Navi
        public void Post([FromBody]Navi  navitems)
        {
        }

        // PUT: api/Navi/5
        public void Put(int id, [FromBody]Navitem navitem)
        {
        }

        // DELETE: api/Navi/5
        public void Delete(int id)
        {
        }
    }
}
