/*
 * Maps one goods row, with the postage rule, weight and volume that the express price needs;
 * goodsList builds one per row and goodsinfo carries one as basicInfo.
 */
using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A goods row as a list shows it, with its postage rule, weight and volume.
    /// </summary>
    public class goods
    {
        public int id { get; set; }
        public int storeid { get; set; }
        public int catid { get; set; }
        public string name { get; set; }
        public decimal price { get; set; }
        public string coverpic { get; set; }
        /// <summary>
        /// An int naming the goods' postage rule, as the class summary says, not an amount of
        /// money; price, weight and volume are decimals.
        /// </summary>
        public int freight { get; set; }
        public decimal weight { get; set; }
        public decimal volume { get; set; }

        public goods(DataRow dr)
        {
            id = Convert.ToInt32(dr["id"]);
            storeid = Convert.ToInt32(dr["store_id"]);
            catid = Convert.ToInt32(dr["cat_id"]);
            name = dr["name"].ToString();
            price = Convert.ToDecimal(dr["price"]);
            coverpic = dr["cover_pic"].ToString();
            freight = Convert.ToInt32(dr["freight"]);
            weight = Convert.ToDecimal(dr["weight"]);
            volume = Convert.ToDecimal(dr["volume"]);
        }
    }
}
