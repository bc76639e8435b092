using System;

namespace OKPlatform
{
    /// <summary>
    /// Table names, order numbers and time stamps.
    /// </summary>
    public static class GlobalConfig
    {
        public const string UserTb = "okmall_user";
        public const string UserLoginTb = "okmall_user_auth_login";
        public const string StoreTb = "okmall_store";
        public const string StoreBannerTb = "okmall_store_banner";
        public const string CategoryTb = "okmall_cat";
        public const string GoodsTb = "okmall_goods";
        public const string NaviTb = "okmall_navi";
        public const string PostRuTb = "okmall_postage_rules";
        public const string CouponTb = "okmall_coupon";
        public const string AddressTb = "okmall_address";
        public const string WxAPPTb = "okmall_wechat_app";
        public const string WxAppFormTb = "okmall_form_id";

        private static readonly Random random = new Random();

        /// <summary>
        /// A new order number: the time to the millisecond, the store id and four random digits.
        /// </summary>
        public static string CreatOrderNo(int storeId)
        {
            lock (random)
            {
                return DateTime.Now.ToString("yyyyMMddHHmmssfff") + storeId.ToString() + random.Next(1000, 10000).ToString();
            }
        }

        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public static long GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
