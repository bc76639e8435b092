/*
 * Maps one user row; for token-alice the tests expect NickName Alice and level 3.
 */
using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A mini-program user of a store.
    /// </summary>
    public class WxUser
    {
        public int Id { get; set; }
        public int StoreId { get; set; }
        public string NickName { get; set; }
        public string AvatarUrl { get; set; }
        public int VipLevel { get; set; }

        public WxUser(DataRow dr)
        {
            Id = Convert.ToInt32(dr["id"]);
            StoreId = Convert.ToInt32(dr["store_id"]);
            NickName = dr["nickname"].ToString();
            AvatarUrl = dr["avatar_url"].ToString();
            // The column read is level, so renaming the property does not change what is read.
            VipLevel = Convert.ToInt32(dr["level"]);
        }
    }
}
