/// <summary>
/// Reply codes. NONE, OK and SUCCESS are all 0. The login errors are the codes the login
/// server answers with; a stand-in server must send the same numbers.
/// </summary>
public enum EOutCode
{
    NONE = 0,
    OK = 0,
    SUCCESS = 0,
    EMPTY_DATA = 1,
    ERR_DB_SP_MYSQL_AGREE_1 = 2,
    ERR_VERSION_MISMATCH = 3,
    ERR_SERVER_TIME_MISMATCH = 4,
}
