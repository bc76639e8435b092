using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A store, with its wechat app when it was read with it.
    /// </summary>
    public class Store
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IsOffline { get; set; }
        public WxApp wxApp { get; set; }

        public Store(DataRow dr)
        {
            Id = Convert.ToInt32(dr["id"]);
            Name = dr["name"].ToString();
            IsOffline = Convert.ToInt32(dr["is_offline"]);
        }
    }
}
