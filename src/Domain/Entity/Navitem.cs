namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// One navigation item.
    /// </summary>
    public class Navitem
    {
        public int id { get; set; }
        public string name { get; set; }
        public string picname { get; set; }
    }
}
