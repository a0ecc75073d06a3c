/*
 * Holds process-wide switches and server-provided settings as static fields. CreateResPath runs at
 * most once successfully, guarded by haveInit. It sets input and background options, prepares the
 * local resource folder and starts the SDK helper. It then lets optional debug.txt and config.txt
 * files override the run type, logging, SDK environments and other flags. LoadConfig reads a
 * questionnaire and feature XML into a BY_ConfGameData object, and ParseConf copies that object
 * into the static Game_Data fields, so LoadConfig must fill the data before ParseConf publishes
 * it.
 */
using System.IO;
using UnityEngine;
using Utilities;
using Happy_BuYu.Data;
using Sdk;
using System.Collections.Generic;
using com.tencent.httpdns;

public class GameSet
{

    private const string TAG = "GameSet ";

    public static bool isUseBingDongBg = false;	//大厅客户端冰封界面激活

    /// <summary>
    /// Appended to Tools.GetResPath_Parent() to form resFullPath; debug.txt and config.txt are
    /// looked up via GetParentPath of that folder.
    /// </summary>
    private static string RES_PATH = "/jalbero_dev/p6/";

    public static bool isUseLoginMsgDo = true;	//使用处理大厅断开链接错误包

    public static bool isUseHttps = true;		//使用https访问Drup

    public static bool isUseDolphin = true;		//使用阿波罗Dolphin

    public static bool isUseBestHttp = true;	//使用BestHttp

    public static bool isOpenFreeFlow = true;	//手机开启流量免费功能

    public static bool isDownloadCodePackage = true;//是否下载代码包

    //临时忽略流量提示消息直接进入游戏
    public static bool isForceSendFreeFlow = false;

    public static bool isCheckResVer = true;		//是否检测资源版本

    public static bool isUnloadRes = true;

    public static bool isReducePort = true;

    public static bool isSelfChooseRoomUseMainPort = true;	//自选场用主包连接

    public static bool isShowErrorMsg = false;			//	是否显示服务器返回的错误码

    public static string resFullPath;					//SD卡的本地资源目录

    public static bool isPrint_Frequent;					//是否打印频繁的

    public static bool isWriteToolsLog;					//是否写入日志

    public static bool isRunByOldSrc;						//是否根据老的代码运行

    public static bool isJumpServer;						//是否跳过服务器维护

    public static bool isOpenSetServerAdress;				//是否打开服务器地址设置界面

    public static bool isDebug1Yuan;						//是否设置支付为1元

    public static bool isUseLocalTime;					//是否使用本地时间

    public static bool isShowDebugInfo;					//是否显示debug信息

    public static bool isShowAdventureDebugBtn;			//是否显示抓抓乐一键通关按钮  

    public static bool isForceNewPlayerTeach;				//强制开启新手教学 

    public static string minerSocketIp;	// miner socket IP
    public static int minerPort;					// miner port

    public static string m_szLobbyVersion = string.Empty;					//当前代码版本
    public static int m_iRunType;							//	运行类型
    public static int m_iRunType_Debug;				//	运行类型

    /// <summary>
    /// config.txt changes this only when its text contains the time_SendKeepAlive key; otherwise 5
    /// stays.
    /// </summary>
    public static int time_SendKeepAlive = 5;				//5秒发送一次心跳包
            
    /// <summary>
    /// Set only after CreateResPath finishes without an exception, so a failed run is tried again
    /// on the next call.
    /// </summary>
    public static bool haveInit = false;					//已经运行过																	

    /// <summary>
    /// Overwritten by ParseConf with the data's abilityOpen, which LoadConfig reads with a fallback
    /// argument of 0.
    /// </summary>
    public static int isOpenAbility = 1;

    /// <summary>
    /// Any exception inside is caught and only logged as an SD card warning when printing is on;
    /// haveInit then stays false.
    /// </summary>
    public static void CreateResPath()
    {
        Debug.Log("GameSet haveInit=" + haveInit);
        if (haveInit)
        {
            return;
        }

        try
        {
            Input.multiTouchEnabled = false;
            Application.runInBackground = true;
            
            resFullPath = Tools.GetResPath_Parent() + RES_PATH;
            Tools.EnsureFolders(resFullPath);

            // An Android .nomedia file marks the folder to be skipped by media scanning; Close
            // releases the stream File.Create returns, so the file is not left open.
            if (!File.Exists(resFullPath + ".nomedia"))
            {
                File.Create(resFullPath + ".nomedia").Close();
            }

            if (CPrint.isPrint)
            {
                Debug.Log("GameSet resFullPath=" + resFullPath);
            }

            // Called for its side effect of creating the helper instance; the returned object is
            // not kept.
            SdkHelper.GetInstance();//初始化长连接组合线程

            string path_Config_Debug = Tools.GetParentPath(resFullPath) + "/debug.txt"; //文件在SD卡中
            if (File.Exists(path_Config_Debug))
            {
                string content = File.ReadAllText(path_Config_Debug);

                // Codes 1 to 4 in debug.txt map to RunType members; any other value is stored
                // unchanged, e.g. 0 stays 0.
                m_iRunType_Debug = Tools.getByteProperty(content, "m_iRunType");
                if (m_iRunType_Debug == 1)
                {
                    m_iRunType_Debug = (int)RunType.TestET;
                }
                else if (m_iRunType_Debug == 2)
                {
                    m_iRunType_Debug = (int)RunType.TestRelease;
                }
                else if (m_iRunType_Debug == 3)
                {
                    m_iRunType_Debug = (int)RunType.Release_Dolphin;
                }
                else if (m_iRunType_Debug == 4)
                {
                    m_iRunType_Debug = (int)RunType.New_Release_MSDK;
                }
                // These are assigned whenever debug.txt exists, whether or not the file names the
                // keys.
                m_szLobbyVersion = Tools.getStrProperty(content, "lobby_version");
                isUseLocalTime = Tools.getBooleanProperty(content, "isUseLocalTime");
                isForceNewPlayerTeach = Tools.getBooleanProperty(content, "isForceNewPlayerTeach");
                TencentSdkHelper.isRelease_MSDK = Tools.getBooleanProperty(content, "isRelease_MSDK");
                DolphinHelper.isTest_DolphinEnvironment = Tools.getBooleanProperty(content, "isTest_DolphinEnvironment");
            }

            // The saved preference counts as enabled when it was never written (default 1);
            // config.txt can override it below only if it names isUseHttpDns.
            HttpDns.isUseHttpDns = PlayerPrefs.GetInt("HttpDns", 1) == 1;

            string path_Config = Tools.GetParentPath(resFullPath) + "/config.txt";	//文件在SD卡中
            Debug.Log(TAG + "卡里config文件路径=" + path_Config);

            if (File.Exists(path_Config))   //在手机sd卡根目录里边查找是否有存在预配置文件，如果有，则直接读取到内存
            {
                string content = File.ReadAllText(path_Config);

                // The isRelease_MSDK key acts as a marker: only a file containing it runs this
                // block, and then every listed flag is assigned from the file, including keys the
                // file leaves out.
                if (content.IndexOf("isRelease_MSDK") >= 0)
                {
                    CPrint.isPrint = Tools.getBooleanProperty(content, "isUseLogout");
                    isPrint_Frequent = Tools.getBooleanProperty(content, "isPrint_Frequent");
                    isRunByOldSrc = Tools.getBooleanProperty(content, "isRunByOldSrc");
                    isJumpServer = Tools.getBooleanProperty(content, "isJumpServer");
                    isDownloadCodePackage = Tools.getBooleanProperty(content, "isDownloadCodePackage");
                    isCheckResVer = Tools.getBooleanProperty(content, "isCheckResVer");
                    isOpenSetServerAdress = Tools.getBooleanProperty(content, "isOpenSetServerAdress");
                    isDebug1Yuan = Tools.getBooleanProperty(content, "isDebug1Yuan");
                    // config.txt is read after debug.txt, so its isUseLocalTime,
                    // isForceNewPlayerTeach, isRelease_MSDK and isTest_DolphinEnvironment replace
                    // the values debug.txt set.
                    isUseLocalTime = Tools.getBooleanProperty(content, "isUseLocalTime");
                    isWriteToolsLog = Tools.getBooleanProperty(content, "isWriteToolsLog");
                    isShowAdventureDebugBtn = Tools.getBooleanProperty(content, "isShowAdventureDebugBtn");
                    isForceNewPlayerTeach = Tools.getBooleanProperty(content, "isForceNewPlayerTeach");
                    minerSocketIp = Tools.getStrProperty(content, "minerSocketIp");
                    minerPort = Tools.getIntProperty(content, "minerPort");
                    UI_LoginBase.useGuest = Tools.getBooleanProperty(content, "useGuest");
                    UI_LoginBase.isNewGuest = Tools.getBooleanProperty(content, "isNewGuest");
                    TencentSdkHelper.isRelease_MSDK = Tools.getBooleanProperty(content, "isRelease_MSDK");
                    BY_AlertPanel.isTestAlertFreeMemoryNotEnough = Tools.getBooleanProperty(content, "isTestAlertFreeMemoryNotEnough");
                    // Unlike the debug.txt value, this run type is stored as read, with no 1 to 4
                    // mapping.
                    m_iRunType = Tools.getByteProperty(content, "m_iRunType");
                    DolphinHelper.isTest_DolphinGameId = Tools.getBooleanProperty(content, "isTest_DolphinGameId");
                    DolphinHelper.isTest_DolphinEnvironment = Tools.getBooleanProperty(content, "isTest_DolphinEnvironment");
                    QGameKitHelper.isTest_QGameKitEnvironment = Tools.getBooleanProperty(content, "isTest_QGameKitEnvironment");
                    isForceSendFreeFlow = Tools.getBooleanProperty(content, "isForceSendFreeFlow");
                }
                // Assigned from any config.txt, with or without the marker key.
                isShowDebugInfo = Tools.getBooleanProperty(content, "isShowDebugInfo");
                // IndexOf is a plain substring test, so these two settings keep their earlier
                // values unless their key text appears somewhere in the file.
                if (content.IndexOf("isUseHttpDns") >= 0)
                {
                    HttpDns.isUseHttpDns = Tools.getBooleanProperty(content, "isUseHttpDns");
                }
                if (content.IndexOf("time_SendKeepAlive") >= 0)
                {
                    time_SendKeepAlive = Tools.getIntProperty(content, "time_SendKeepAlive");
                }

                Debug.Log(TAG + "是否打印=" + CPrint.isPrint + ",是否打印频繁的=" + isPrint_Frequent + ",是否根据老的代码运行=" + isRunByOldSrc + ",是否跳过服务器维护=" + isJumpServer
                    + ",是否下载程序包=" + isDownloadCodePackage + ",是否检测资源版本=" + isCheckResVer + ",是否打开服务器地址设置界面=" + isOpenSetServerAdress + ",是否设置支付为1元=" + isDebug1Yuan
                    + ",是否使用本地时间=" + isUseLocalTime + ",是否写入日志=" + isWriteToolsLog
                    + ",是否显示debug信息=" + isShowDebugInfo + ",是否显示抓抓乐一键通关按钮=" + isShowAdventureDebugBtn + ",有游客登录=" + UI_LoginBase.useGuest + ",是否使用新游客=" + UI_LoginBase.isNewGuest + ",是否测试提示剩余内存不足=" + BY_AlertPanel.isTestAlertFreeMemoryNotEnough + ",isForceSendFreeFlow=" + isForceSendFreeFlow + ",time_SendKeepAlive=" + time_SendKeepAlive);
                Debug.Log(TAG + "充值环境（true正式环境，false测试环境）=" + TencentSdkHelper.isRelease_MSDK);
            }

            Debug.Log(TAG + "捕鱼运行模式=" + m_iRunType + " ," + m_iRunType_Debug + ",大厅版本=" + m_szLobbyVersion + ",是否使用httpdns=" + HttpDns.isUseHttpDns+",是否是阿波罗测试环境="+DolphinHelper.isTest_DolphinEnvironment);

            // Reached only when every step above succeeded.
            haveInit = true;
        }
        catch (System.Exception e)
        {
            // The exception itself is dropped; only this warning is logged, and only when printing
            // is enabled.
            if (CPrint.isPrint)
            {
                Debug.LogWarning("GameSet 亲，您的SD卡被占用了，请确认SD卡的状态！");
            }
        }
    }

    #region Game_Data
    public static string confData_QuestionUrl; //调查问卷URL
    public static int questionOpen;//调查问卷开关
    public static string questionStartTime;//调查问卷开始时间
    public static string questionEndTime;//调查问卷结束时间

    public static int shareAwardOpen;//是否开启分享抽奖
    public static int isSendShareAward;//分享是否发放抽奖机会

    public static string confData_lineCustomerServiceURL; //客服Url
    public static int forumOpen;
    public static string forumUrl;
    public static string serviceUrl;
    public static string wxPubUrl;

    public static bool isRegulatoryGiveNew;//是否是监管地区赠送新手
    public static string firstChargeAwardItem;//首充赠送奖励id
    public static int isJumpURL; //是否跳转到指定url
    public static string qqJumpUrl; //手Q跳转url
    public static string wxJumpUrl; //微信跳转url
    public static int isopenTuijian;//开启推荐
    public static int shareOpen;//开启
    /// <summary>
    /// Copies each BY_ConfGameData field into the statics; regulatoryGiveNew becomes true only for
    /// exactly 1, e.g. 2 gives false. The return value is always true.
    /// </summary>
    public static bool ParseConf(BY_ConfGameData data)
    {
        confData_QuestionUrl = data.confData_QuestionUrl;
        questionOpen = data.questionOpen;
        questionStartTime = data.questionStartTime;
        questionEndTime = data.questionEndTime;

        confData_lineCustomerServiceURL = data.confData_lineCustomerServiceURL;
        forumOpen = data.forumOpen;
        forumUrl = data.forumUrl;
        serviceUrl = data.serviceUrl;
        shareAwardOpen = data.shareAwardOpen;
        isSendShareAward = data.isSendShareAward;
        wxPubUrl = data.wxPubUrl;
        isRegulatoryGiveNew = (data.regulatoryGiveNew == 1);
        isOpenAbility = data.abilityOpen;
        firstChargeAwardItem = data.firstChargeAwardItem;
        isopenTuijian = data.isopenTuijian;
        qqJumpUrl = data.qqJumpUrl;
        wxJumpUrl = data.wxJumpUrl;
        isJumpURL = data.isJumpURL;
        shareOpen = data.shareOpen;
        return true;
    }

    /// <summary>
    /// Fills m_ConfGameData only; nothing is published until ParseConf copies it. buluoURL is the
    /// one value written straight to BY_GlobalData.
    /// </summary>
    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {        
        string path = string.Empty;
        // The XML text is read synchronously from under Application.dataPath and handed to the
        // reader as a string.
        path = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/questionCof.xml");
        m_pConfReader.LoadStr(path);
        //问卷调查配置文件  
        for (int i = 0; i < 1; i++)
        {
            // The increment inside the body makes the single pass read key index_1; the loop's own
            // increment then ends it.
            i++;
            string result = m_pConfReader.GetString("questionCof", string.Format("index_{0}", i), string.Empty);
            if (string.IsNullOrEmpty(result))
            {
                continue;
            }
            // The entry is split on tabs and its second field is taken as the questionnaire URL.
            List<string> vctConf = Tools.SplitToStrArr(result, new char[] { '\t' });
            if (vctConf == null)
            {
                continue;
            }
            m_ConfGameData.confData_QuestionUrl = vctConf[1];
        }
        // Fallback arguments differ: questionOpen, forumOpen and shareAwardOpen pass 1, while the
        // other switches pass 0.
        m_ConfGameData.questionOpen = m_pConfReader.GetInt("question_set", "questionOpen", 1);
        m_ConfGameData.questionStartTime = m_pConfReader.GetString("question_set", "starttime", string.Empty);
        m_ConfGameData.questionEndTime = m_pConfReader.GetString("question_set", "endtime", string.Empty);
        m_ConfGameData.confData_lineCustomerServiceURL = m_pConfReader.GetString("question_set", "lineCustomerServiceURL", string.Empty);

        m_ConfGameData.forumOpen = m_pConfReader.GetInt("forum_set", "forumOpen", 1);
        m_ConfGameData.forumUrl = m_pConfReader.GetString("forum_set", "forumURL", string.Empty);

        m_ConfGameData.serviceUrl = m_pConfReader.GetString("service_set", "serviceUrl", string.Empty);
        Happy_BuYu.GlobalVO.BY_GlobalData.buluoURL = m_pConfReader.GetString("buluo_set", "buluoURL", string.Empty);

        m_ConfGameData.shareAwardOpen = m_pConfReader.GetInt("shareAward_set", "shareAwardOpen", 1);
        m_ConfGameData.isSendShareAward = m_pConfReader.GetInt("shareAward_set", "isSendShareAward", 0);

        m_ConfGameData.wxPubUrl = m_pConfReader.GetString("wxpublic_set", "wxPubUrl", string.Empty);

        m_ConfGameData.regulatoryGiveNew = m_pConfReader.GetInt("regulatorygivenew_set", "regulatoryGiveNew", 0);

        m_ConfGameData.abilityOpen = m_pConfReader.GetInt("platformAbility_set", "abilityOpen", 0);

        m_ConfGameData.firstChargeAwardItem = m_pConfReader.GetString("firstCharge_awardItem", "firstChargeAwardItem", string.Empty);

        m_ConfGameData.qqJumpUrl = m_pConfReader.GetString("shareJumpUrl", "qqJumpUrl", string.Empty);
        m_ConfGameData.wxJumpUrl = m_pConfReader.GetString("shareJumpUrl", "wxJumpUrl", string.Empty);

        m_ConfGameData.isopenTuijian = m_pConfReader.GetInt("tuijianAbility_set", "isopenTuijian", 0);
        // Read from the same shareJumpUrl section as the QQ and WeChat jump URLs.
        m_ConfGameData.isJumpURL = m_pConfReader.GetInt("shareJumpUrl", "isJumpURL", 0);
        m_ConfGameData.shareOpen = m_pConfReader.GetInt("shareAbility_set", "shareOpen", 0);

    }

    #endregion
}
