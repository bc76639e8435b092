using Newtonsoft.Json;

namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// The spec types of a goods, read from its attr column: a JSON array, one object a type.
    /// </summary>
    public class goodsattrinfo
    {
        public int goodsid { get; set; }
        public goodsattr[] goodsattrs { get; set; }

        public goodsattrinfo(int goodsId, string attr)
        {
            goodsid = goodsId;
            goodsattrs = JsonConvert.DeserializeObject<goodsattr[]>(attr);
        }
    }

    /// <summary>
    /// One spec type: its name, price and amount in stock.
    /// </summary>
    public class goodsattr
    {
        public string name { get; set; }
        public decimal price { get; set; }
        public int amount { get; set; }
    }
}
