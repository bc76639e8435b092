/*
 * Maps one banner row, including pic_url, page_url and sort, onto lower-case properties; the index
 * banner list of store 1 answers ids 1 and 2.
 */
using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A banner of a store's index page.
    /// </summary>
    public class StoreBanner
    {
        public int id { get; set; }
        public int storeid { get; set; }
        public string title { get; set; }
        public string picurl { get; set; }
        public string pageurl { get; set; }
        /// <summary>
        /// Only read here; nothing in this class orders by it.
        /// </summary>
        public int sort { get; set; }

        public StoreBanner(DataRow dr)
        {
            id = Convert.ToInt32(dr["id"]);
            storeid = Convert.ToInt32(dr["store_id"]);
            title = dr["title"].ToString();
            picurl = dr["pic_url"].ToString();
            pageurl = dr["page_url"].ToString();
            sort = Convert.ToInt32(dr["sort"]);
        }
    }
}
