namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A store's navigation items.
    /// </summary>
    public class Navi
    {
        public Navitem[] Navis { get; set; }
        public int StoreId { get; set; }
    }
}
