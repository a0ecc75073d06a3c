/*
 * Connects the tutorial's gameplay events to its UI panels and drives the tutorial steps. A lazily
 * created singleton holds the panel references, which must be assigned before any handler runs.
 * LoginOver arms initialisation, and each UpdateFiftyMs tick retries Init until the player node
 * has an equipped weapon; after that, Init does not run again. Gold and item arrivals update the
 * panels and Teach_PlayerNode.m_instance, and gold arrivals may advance UI_NewPlayerTeach.
 */
using UnityEngine;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_UIMediator : PokerCommon.MsgIntercept.Interface.IGameLogicMediator
    {
        private const string TAG = "Teach_UIMediator ";
        private static Teach_UIMediator g_sUIMediator = null;
        /// <summary>
        /// Null until CreateInstance has run, and null again after ReleaseInstance.
        /// </summary>
        public static Teach_UIMediator Instance { get { return g_sUIMediator; } }
        public static Teach_UIMediator CreateInstance()
        {
            if (g_sUIMediator == null)
            {
                g_sUIMediator = new Teach_UIMediator();
            }
            return g_sUIMediator;
        }
        public static void ReleaseInstance()
        {
            if (g_sUIMediator != null)
            {
                g_sUIMediator = null;
            }
        }

        public BY_OperationPanel m_operationPanel;
        public BY_PlaneInfoPanel m_planeInfoPanel;
        public BY_PlayMainPanel m_playMainPanel;
        public BY_DropPanel m_dropPanel;
        public BY_TipsPanel m_tipsPanel;
        public BY_LockBetPanel m_lockBetPanel;
        public BY_AwardPoolPanel m_awardPoolPanel;

        private bool bLogin;
        private bool bInit;
        private bool m_bIsFirstShot = true;
        /// <summary>
        /// 掉落黄金时操作
        /// </summary>
        /// <param name="iGoldVal"></param>
        /// <param name="iBetValue"></param>
        /// <param name="vAppearPos"></param>
        /// <param name="iPos"></param>
        /// <param name="WithoutTaxGold"></param>
        /// <param name="iFishType"></param>
        public void GoldReadyAppear(int iGoldVal, int iBetValue, Vector3 vAppearPos, int iPos, int WithoutTaxGold, int iFishType)
        {
            m_dropPanel.AddGoldNum(iGoldVal, iBetValue, vAppearPos, iPos);
            // 是否触发奖池
            if (WithoutTaxGold - iGoldVal > 0)
            {
                // A pool hit is signalled by the pre-tax value exceeding iGoldVal. The difference
                // times the bet is added to the pool total; for example, 50 and 40 at bet 10 add
                // 100. The wheel is shown only for a positive fish type.
                Teach_PlayerNode.m_instance.m_iCurAwardFishNum++;
                Teach_PlayerNode.m_instance.m_iCurAwardPoolGoldNum +=
                    WithoutTaxGold * iBetValue - iGoldVal * iBetValue;
                if (iFishType > 0)
                {
                    m_planeInfoPanel.ShowZhuanPan(WithoutTaxGold, iBetValue, vAppearPos, iPos, iFishType, 1);
                }
            }
            // Drops worth more than 60, counted before the bet multiplier, also play the reward
            // sounds.
            if (iGoldVal > 60)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("getbox", -1);
                PokerCommon.Music.MusicManage.PlayMusicByNum("CoinLightMove", -1);
            }
        }
        /// <summary>
        /// Credits iGoldVal × iBetValue to both the display and the player node, then advances the
        /// tutorial. Once the award fish count reaches the needed count, Step_Seven advances.
        /// Otherwise Steps Three, Four, Six and Eight advance, and Step_Two advances only when
        /// doNext is set, since &amp;&amp; binds tighter than ||. Finally, the same amount is
        /// deducted from the table's net explosion record for the shot.
        /// </summary>
        public void GoldReachTarget(int iGoldVal, int iPos, int iShotId, int iBetValue)
        {
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;

            m_playMainPanel.AddMoney(iGoldVal * iBetValue, iPos);

            Teach_PlayerNode.m_instance.AddGold(iGoldVal * iBetValue);
            if (Teach_PlayerNode.m_instance.m_iCurAwardFishNum >= Teach_PlayerNode.m_instance.m_iNeedAwardFishNum)
            {
                m_awardPoolPanel.HandleExtend(true);
                if(UI_NewPlayerTeach.self != null)
                {
                    if (UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Seven)
                    {
                        UI_NewPlayerTeach.self.NextStep();
                    }
                }
                
            }
            else
            {
                if(UI_NewPlayerTeach.self != null)
                {
                    if (UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Two && UI_NewPlayerTeach.self.doNext ||
                    UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Three ||
                    UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Four ||
                    UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Six ||
                    UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Eight)
                    {
                        UI_NewPlayerTeach.self.NextStep();
                    }
                }                 
            }
            tableItem.ReduceNetExplosionGold(iShotId, iGoldVal * iBetValue);
        }
        /// <summary>
        /// Prop 1 arrives as gems on the player's display. Prop 606 shows the gun base tip when the
        /// player has no record of prop 364 or holds none of it.
        /// </summary>
        public void ItemReachTarget(int m_iPropId, int m_iPropNum, int m_iPos)
        {
            if (m_iPropId == 1)
            {
                m_playMainPanel.AddGem(m_iPropNum, Teach_PlayerNode.m_instance.m_iDisplayPos);
            }
            else if (m_iPropId == 606)
            {
                PokerCommon.Model.Msg.PropInfoDef propInfo = Teach_PlayerNode.m_instance.GetPropIDInfo(364);
                if (propInfo == null || propInfo.iPropNum == 0)
                {
                    m_planeInfoPanel.ShowGunBaseTip();
                }
            }

        }
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
        }
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
        }
        public void LoginOver()
        {
            bLogin = true;
        }
        /// <summary>
        /// Called every tick; it does nothing until LoginOver has run and stops once Init succeeds.
        /// </summary>
        public void UpdateFiftyMs()
        {
            if (bLogin && !bInit)
            {
                Init();
            }
        }
        private void Init()
        {
            Teach_PlayerNode playerNode = Teach_PlayerNode.m_instance;
            BY_GameGlobalParam globalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;

            // Without an equipped weapon, bInit stays false, so UpdateFiftyMs retries on the next
            // tick.
            if (bLogin && playerNode.m_equipmentWeapons.Count > 0)
            {
                bInit = true;
                //武器池
                m_operationPanel.Init();
                //解锁子弹
                m_lockBetPanel.Init();
                //隐藏炮台
                m_planeInfoPanel.HidePoCan();
                //隐藏CD条
                if (UI_EquipmentGunSkinPanel.self != null)
                {     
                    UI_EquipmentGunSkinPanel.self.Init();
                }
                //奖池
                m_awardPoolPanel.Init();
                //左下角昵称和玩家座位展示
                m_planeInfoPanel.AddPlayer(playerNode.m_iTableNumExtra);
                //主界面
                m_playMainPanel.AddPlay(playerNode.m_iTableNumExtra, playerNode.m_iDisplayPos);
                // Seeds the main panel with the current gold and gems for the seat in
                // m_iDisplayPos.
                m_playMainPanel.AddMoney((int)playerNode.m_iCurGlodNum, playerNode.m_iDisplayPos);
                m_playMainPanel.AddGem(playerNode.m_iIntegral, playerNode.m_iDisplayPos);

                // Both panels report clicks to UIMediatorClick, which has an empty body.
                m_operationPanel.registerMouseClick(UIMediatorClick);
                m_planeInfoPanel.registerMouseClick(UIMediatorClick);

                //准星
                UI_NbombAim.self.Init();
                m_playMainPanel.Init();
                m_planeInfoPanel.Init();
                m_planeInfoPanel.AdjustWeizhi();
            }
        }
        private void UIMediatorClick(GameObject go)
        {
        }
    }
}
