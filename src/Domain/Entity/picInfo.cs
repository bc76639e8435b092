namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A picture of a goods.
    /// </summary>
    public class picInfo
    {
        public int id { get; set; }
        public int goodsid { get; set; }
        public string picurl { get; set; }
    }
}
