using Happy_BuYu.GlobalVO;
using UnityEngine;

/// <summary>
/// 推进机关卡的顶栏 (in AO_MyRoot): the level number, the score and the bullets left (the level's
/// bulletCountMax). Each shot takes a bullet; when none is left and none flies, the level is lost.
/// </summary>
public class AO_TopUI : MonoBehaviour
{
    public static AO_TopUI self;

    public UILabel lab_custom;
    public UILabel lab_score;
    public UILabel lab_bullet;
    public GameObject btn_exit;
    private int bulletCount;

    void Awake()
    {
        self = this;
        lab_custom = transform.FindChild("lab_custom").GetComponent<UILabel>();
        lab_score = transform.FindChild("lab_score").GetComponent<UILabel>();
        lab_bullet = transform.FindChild("lab_bullet").GetComponent<UILabel>();
        btn_exit = transform.FindChild("btn_exit").gameObject;
        AO_Tools.AddClick(btn_exit, go => ExitGame_Alert());
    }

    void Start()
    {
        bulletCount = AO_Custom.curCustom.bulletCountMax;
        lab_custom.text = AO_Data.GetCustomNumByIndex(AO_Custom.customIndex).ToString();
        lab_bullet.text = bulletCount.ToString();
    }

    void Update()
    {
        lab_score.text = AO_GameMain.self.customScore.ToString();
        if (bulletCount <= 0 && !BulletManager.self.HasFlyingBullet() && AO_GameMain.self.gunHp > 0
            && !AO_WinUI.self.gameObject.activeSelf && !AO_FailUI.self.gameObject.activeSelf && !AO_NetSender.isSending)
        {
            AO_NetSender.SendMsgExitCustom();
        }
    }

    /// <summary>Takes one bullet for a shot; false when none is left.</summary>
    public bool CheckAndReduceBullet()
    {
        if (bulletCount <= 0)
            return false;
        bulletCount--;
        lab_bullet.text = bulletCount.ToString();
        return true;
    }

    /// <summary>Asks whether to leave the level (leaving loses it).</summary>
    public void ExitGame_Alert()
    {
        AO_GameMain.self.ExitByPhysicalKey();
    }
}
