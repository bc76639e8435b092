namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// An access token.
    /// </summary>
    public class WxAccessToken
    {
        public string access_token { get; set; }
    }
}
