namespace OKPlatform.Domain
{
    /// <summary>
    /// The answer every controller action serializes: a code, a count, the data and a message.
    /// </summary>
    public class OKResponse
    {
        public RespneCode code { get; set; }
        public int count { get; set; }
        public object data { get; set; }
        public string msg { get; set; }
    }
}
