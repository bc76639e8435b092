/*
 * Turns a whole DataTable of comments into an array with one goodsComment per row, in table order.
 */
using System;
using System.Data;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// The comments of a goods.
    /// </summary>
    public class goodsCommentlist
    {
        public goodsComment[] comments { get; set; }

        public goodsCommentlist(DataTable dt)
        {
            // Sized from Rows.Count first, so an empty table gives an empty array, not null.
            comments = new goodsComment[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // The index follows the row index, so the tests see comments 1 and 2 of goods 1 in
                // that order.
                comments[i] = new goodsComment()
                {
                    id = Convert.ToInt32(dr["id"]),
                    userid = Convert.ToInt32(dr["user_id"]),
                    score = Convert.ToInt32(dr["score"]),
                    content = dr["content"].ToString()
                };
            }
        }
    }

    /// <summary>
    /// One comment on a goods.
    /// </summary>
    public class goodsComment
    {
        public int id { get; set; }
        public int userid { get; set; }
        public int score { get; set; }
        public string content { get; set; }
    }
}
