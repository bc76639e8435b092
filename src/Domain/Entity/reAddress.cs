namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// The default address as the client reads it: the whole address in one line.
    /// </summary>
    public class reAddress
    {
        public int id { get; set; }
        public string name { get; set; }
        public string mobile { get; set; }
        public string address { get; set; }

        public reAddress(Address addr)
        {
            id = addr.Id;
            name = addr.Name;
            mobile = addr.Mobile;
            address = addr.Province + addr.City + addr.District + addr.Detail;
        }
    }
}
