/*
 * Serves a store's category list and deletes a category by id. The list action asks OkDBHandle for
 * a DataTable of category rows, maps each row to a StoreCategory, and wraps the array in an
 * OKResponse that is serialized to a JSON string. The delete action builds a SQL delete statement
 * against the table named in GlobalConfig.CategoryTb and runs it through DBHelper.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using OKPlatform.Domain;
using OKPlatform.Domain.Entity;
using Newtonsoft.Json;
using System.Data;
using System.Data.SqlClient;

namespace OKPlatform.Controllers
{
    public class CategoryController : ApiController
    {
        [Route("api/Category/list")]
        [HttpGet]
        public string GetCategoryList(string storeid)
        {
            string apiResult = string.Empty;
            OKResponse resp = new OKResponse();
            OkDBHandle dboper = new OkDBHandle();
            DataTable dtCategory = dboper.GetCategoryList(storeid);
            // A null table and an empty table both go to the error branch, so a store with no
            // categories is reported as a failure with null data.
            if (dtCategory != null && dtCategory.Rows.Count > 0)
            {
                StoreCategory[] cats = new StoreCategory[dtCategory.Rows.Count];
                for (int i = 0; i < dtCategory.Rows.Count; i++)
                {
                    DataRow dr = dtCategory.Rows[i];
                    StoreCategory cat = new StoreCategory();
                    // Convert.ToInt32 throws on DBNull, so id, store_id, parent_id and sort must
                    // hold values in every row.
                    cat.id = Convert.ToInt32(dr["id"]);
                    cat.name = dr["name"].ToString();
                    cat.storeid = Convert.ToInt32(dr["store_id"]);
                    cat.pid = Convert.ToInt32(dr["parent_id"]);
                    cat.sort = Convert.ToInt32(dr["sort"]);
                    cats[i] = cat;
                }
                resp.code = RespneCode.OK;
                resp.count = cats.Length;
                resp.data = cats;
                resp.msg = "Get category success";
            }
            else
            {
                resp.code = RespneCode.ERROR;
                resp.count = 0;
                resp.data = null;
                resp.msg = "Get category fail";
            }
            apiResult = JsonConvert.SerializeObject(resp);
            return apiResult;
        }
        [Route("api/Category/delete")]
        [HttpPost]
        public void Delete(int id)
        {
            // The id is an int, so the text appended after id= holds only digits and an optional
            // minus sign. Nothing is returned, so the caller cannot tell whether a row was
            // removed.
            string sqlDelete = "delete from " + GlobalConfig.CategoryTb + " where id=" + id;
            DBHelper.ExecuteNonQuery(null, sqlDelete);
        }
    }
}
