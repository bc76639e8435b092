namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// The user's profile as wechat gives it.
    /// </summary>
    public class UserInfo
    {
        public string nickname { get; set; }
        public int gender { get; set; }
        public string unionId { get; set; }
        public string avatarUrl { get; set; }
    }
}
