/// <summary>
/// 登录界面解锁的来源: SetState_LoginJalberoUser keeps the auto-login state for any source but the
/// default one.
/// </summary>
public enum PropState
{
    normal = 0,
    loginBtn = 1,   //回到游戏时解锁登录按钮
}
