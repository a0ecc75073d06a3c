/// <summary>
/// Lists the integer message ids used between client and server in this game. Ids 1 to 18 cover the
/// round itself in REQ and RESP pairs. Ids 19 to 21 are only for robot catches and robot scoring.
/// Ids 101 to 105 cover game start and end, joining, the heartbeat and the game data upload.
/// </summary>
public class PushAct
{
    public const int MSG_REGISTER_REQ = 1;//玩家登录
    public const int MSG_PUSH_REQ = 2;//子弹发射1
    public const int MSG_PUSH_RESP = 3;//有玩家发射子弹
    public const int MSG_SHOT_REQ = 4;//取鱼1
    public const int MSG_SHOT_RESP = 5;
    public const int MSG_CATCH_REQ = 6;//捕获鱼
    public const int MSG_CATCH_RESP = 7;//玩家捕获鱼
    public const int MSG_PATCHFISH_RESP = 8;//更新随机补充鱼
    public const int MSG_PATCH_SPECIAL_RESP = 9;//更新特殊鱼
    public const int MSG_START_READY_RESP = 10;//10
    public const int MSG_READY_COMPLETE_REQ = 11;//11
    public const int MSG_DESTROY_FISH_RESP = 12;//12
    public const int MSG_AddScore_REQ = 13;//13
    public const int MSG_SyncAngle_RESP = 14;//钩子旋转方向同步响应
    public const int MSG_SyncAngle_REQ = 15;//钩子旋转方向同步请求
    public const int MSG_PATCH_ITEMFISH_RESP = 16;
    public const int MSG_USEITEM_RESP = 17;//道具使用返回
    public const int MSG_RESETLOCUS_RESP = 18;// 重设鱼轨迹
    //机器人专属
    public const int MSG_ROBOT_CATCH_REQ = 19;//机器人捕获
    public const int MSG_ROBOT_CATCH_RESP = 20;//服务器通知玩家收到机器人某个鱼
    public const int MSG_RoBOT_AddScore_REQ = 21;

    public const int MSG_GAME_START_RESP = 101;
    public const int MSG_GAME_END_RESP = 102;
    public const int MSG_GAME_JOIN_REQ = 103;

    /**
     * 心跳
     */
    public const int MSG_HEARTBEAT = 104;
    public const int MSG_UPLOAD_GAME_DATA = 105;//上次游戏数据

}
