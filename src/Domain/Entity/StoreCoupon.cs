using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A store's coupon: what it takes off and the least order it needs.
    /// </summary>
    public class StoreCoupon
    {
        public int id { get; set; }
        public int storeid { get; set; }
        public string name { get; set; }
        public decimal subprice { get; set; }
        public decimal minprice { get; set; }

        public StoreCoupon(DataRow dr)
        {
            id = Convert.ToInt32(dr["id"]);
            storeid = Convert.ToInt32(dr["store_id"]);
            name = dr["name"].ToString();
            subprice = Convert.ToDecimal(dr["sub_price"]);
            minprice = Convert.ToDecimal(dr["min_price"]);
        }
    }
}
