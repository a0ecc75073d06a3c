/*
 * Lists the special guns the player can equip, locks those beyond the player's VIP level and sends
 * an equip request for the chosen one. ShowUI with true builds the list, and anything else just
 * hides it. Init clones the hidden gunInfo template once per shown gun and records its confirm
 * button, lock sprite and gun type in three lists sharing one index. UpdateLevelData and OnClick
 * both treat position i as unlocked when i is not above m_iVipLev. UpdateLevelData also marks the
 * equipped gun and scrolls the panel toward it.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using System.Collections.Generic;
using Happy_BuYu.Game;
using System;
using DG.Tweening;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;

public class UI_EquipmentGunSkinPanel : BY_BasePanel
{

    private const string TAG = "UI_EquipmentGunSkinPanel";
    public static UI_EquipmentGunSkinPanel self;
    public UIButton close_btn;
    public UIPanel gunShowPanel;

    public UIGrid gunGrid;

    public UITexture collision;

    private GameObject gunInfo;

    private BY_GamePlayerNode playerNode;

    public const int m_iScrollMax = 0;

    private List<UIButton> m_listConfirmBtn = new List<UIButton>();
    private List<GameObject> m_listGunLockSpr = new List<GameObject>();
    private List<int> m_listGunID = new List<int>();

    private string[] vip_sprNameArr = { "gun_vip_0", "gun_vip_1", "gun_vip_2", "gun_vip_3", "gun_vip_4", "gun_vip_5", "gun_vip_6", "gun_vip_7", "gun_vip_7", "gun_vip_9" };

    public UISprite spr_Title_libpic;//标题图片
    public UISprite op_spr_libpic2;//操作静态图片读库

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void HideUI()
    {
        base.HideUI();
        this.gameObject.SetActive(false);
    }

    public void Close()
    {
        // Destroys the panel through UIManager, whereas HideUI only deactivates it.
        UIManager.DestroyUI(UI_Id.UIId_FishScene_EquipmentGunSkinPanel);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;

    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);

        LabReadMoreFormLib();

        // Only a true bool builds the list; null or false hides the panel, and a non-bool object
        // throws InvalidCastException. Goods.sendEquipGunNum is reset either way.
        if (objEx != null && ((bool)objEx) == true)
        {
            PlayUIOpenVClose(0);
            gunInfo = PokerUtil.TransforUtil.GetBone("gunInfo", gunGrid.transform).gameObject;
            gunInfo.SetActive(false);

            playerNode = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;

            Init();
        }
        else
        {
            HideUI();
        }
        Goods.sendEquipGunNum = 0;
    }

    /// <summary>
    /// 初始化数据  
    /// </summary>
    public void Init()
    {
        int index = 0;

        Transform sprarr = null;

        foreach (KeyValuePair<int, SpecialGunAttribute> pair in BY_SpecialGunProfiles.m_dicSpecialGunAttri)
        {
            SpecialGunAttribute specialGunAttr = pair.Value;

            GameObject gunItem = UnityEngine.Object.Instantiate(gunInfo) as GameObject;
            // A failed clone or a null attribute returns from Init outright, so the grid is not
            // repositioned and UpdateLevelData does not run.
            if (null == gunItem || specialGunAttr == null)
            {
                return;
            }
            int allCount = BY_SpecialGunProfiles.m_dicSpecialGunAttri.Count - 3;

            // Hidden guns take no index, so the VIP rule counts only shown guns: the third shown
            // gun needs VIP 2.
            if (specialGunAttr.showState == 0)//不显示
            {
                continue;
            }
            gunItem.SetActive(true);
            gunItem.name = "speGun_" + pair.Key;
            //名称赋值
            GameObject gun_name = PokerUtil.TransforUtil.GetBone("gun_name_spr", gunItem.transform).gameObject;
            GameTools.SetPicUISprite(gun_name.GetComponent<UISprite>(), BY_SpecialGunProfiles.GetName_IconName(specialGunAttr.m_iGunType), true);

            Transform gun_showBg = PokerUtil.TransforUtil.GetBone("gun_obj", gunItem.transform);
            UITexture gun = gun_showBg.Find("gun_tex").gameObject.GetComponent<UITexture>();
            gun.mainTexture = (Texture)PokerCommon.Util.AssetUtil.GetAsset(0, "Common/texture/qp_gun_" + specialGunAttr.m_iGunType, true);

            GameObject lock_box = PokerUtil.TransforUtil.GetBone("lock_spr", gun_showBg).gameObject;

            // These three adds must stay together so index i names the same gun in every list; the
            // lists are appended to, never cleared.
            m_listGunLockSpr.Add(lock_box);
            //获取确认按钮   "op_btn"
            m_listConfirmBtn.Add(PokerUtil.TransforUtil.GetBone("op_btn", gunItem.transform).gameObject.GetComponent<UIButton>());
            m_listGunID.Add(specialGunAttr.m_iGunType);

            AddClick(m_listConfirmBtn[index].gameObject);

            AddClick(PokerUtil.TransforUtil.GetBone("gun_bg_spr", gunItem.transform).gameObject);

            gunItem.transform.parent = gunGrid.transform;

            gunItem.transform.localScale = new Vector3(1, 1, 1);

            // Every item shows its spr_arrow, and after the loop the last built item's arrow is
            // hidden again.
            sprarr = gunItem.transform.FindChild("spr_arrow");
            sprarr.gameObject.SetActive(true);
            index++;
        }
        if (sprarr != null)
        {
            sprarr.gameObject.SetActive(false);
        }
        gunGrid.sorted = true;
        gunGrid.repositionNow = true;

        UpdateLevelData();
    }
    /// <summary>
    /// 改变数据状态信息
    /// </summary>
    private void UpdateLevelData()
    {
        int nowusegunid = playerNode.currentGameGunNum;

        int index = 0; //每该行数据索引位置
        for (int i = 0; i < m_listConfirmBtn.Count; i++)
        {
            UISprite btn_sprFont = m_listConfirmBtn[i].transform.FindChild("op_spr_libpic2").GetComponent<UISprite>();
            GameObject equiped_sprnor = m_listConfirmBtn[i].transform.parent.FindChild("haveEquip_spr").gameObject;
            // Position i is unlocked when i <= m_iVipLev, e.g. VIP 2 unlocks positions 0 to 2.
            // Among unlocked guns, the one whose type matches currentGameGunNum hides its button,
            // shows haveEquip_spr and becomes the scroll target.
            if (i <= playerNode.m_iVipLev)//解锁
            {
                m_listConfirmBtn[i].gameObject.SetActive(true);
                GameTools.SetPicUISprite(btn_sprFont, "by_unlock_btnequ", false);
                equiped_sprnor.SetActive(false);
                m_listGunLockSpr[i].SetActive(false);

                if (nowusegunid == m_listGunID[i])
                {
                    m_listConfirmBtn[i].gameObject.SetActive(false);

                    equiped_sprnor.SetActive(true);

                    index = i;

                }
            }
            else//未解锁
            {
                m_listConfirmBtn[i].gameObject.SetActive(true);
                GameTools.SetPicUISprite(btn_sprFont, "by_unlock_get", false);
                equiped_sprnor.SetActive(false);
                m_listGunLockSpr[i].SetActive(true);

            }
        }

        Vector3 pos = Vector3.zero;
        // An equipped position below 4 puts the panel at x 35, otherwise at -625; an equipped gun
        // at position 5 gives -625. With no equipped gun found, index stays 0 and x is 35.
        if (index < 4)
        {
            pos.x = 35;
        }
        else
        {
            pos.x = -625;
        }
        // When the panel already sits at the target x, the target is moved by one so it differs
        // from the current position before SpringPanel.Begin springs the panel there with strength
        // 100.
        if (pos.x == gunShowPanel.transform.localPosition.x)
        {
            pos.x = pos.x + 1;
        }
        SpringPanel.Begin(gunShowPanel.gameObject, pos, 100);
    }


    protected override void OnClick(GameObject go)
    {
        if (go == close_btn.gameObject)
        {
            PlayUIOpenVClose(1, "Close");
        }
        else if (go == collision.gameObject)
        {
            return;
        }
        else
        {
            // Confirm buttons apply the same VIP rule as UpdateLevelData: an unlocked gun sends
            // SendEquipGunReq with its type, plays the gunchange sound and closes, and a locked
            // one opens the VIP panel. Any other clicked object, such as a gun_bg_spr, matches
            // nothing and does nothing.
            for (int i = 0; i < m_listConfirmBtn.Count; i++)
            {
                if (go == this.m_listConfirmBtn[i].gameObject)
                {
                    if (playerNode.m_iVipLev >= i)
                    {
                        BY_LbHttpMsgReq.SendEquipGunReq(m_listGunID[i]);
                        PokerCommon.Music.MusicManage.PlayMusicByNum("gunchange", -1);
                        PlayUIOpenVClose(1, "Close");
                    }
                    else
                    {
                        UIManager.OpenUI(UI_Id.UIId_Lb_Vip, UI_Vip.openByUIButtom);
                    }
                    return;
                }
            }


        }

    }

    //标题图片  
    private void LabReadMoreFormLib()
    {
        if (!isReadFromLib)
        {
            return;
        }

        GameTools.SetPicUISprite(this.spr_Title_libpic, "by_unlock_title", true);

        GameTools.SetPicUISprite(this.op_spr_libpic2, "by_unlock_get", true);
    }
}
