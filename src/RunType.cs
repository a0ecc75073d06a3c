/// <summary>
/// 运行类型: the server set the client runs against, the number of its sections in centerManager
/// (web_url_N, test_user_infoN).
/// </summary>
public enum RunType
{
    TestET = 1,             //测试环境
    TestRelease = 2,        //测试正式环境
    Release_Dolphin = 3,    //正式环境(阿波罗)
    New_Release_MSDK = 4,   //正式环境(MSDK)
}
