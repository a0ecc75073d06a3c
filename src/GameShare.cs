/*
 * Shares game content through QQModule or WXModule, chosen by BY_GlobalData.g_pid, either as a
 * message built from a downloaded picture or as a photo captured from a texture region. Both
 * static entry points first ensure a GameShare object exists and store the caller's callback and
 * file path on that single instance. They then start asynchronous work that finishes in
 * CallBack_SM or CallBack_SC, which invoke the caller's callback before passing the data to the
 * platform module, so the stored fields must still hold the share in progress.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

public class GameShare : MonoBehaviour
{
    private const string TAG = "GameShare ";

    public const int isHandleResult = 1;        //当前已处理分享结果
    //--------------------------------

    private static GameShare self;

    public int selectAct;

    public Callback<byte[]> callBack1;
    public Callback<string, byte[]> callBack2;

    private string saveFilePathName;
    /// <summary>
    /// Overwritten with the act argument by each share request that gets past its checks.
    /// </summary>
    public static int fromAct;      //当前分享的功能点

    void Awake()
    {
        self = this;
    }

    //检测预设体是否存在,创建GameObject
    public static void CheckPfbExist()
    {
        if (self == null)
        {
            const string pre1 = "BY/UIPrefab/GameShare/";
            Vector3 posi = Vector3.zero;
            GameObject obj = Sdk.Tools.makeInstance(pre1 + "GameShare", null, posi, Quaternion.identity, Vector3.one);
            obj.name = "GameShare";
        }

        // self is only assigned in Awake, so this line depends on a GameShare having woken by now;
        // the object is reactivated on every share.
        self.gameObject.SetActive(true);
    }



    /// <summary>
    /// PARAM：3、saveFilePathName 	保存的文件的路径和名称
	/// PARAM：4、isForceDownload  强制下载
    /// </summary>
    public static void Share_StructuredMessage(int act, string url, string saveFilePathName, bool isForceDownload, UITexture uiTex, Callback<string, byte[]> callBack)
    {

        // With the ability switched off, only an alert is shown: no download starts and the
        // callback is never invoked.
        if (GameSet.isOpenAbility == 0)
        {
            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_161"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
            return;
        }

        CheckPfbExist();

        fromAct = act;

        self.callBack2 = callBack;
        self.saveFilePathName = saveFilePathName;

        // When g_pid is "1" no download runs: the url itself becomes the text, data is null, and
        // CallBack_SM sends str and its length to QQModule.
        if (BY_GlobalData.g_pid == "" + 1)
        {
            self.CallBack_SM(url, null);
        }
        else
        {
            DownloadPicture.DownloadPic(url, saveFilePathName, isForceDownload, uiTex, self.CallBack_SM);
        }
    }

    public static void Share_PhotoMessage(int act, int selectAct, UITexture tex, Rect rect, Callback<byte[]> callBack, int type, string saveFilePathName = null, bool mipmap = false) 
	{

		CheckPfbExist();

		fromAct = act;

		self.selectAct = selectAct;
		self.callBack1 = callBack;
		self.saveFilePathName = saveFilePathName;
		self.StartCoroutine(ScreenCapture.CaptureByRect(tex,rect, self.CallBack_SC, type, saveFilePathName, mipmap));
	}


    private void CallBack_SM(string str, byte[] data)
    {
        if (callBack2 != null)
        {
            callBack2.Invoke(str, data);
        }
        if (BY_GlobalData.g_pid == "" + 1)
        {
            QQModule.WGSendToQQ(1, "猎鱼达人",
            TextLib.GetText("alert_461"), QQModule.GetShareUrl("gameobj.msg_invite"), str, str.Length, null);
        }
        else
            if (BY_GlobalData.g_pid == "" + 2)
            {
                WXModule.WGSendToWeixin("猎鱼达人", TextLib.GetText("alert_461"), "MSG_INVITE", data);
            }
    }

    #region SHARE PHOTO MESSAGE
    private void CallBack_SC(byte[] data)
    {
        if (callBack1 != null)
        {
            callBack1.Invoke(data);
        }
		

        if (BY_GlobalData.g_pid == "" + 1)
        {
            // QQModule gets type 1 when selectAct is 0 and type 0 for any other value, while
            // WXModule receives selectAct unchanged.
            int type = 0;
            if (selectAct == 0)
            {
                type = 1;
            }
            else
            {
                type = 0;
            }
            QQModule.WGSendToQQWithPhoto(type, saveFilePathName);
        }

		else
		if (BY_GlobalData.g_pid == "" + 2)
		{
			WXModule.WGSendToWeixinWithPhoto(selectAct, "MSG_friend_exceed", data);			
		}
    }

    #endregion
}
