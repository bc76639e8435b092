/*
 * Reads a wechat app's id and app_id columns from a row; a DBNull id throws in Convert.ToInt32.
 */
using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A store's wechat mini-program app.
    /// </summary>
    public class WxApp
    {
        public int Id { get; set; }
        public string AppId { get; set; }

        public WxApp(DataRow dr)
        {
            Id = Convert.ToInt32(dr["id"]);
            AppId = dr["app_id"].ToString();
        }
    }
}
