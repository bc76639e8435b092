namespace OKPlatform.Domain
{
    /// <summary>
    /// Answer codes. OK and Sucess both mean success.
    /// </summary>
    public enum RespneCode
    {
        OK = 0,
        Sucess = 0,
        ERROR = 1,
        Fail = 2,
        NoData = 3,
        NOT_VALID_TOKEN = 4,
        REQUEST_LIMIT = 5
    }
}
