namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// The body of a form id request.
    /// </summary>
    public class WxAppTempleMsgData
    {
        public string token { get; set; }
        public string orderno { get; set; }
        public string type { get; set; }
        public string formId { get; set; }
    }
}
