namespace OKPlatform.Domain.Entity
{
    /// <summary>
    /// A goods with its comments and pictures.
    /// </summary>
    public class goodsinfo
    {
        public int goodsid { get; set; }
        public goods basicInfo { get; set; }
        public goodsCommentlist comment { get; set; }
        public picInfo[] pics { get; set; }
    }
}
