/*
 * Shows a level-up panel with the new level and up to three reward icons, then flies the icons to
 * the player's seat and grants the rewards. ShowUI unpacks reward ids, reward counts and the
 * level. Display then resets the icons, draws the level as digit sprites, fills the reward slots
 * and starts the sound and opening animation. StartEff_GetProp runs after three seconds or on a
 * button click; it plays the closing clip and tweens the icons. The first scale-tween callback
 * credits gold, gems and props, then hides the panel, and hiding reports to
 * FishSceneOpenSpecialUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.UITool;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.Music;
using Fishery;

public class UI_LvUp : BY_BasePanel, IMyTweenCallBack
{
    private const string TAG = "UI_LvUp ";
    private const string pfbName = "UI_LvUp";
    /// <summary>
    /// Live instance, set in Awake and cleared in DestroyUI. LoadUI reads it right after OpenUI, so
    /// opening the panel must already have run Awake.
    /// </summary>
    public static UI_LvUp self = null;

    public UIButton UI_levelup_btn;
    public UILabel level_lab;
    public UISprite level_lab_1;
    public UISprite level_lab_2;
    public UISprite level_lab_3;
    public UISprite wupin_0;
    public UILabel prop_num_lab_0;
    public UISprite wupin_1;
    public UILabel prop_num_lab_1;
    public UISprite wupin_2;
    public UILabel prop_num_lab_2;


    private string level = string.Empty;       //显示当前等级
    private ushort[] iPropIds;                       //奖励的道具Id数组
    private ushort[] iPropNums;                      //奖励的道具数量数组
    private List<PropGeneralInfo> m_lisPropGeneralInfo = new List<PropGeneralInfo>();

    private int m_iCurPlayIndex = 0;                    //计数器,用于判定领取的道具是否播放完成  
    private GameObject[] goArr_PropTm;                  //领取的道具
    private Vector3[] vc3Arr_PropTm;                    //道具的初始位置
    private Vector3[] vc3Arr_PropTmScale;               //道具的初始缩放
    private bool isEffEnd_PropGet = false;              //道具领取特效是否结束
    private GameObject go_UI_levelup_par;
    private GameObject go_UI_levelup_texture;
    private Animation ani_UI_levelup_texture;
    public UISprite forge_spr;

    public static void LoadUI()
    {
        UIManager.OpenUI(UI_Id.UIId_FishScene_LvUp, null, 0f, 0f);
        // Keeps the freshly loaded panel inactive until it is shown with reward data.
        self.gameObject.SetActive(false);
    }

    public override void Awake()
    {
        self = this;
        base.Awake();

        // All level displays start hidden; Display enables only the digit group that matches the
        // level's length.
        level_lab.gameObject.SetActive(false);
        level_lab_1.gameObject.SetActive(false);
        level_lab_2.gameObject.SetActive(false);
        level_lab_3.gameObject.SetActive(false);


        // Exactly three reward icons, found by the names awardProp_spr_0 to awardProp_spr_2.
        goArr_PropTm = new GameObject[3];
        vc3Arr_PropTm = new Vector3[goArr_PropTm.Length];
        vc3Arr_PropTmScale = new Vector3[goArr_PropTm.Length];
        for (int i = 0; i < goArr_PropTm.Length; i++)
        {
            goArr_PropTm[i] = PokerUtil.TransforUtil.GetBone("awardProp_spr_" + i, transform).gameObject;
            // Start positions and scales are cached so Display can put the icons back after a
            // previous fly-out moved and shrank them.
            vc3Arr_PropTm[i] = goArr_PropTm[i].transform.localPosition;
            vc3Arr_PropTmScale[i] = goArr_PropTm[i].transform.localScale;
        }

        go_UI_levelup_par = PokerUtil.TransforUtil.GetBone("UI_levelup_par", transform).gameObject;
        go_UI_levelup_texture = PokerUtil.TransforUtil.GetBone("UI_levelup_texture", transform).gameObject;
        ani_UI_levelup_texture = go_UI_levelup_texture.GetComponent<Animation>();
    }

    protected override void OnClick(GameObject go)
    {
        CPrint.printString("UI_LvUp OnClick() go=" + go.name);
        if (go == UI_levelup_btn.gameObject)
        {
            StartEff_GetProp();
        }
    }

    public override void HideUI()
    {
        base.HideUI();

        // Every hide, and every destroy below, reports this panel's Num to
        // FishSceneOpenSpecialUI.CloseUI.
        FishSceneOpenSpecialUI.CloseUI(Num);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        
        FishSceneOpenSpecialUI.CloseUI(Num);

        self = null;
    }

    //显示
    public override void ShowUI(object objEx)
    {
        // Expects objEx as object[] { ushort[] ids, ushort[] counts, level }. With null, the
        // method returns without calling base.ShowUI.
        ushort[] iPropIds = null;
        ushort[] iPropNums = null;
        if (objEx != null)
        {
            object[] objArr = (object[])objEx;
            iPropIds = (ushort[])objArr[0];
            iPropNums = (ushort[])objArr[1];
            try
            {
                // If the third element is missing or null, the exception is logged and level keeps
                // its previous value.
                level = objArr[2].ToString();
            }
            catch (Exception e)
            {
                Debug.LogError("e=" + e);
            }
        }
        else return;

        Display(iPropIds, iPropNums, level);

        base.ShowUI(objEx);
        LabReadMoreFormLib();

        // Automatic collection after three seconds; a click runs it sooner, and StartEff_GetProp
        // then cancels this pending call.
        Invoke("StartEff_GetProp", 3);

        //提升小游戏面板层级
        if (UI_SeekTreasure.self != null && UI_SeekTreasure.self.gameObject != null)
            UI_SeekTreasure.self.gameObject.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
        // Both mini-game panels, when present, get this panel's depth + 1 so they are drawn above
        // the level-up panel.
        if (UI_Mourre.self != null && UI_Mourre.self.gameObject != null)
            UI_Mourre.self.gameObject.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
    }

    //显示
    void Display(ushort[] iPropIds, ushort[] iPropNums, string level)
    {
        for (int i = 0; i < goArr_PropTm.Length; i++)//重置道具显示位置
        {
            goArr_PropTm[i].transform.localPosition = vc3Arr_PropTm[i];
            goArr_PropTm[i].transform.localScale = vc3Arr_PropTmScale[i];
        }
        this.isEffEnd_PropGet = false;                                     //道具领取特效是否结束
        this.m_iCurPlayIndex = 0;
        
        //=====显示等级 

        level_lab.text = level;
        string level_str = level;

        // Each digit selects a sprite by name suffix; for example, level "25" uses the two-digit
        // group with suffixes "2" and "5". A length other than 1 to 3 changes no digit group.
        int len = level_str.Length;
        if (len == 1)
        {
            PicLib.SetUISpriteByNum(level_lab_1.transform.Find("level_lab_1_a").GetComponent<UISprite>(), "by_fight_bosscoming_bei_num_" + level_str, true, 0, 0);
            level_lab_1.gameObject.SetActive(true);
            level_lab_2.gameObject.SetActive(false);
            level_lab_3.gameObject.SetActive(false);
        }
        else if (len == 2)
        {
            PicLib.SetUISpriteByNum(level_lab_2.transform.Find("level_lab_2_a").GetComponent<UISprite>(), "by_fight_bosscoming_bei_num_" + level_str.Substring(0, 1), true, 0, 0);
            PicLib.SetUISpriteByNum(level_lab_2.transform.Find("level_lab_2_b").GetComponent<UISprite>(), "by_fight_bosscoming_bei_num_" + level_str.Substring(1, 1), true, 0, 0);
            level_lab_1.gameObject.SetActive(false);
            level_lab_2.gameObject.SetActive(true);
            level_lab_3.gameObject.SetActive(false);
        }
        else if (len == 3)
        {
            PicLib.SetUISpriteByNum(level_lab_3.transform.Find("level_lab_3_a").GetComponent<UISprite>(), "by_fight_bosscoming_bei_num_" + level_str.Substring(0, 1), true, 0, 0);
            PicLib.SetUISpriteByNum(level_lab_3.transform.Find("level_lab_3_b").GetComponent<UISprite>(), "by_fight_bosscoming_bei_num_" + level_str.Substring(1, 1), true, 0, 0);
            PicLib.SetUISpriteByNum(level_lab_3.transform.Find("level_lab_3_c").GetComponent<UISprite>(), "by_fight_bosscoming_bei_num_" + level_str.Substring(2, 1), true, 0, 0);
            level_lab_1.gameObject.SetActive(false);
            level_lab_2.gameObject.SetActive(false);
            level_lab_3.gameObject.SetActive(true);
        }

        //=====显示赠送道具
        DiplayUnlockGun(iPropIds, iPropNums);

        MusicManage.PlayMusicByNum("by_lvup", -1);                   //播放动画同时播放音效

        // Calling Stop before Play restarts the opening clip, even if the texture was already
        // playing a clip.
        go_UI_levelup_par.SetActive(true);
        go_UI_levelup_texture.SetActive(true);
        ani_UI_levelup_texture.Stop();
        ani_UI_levelup_texture.Play("eff_game_ui_levelup");

        UI_levelup_btn.gameObject.SetActive(true);
    }
    

    //显示解锁道具
    private void DiplayUnlockGun(ushort[] iPropIds, ushort[] iPropNums)
    {
        // Keeps the arrays for DoTweenCallBack, which grants every nonzero entry, including
        // entries past the third that get no icon.
        this.iPropIds = iPropIds;
        this.iPropNums = iPropNums;
        m_lisPropGeneralInfo.Clear();

        // Nonzero counts are packed into slots in order; for example, counts {0, 5, 3} put the
        // second reward in slot 0 and the third in slot 1, and hide slot 2. Ids are read at the
        // same index, so iPropIds needs at least as many entries as iPropNums.
        int index = 0;
        for (int i = 0; i < iPropNums.Length; i++)
        {
            if (iPropNums[i] <= 0)
                continue;

            switch (index)
            {
                case 0:
                    GameTools.SetGoodsIconUISprite(wupin_0, iPropIds[i], true);
                    prop_num_lab_0.text = iPropNums[i].ToString();
                    break;
                case 1:
                    GameTools.SetGoodsIconUISprite(wupin_1, iPropIds[i], true);
                    prop_num_lab_1.text = iPropNums[i].ToString();
                    break;
                case 2:
                    GameTools.SetGoodsIconUISprite(wupin_2, iPropIds[i], true);
                    prop_num_lab_2.text = iPropNums[i].ToString();
                    break;
            }
            index++;
        }

        UISprite[] wupins = { wupin_0, wupin_1, wupin_2 };
        UILabel[] numLabs = { prop_num_lab_0, prop_num_lab_1, prop_num_lab_2 };
        // Slots below the packed count are shown and the rest hidden; with more than three
        // rewards, all three slots show.
        for (int i = 0; i < wupins.Length; i++)
        {
            wupins[i].enabled = i < index;
            numLabs[i].enabled = i < index;
        }
    }

    /// <summary>
    /// 道具领取特效
    /// </summary>
    private void StartEff_GetProp()
    {
        //清空播放动画方法的调用队列
        CancelInvoke("StartEff_GetProp");
        // Hides the particles, switches to the closing clip and deactivates the button, so it
        // cannot start the effect a second time.
        go_UI_levelup_par.SetActive(false);
        ani_UI_levelup_texture.Stop();
        ani_UI_levelup_texture.Play("eff_game_ui_levelup_shou");
        UI_levelup_btn.gameObject.SetActive(false);

        // The target is this player's seat position divided by the parent's scale; for example, a
        // seat x of 300 under a parent scale of 0.5 becomes 600 in local units.
        Vector3 seatPos = BY_PlaneInfoPanel.m_arrChangeGunPos[GDUtil.myPlay.m_iTableNumExtra];
        Vector3 vec3Pos_Tar = new Vector3(
            seatPos.x / transform.parent.localScale.x,
            seatPos.y / transform.parent.localScale.y,
            0);
        Hashtable hashParam = null;
        for (int i = 0; i < goArr_PropTm.Length; i++)
        {
            // Each icon gets a 0.5 s punch; after a 0.5 s delay it moves to the seat and shrinks
            // to a quarter of its size over 0.6 s, so the fly-out ends about 1.1 s after it
            // starts.
            hashParam = new Hashtable();
            hashParam.Add("amount", new Vector3(0, 0.05f, 0));
            hashParam.Add("time", 0.5f);
            hashParam.Add("easetype", iTween.EaseType.linear);
            iTween.PunchPosition(goArr_PropTm[i], hashParam);

            hashParam = new Hashtable();
            hashParam.Add("position", vec3Pos_Tar);
            hashParam.Add("time", 0.6f);
            hashParam.Add("islocal", true);
            hashParam.Add("delay", 0.5f);
            hashParam.Add("easetype", iTween.EaseType.linear);
            iTween.MoveTo(goArr_PropTm[i], hashParam);

            hashParam = new Hashtable();
            hashParam.Add("scale", Vector3.one / 4f);
            hashParam.Add("time", 0.6f);
            hashParam.Add("delay", 0.5f);
            hashParam.Add("easetype", iTween.EaseType.linear);
            // Passes this panel under the myoncomplete key; DoTweenCallBack is its
            // IMyTweenCallBack handler.
            hashParam.Add("myoncomplete", this);
            iTween.ScaleTo(goArr_PropTm[i], hashParam);
        }
    }

    /// <summary>
    /// 动画播放回调
    /// </summary>
    /// <param name="hashParam"></param>
    public virtual void DoTweenCallBack(Hashtable hashParam)
    {
        // All three scale tweens carry the callback. The flag, reset in Display, lets only the
        // first call grant the rewards and hide the panel.
        if (isEffEnd_PropGet == false)
        {
            isEffEnd_PropGet = true;
            for (int i = 0; i < goArr_PropTm.Length; i++)
            {
                // Removing the remaining iTween components stops the other icons' tweens at once.
                iTween[] scripts = goArr_PropTm[i].GetComponents<iTween>();//获得缩放脚本
                for (int j = 0; j < scripts.Length; j++)
                    Destroy(scripts[j]);
            }

            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            // Without a BY_GamePlayerNode no reward is granted, but the panel is still hidden.
            if (player != null)
            {
                // Id 0 adds gold and id 1 adds gems, each with its on-screen effect at this seat;
                // any other id is added as a prop. Entries with a count of zero are skipped.
                for (int i = 0; i < iPropNums.Length; i++)
                {
                    int iPropID = iPropIds[i];
                    int iPropCount = iPropNums[i];
                    CPrint.printString("UI_LvUp DoTweenCallBack() propId=" + iPropID + ",propCount=" + iPropCount);
                    if (iPropCount <= 0) continue;
                    int tableNumExtra = GDUtil.myPlay.m_iTableNumExtra;

                    if (iPropID == 0 && iPropCount > 0)//金币
                    {
                        player.AddGold(iPropCount);                                     //加金币
                        BY_UIMediator.Instance.m_playMainPanel.AddMoney(iPropCount, tableNumExtra);         //显示加金币特写
                    }
                    else if (iPropID == 1 && iPropCount > 0)//钻石
                    {
                        player.AddGem(iPropCount);                                     //加钻石
                        BY_UIMediator.Instance.m_playMainPanel.AddGem(iPropCount, tableNumExtra);           //显示加钻石特写
                    }
                    else
                        player.AddProp(iPropID, iPropCount, 0, 0);            //根据物品id和物品数量加对应的道具
                }
                BY_UIMediator.Instance.m_operationPanel.UpdatePropNum();                //更新底部面板道具数量
            }
            
            UIManager.HideUI(Num);
        }
        
    }

    #region 自定义

    /// <summary>
    /// 图片从主题库中获取
    /// </summary>
    private void LabReadMoreFormLib()
    {
        // Only when pictures are read from the library does forge_spr get its sprite from there.
        if (BY_BasePanel.isReadFromLib == false)
            return;
        GameTools.SetPicUISprite(forge_spr, "zs_ui_21", true);
    }

    #endregion
}
