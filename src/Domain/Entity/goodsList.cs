/*
 * Wraps rows of goods, optionally with the store and category they were read for.
 */
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// Goods of a store's category.
    /// </summary>
    public class goodsList
    {
        public int storeId { get; set; }
        public int catId { get; set; }
        public goods[] goodsdata { get; set; }

        /// <summary>
        /// Leaves goodsdata null, unlike both other constructors.
        /// </summary>
        public goodsList()
        {
        }

        /// <summary>
        /// Chains to the rows constructor, so goodsdata is filled before storeId and catId are set.
        /// </summary>
        public goodsList(int storeid, int catid, DataRowCollection rows) : this(rows)
        {
            storeId = storeid;
            catId = catid;
        }

        public goodsList(DataRowCollection rows)
        {
            goodsdata = new goods[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                goodsdata[i] = new goods(rows[i]);
            }
        }
    }
}
