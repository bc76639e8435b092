/*
 * Holds one postage rule read from a data row, with first and additional weight, volume and price
 * plus an additional count; extype picks which of them apply, per the class summary. Every column
 * goes through Convert, so a DBNull in any of them makes the constructor throw.
 */
using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A postage rule: extype 0 flat, 1 by weight, 2 by count, 3 by volume.
    /// </summary>
    public class GoodFreight
    {
        /// <summary>
        /// Taken as stored; a value outside 0 to 3 is not rejected here.
        /// </summary>
        public int extype { get; set; }
        public decimal firstweight { get; set; }
        public decimal addweight { get; set; }
        public decimal firstvolume { get; set; }
        public decimal addvolume { get; set; }
        public decimal firstprice { get; set; }
        public decimal addprice { get; set; }
        public int addnum { get; set; }

        public GoodFreight(DataRow dr)
        {
            extype = Convert.ToInt32(dr["ex_type"]);
            firstweight = Convert.ToDecimal(dr["first_weight"]);
            addweight = Convert.ToDecimal(dr["add_weight"]);
            firstvolume = Convert.ToDecimal(dr["first_volume"]);
            addvolume = Convert.ToDecimal(dr["add_volume"]);
            firstprice = Convert.ToDecimal(dr["first_price"]);
            addprice = Convert.ToDecimal(dr["add_price"]);
            addnum = Convert.ToInt32(dr["add_num"]);
        }
    }
}
