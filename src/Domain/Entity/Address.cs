/*
 * Builds a delivery address from one data row, reading each snake_case column; a DBNull in id,
 * user_id or is_default makes Convert.ToInt32 throw, while a DBNull text column becomes an empty
 * string.
 */
using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A user's delivery address.
    /// </summary>
    public class Address
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string District { get; set; }
        public string Detail { get; set; }
        /// <summary>
        /// Kept as an int read from is_default, not a bool.
        /// </summary>
        public int IsDefault { get; set; }

        public Address(DataRow dr)
        {
            Id = Convert.ToInt32(dr["id"]);
            UserId = Convert.ToInt32(dr["user_id"]);
            Name = dr["name"].ToString();
            Mobile = dr["mobile"].ToString();
            Province = dr["province"].ToString();
            City = dr["city"].ToString();
            District = dr["district"].ToString();
            // reAddress later joins Province, City, District and Detail in that order with no
            // separator.
            Detail = dr["detail"].ToString();
            IsDefault = Convert.ToInt32(dr["is_default"]);
        }
    }
}
