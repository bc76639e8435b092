namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// The open id and session key of a wechat login.
    /// </summary>
    public class WxOpenIdAndSessionKey
    {
        public string openid { get; set; }
        public string session_key { get; set; }
    }
}
