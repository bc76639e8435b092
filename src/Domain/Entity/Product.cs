namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A product of the sample product list.
    /// </summary>
    public class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public decimal Price { get; set; }
        public double Discount { get; set; }
        public int Amount { get; set; }
    }
}
