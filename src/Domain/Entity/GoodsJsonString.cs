namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// One line of an order: a goods id and how many.
    /// </summary>
    public class GoodsJsonString
    {
        public int goodsId { get; set; }
        public int number { get; set; }
    }
}
