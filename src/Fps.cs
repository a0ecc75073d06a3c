/*
 * Measures the frame rate in half-second windows while the shared isStartFps flag is on, and
 * writes each reading to a log. StartFps resets the counters and turns measuring on. Update counts
 * frames and closes a window once more than f_UpdateInterval of real time has passed. EndFps turns
 * measuring off and logs the duration, the mean fps and the share of windows at 25 fps or more.
 * Every log line ends with ExInfo, a pipe-separated note of the game state, the mode or room, the
 * room type and the loading status.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;

public class Fps : MonoBehaviour
{
    private const string TAG = "Fps ";

	public static bool		isStartFps;
	public static Fps		self;
	private float fps;
	private float f_UpdateInterval = 0.5f;//刷新频率
	private float f_LastTime = 0.0f;
	private float f_Frames = 0.0f;
	private float totalFps = 0.0f;//fps总和，用于求fps平均值
	private int countFps = 0;//统计fps大于0的次数
	private int countFps25 = 0;//统计fps大于25的次数
	public float  curFps{ get{ return fps; } }
	void Start ()
	{
		self = this;
	}
	void Update ()
	{
		if( !isStartFps )
			return;
		f_Frames = f_Frames + 1.0f;
		// Uses realtimeSinceStartup, so the time scale does not affect it; for example, 30 frames
		// over 0.6 s gives 50 fps.
		if(Time.realtimeSinceStartup>f_LastTime+f_UpdateInterval) {
			fps = f_Frames/(Time.realtimeSinceStartup-f_LastTime);
			f_Frames = 0.0f;
			f_LastTime = Time.realtimeSinceStartup;
			totalFps += fps;
			countFps++;
			if(fps>=25)countFps25++;
            string szLog = TAG   + "fps: " + fps +" "+ExInfo();
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("Fps_"), szLog, true);
		}
	}
	public void StartFps() {
		f_LastTime = Time.realtimeSinceStartup;
		f_Frames = 0.0f;
		totalFps = 0.0f;
		countFps = 0;
		countFps25 = 0;
		isStartFps = true;
		string szLog = "Fps 开始fps----------------------"+ExInfo();
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("Fps_"), szLog, true);
	}
    public void EndFps()
    {
		isStartFps = false;
		string szLog = "Fps 结束fps,";
		float _time = countFps*f_UpdateInterval;
        szLog += "用时: " + _time + " 秒,";
		// The interval cancels out, leaving totalFps divided by countFps: readings of 30 and 20
		// give a time of 1.0 and a mean of 25. The duration assumes each window lasts exactly 0.5
		// s.
		float _avgFps = totalFps*f_UpdateInterval /_time;
        szLog += "fps均值: " + _avgFps + " 帧/秒,";
		// The integer division runs before the float conversion, so 1 window out of 3 gives 33,
		// not 33.3; with no windows the result is 0.
		float _frameR = countFps > 0 ? countFps25*100/countFps : 0;
        szLog += "fps>=25比率: " + _frameR + " %,";
		szLog += ExInfo ()+"\n";
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("Fps_"), szLog, true);
    }
    
    
    /// <summary>
    /// 附加信息.
    /// </summary>
    public static string ExInfo()
    {
        //附加信息
        string str = string.Empty;
        BY_GlobalData.State_Game gameState = BY_GlobalData.GetGameState();
        // Indexes stateNameArr by the enum value, so that array must list its names in enum order.
        str += BY_GlobalData.stateNameArr[(int)gameState];
        if (gameState == BY_GlobalData.State_Game.State_Lobby)
        {
            str += "|" + UI_ModeSelect.modeNameArr[(int)UI_ModeSelect.index_ModeSelected];
        }
        else if (gameState == BY_GlobalData.State_Game.State_Game && BY_LbChooseScenePanel.sceneInfo_Enter != null)
        {
            str += "|" + BY_LbChooseScenePanel.sceneInfo_Enter.szRoomName;
        }
        if (PokerCommon.Util.GDUtil.globalParams != null)
        {
            BY_GameGlobalParam gp = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            if (gp != null)
            {
                str += "|" + gp.m_iRoomType;
            }
        }
        if (UI_Loading.IsLoading())
        {
            str += "|加载中";
        }
        return str;
    }
}
