namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// The body of an order request; goodsJsonStr holds a JSON array of GoodsJsonString.
    /// </summary>
    public class OrderPostData
    {
        public string token { get; set; }
        public string goodsJsonStr { get; set; }
        public string linkMan { get; set; }
        public string mobile { get; set; }
        public string address { get; set; }
        public string remark { get; set; }
        public string peisongType { get; set; }
    }
}
