/*
 * Property bag for an order row with no DataRow constructor, so callers fill it field by field.
 * The order-create tests read OrderNo, TotalPrice, ExpressPrice and IsOffline back from it, and
 * IsOffline is 1 for peisongType zt and 0 for kd.
 */
using System;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// An order as it is written to the order table.
    /// </summary>
    public class Order
    {
        public int StoreId { get; set; }
        public int UserId { get; set; }
        public string OrderNo { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal PayPrice { get; set; }
        public decimal ExpressPrice { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Address { get; set; }
        public string Remark { get; set; }
        public int IsPay { get; set; }
        public int PayType { get; set; }
        /// <summary>
        /// A DateTime, unlike the long Unix seconds that WxAppTempleMsg keeps in addtime.
        /// </summary>
        public DateTime AddTime { get; set; }
        public decimal CouponSubPrice { get; set; }
        public int IsOffline { get; set; }
        public decimal Discount { get; set; }
        public int UserCouponId { get; set; }
        public int IsTransfer { get; set; }
        public int IsSend { get; set; }
        public int IsDel { get; set; }
    }
}
