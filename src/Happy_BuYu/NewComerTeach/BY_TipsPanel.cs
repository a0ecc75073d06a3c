/*
 * Shows three kinds of transient tips. The first is a main label over a mask, used as a countdown
 * before a match room switch. The second is floating sub tips cloned from tipsContent2. The third
 * is gun-status tips cloned from the tipsContent3 child. Each clone gets tweens, and its fading
 * alpha tween calls back by method name on this object. That callback dequeues the oldest clone of
 * its kind and destroys it. This works because the clones in one queue all share the same delay
 * and duration, so they finish in creation order. Start must run before the Add methods, because
 * it locates tipsContent3 and wires the main tween.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Happy_BuYu.UITool;
using Object = UnityEngine.Object;
using Happy_BuYu.Game;
using PokerCommon.Util;

namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// 提示主界面
    /// </summary>
    public class BY_TipsPanel : BY_BasePanel
    {
        /// <summary>
        /// 主提醒文字
        /// </summary>
        public UILabel tipsContent;
        /// <summary>
        /// 两秒后渐变消失的提示文字预设
        /// </summary>
        public UILabel tipsContent2;
        /// <summary>
        /// 遮罩精灵
        /// </summary>
        public UITexture mask_spr;

        /// <summary>
        /// 主提示文字渐变
        /// </summary>
        private TweenAlpha m_mainAlphaTween;
        /// <summary>
        /// 主提示精灵
        /// </summary>
        private UISprite m_tipsBg;
        /// <summary>
        /// 子提示队列
        /// </summary>
        private Queue<GameObject> m_queSubTips = new Queue<GameObject>();
        /// <summary>
        /// 孙提示队列
        /// </summary>
        private Queue<GameObject> m_queGrandsonTips = new Queue<GameObject>();
        /// <summary>
        ///炮倍状态提示队列
        /// </summary>
        private Queue<GameObject> m_queStatusTips = new Queue<GameObject>();
        /// <summary>
        /// 跳转记时
        /// </summary>
        private int m_iChangRoomTimeCount = -1;
        /// <summary>
        /// 得分提示
        /// </summary>
        public static Vector3 m_spTips = new Vector3(-200, 243, 0);
        /// <summary>
        /// 炮倍提示
        /// </summary>
        public static Vector3[] m_arrGunTips = new Vector3[] {
            new Vector3(-345, -311, 0),
            new Vector3(-147, -311, 0),
            new Vector3(110, -311, 0),
            new Vector3(330, -311, 0),
        };
        /// <summary>
        /// 炮倍状态提示
        /// </summary>
        private GameObject tipsContent3;

        /// <summary>
        /// 启动
        /// </summary>
        public override void Start()
        {
            base.Start();

            // The templates stay hidden; only their clones are shown.
            tipsContent.gameObject.SetActive(false);
            tipsContent2.gameObject.SetActive(false);
            mask_spr.gameObject.SetActive(false);

            // The gun-status template is found by child name, so a child called "tipsContent3"
            // must exist.
            tipsContent3 = transform.FindChild("tipsContent3").gameObject;
            tipsContent3.SetActive(false);

            m_mainAlphaTween = tipsContent.GetComponent<TweenAlpha>();

            // MainTipsFinal is invoked by name on this object when the main fade ends. The tween
            // is reset and then disabled, so it does not play until something enables it.
            m_mainAlphaTween.eventReceiver = gameObject;
            m_mainAlphaTween.ResetToBeginning();
            // 闪烁问题
            m_mainAlphaTween.enabled = false;
            m_mainAlphaTween.callWhenFinished = "MainTipsFinal";
            // The main tip's "bg" child is cached so that ChangeMatchRoomTip can widen it.
            m_tipsBg = tipsContent.transform.FindChild("bg").GetComponent<UISprite>();
        }

        /// <summary>
        /// 添加子提示
        /// </summary>
        /// <param name="content"> 内容</param>
        /// <param name="position">位置</param>
        public void AddSubTips(string content, Vector3 position)
        {
            // Only the oldest queued sub tip is checked. If it shares its first two characters
            // with the new content, the new tip is dropped. For example, with "+100" queued,
            // "+200" is still shown because "+1" differs from "+2". Both strings need at least two
            // characters.
            if(m_queSubTips.Count>0)
            {
                string txt = m_queSubTips.Peek().GetComponent<UILabel>().text;
                if (txt.Substring(0, 2).Equals(content.Substring(0, 2)))
                {
                    return;
                }
            }
            // Parenting the clone under the template's parent keeps it in the same UI layout and
            // scale space.
            GameObject tipObj = Object.Instantiate(tipsContent2.gameObject);

            tipObj.SetActive(true);
            tipObj.transform.parent = tipsContent2.gameObject.transform.parent;

            tipObj.transform.localPosition = position;
            tipObj.transform.localScale = tipsContent2.transform.localScale;

            UILabel tipsContentTemp = tipObj.GetComponent<UILabel>();
            tipsContentTemp.text = content;

            // Waits 1 second, then fades from 1 to 0 over 1 second, so each sub tip disappears 2
            // seconds after creation. It then calls SubTipsFinal.
            TweenAlpha con = tipObj.AddComponent<TweenAlpha>();
            con.from = 1;
            con.to = 0;
            con.duration = 1;
            con.eventReceiver = gameObject;
            con.callWhenFinished = "SubTipsFinal";

            con.delay = 1;

            // Starts rising 50 units after half a second and keeps rising over 2 seconds.
            TweenPosition con2 = tipObj.AddComponent<TweenPosition>();
            con2.from = position;
            con2.to = position + new Vector3(0, 50, 0);
            con2.delay = 0.5f;
            con2.duration = 2;

            // Pops in linearly from a tenth of full size over 0.2 seconds.
            TweenScale scale = tipObj.AddComponent<TweenScale>();
            scale.from = new Vector3(0.1f, 0.1f, 0.1f);
            scale.to = Vector3.one;
            scale.duration = 0.2f;
            scale.method = UITweener.Method.Linear;

            UISprite spriteTemp = tipObj.transform.FindChild("bg").GetComponent<UISprite>();
            // Five or fewer characters keep the base width of 226; each extra character adds 40.
            // For example, 8 characters give 226 + 3*40 = 346.
            spriteTemp.width = 226 + Mathf.Max(0, content.Length - 5) * 40;//计算显示的长度


            m_queSubTips.Enqueue(tipObj);
        }
        /// <summary>
        /// 添加炮倍状态提示
        /// </summary>
        /// <param name="gunStatus"></param>
        /// <param name="iPos"></param>
        public void AddGunStatusTips(BY_GameGlobalParam.GunStatus gunStatus, int iPos)
        {
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            // The position comes from the teach player's display seat, used as an index into
            // m_arrGunTips. That array has four entries, so the seat must be 0 to 3.
            int displayPos = player.m_iDisplayPos;
            Vector3 position = m_arrGunTips[displayPos];

            //过滤无用的状态
            if (gunStatus != BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS
                && gunStatus != BY_GameGlobalParam.GunStatus.GUNBASE_TOPSPEED_STATUS 
                && gunStatus != BY_GameGlobalParam.GunStatus.GUNBASE_DOUBLESHOT_STATUS 
                && gunStatus != BY_GameGlobalParam.GunStatus.GUNBASE_TRIBLESHOT_STATUS)
            {
                return;
            }

            GameObject tipObj = Object.Instantiate(tipsContent3);

            tipObj.SetActive(true);
            tipObj.transform.parent = tipsContent3.transform.parent;

            tipObj.transform.localPosition = position;
            tipObj.transform.localScale = tipsContent3.transform.localScale;

            UISprite main = tipObj.transform.FindChild("hlby_main_zi").GetComponent<UISprite>();
            UISprite max = tipObj.transform.FindChild("hlby_main_max").GetComponent<UISprite>();

            // Both speed statuses share one main image and both multi-shot statuses share another;
            // the second sprite uses the same image in every case.
            switch (gunStatus)
            {
                case BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS:
                case BY_GameGlobalParam.GunStatus.GUNBASE_TOPSPEED_STATUS:
                    GameTools.SetPicUISprite(main, "hlby_main_fh5", false);
                    GameTools.SetPicUISprite(max, "hlby_main_fh2", false);
                    break;
                case BY_GameGlobalParam.GunStatus.GUNBASE_DOUBLESHOT_STATUS:
                case BY_GameGlobalParam.GunStatus.GUNBASE_TRIBLESHOT_STATUS:
                    GameTools.SetPicUISprite(main, "hlby_main_fh4", false);
                    GameTools.SetPicUISprite(max, "hlby_main_fh2", false);
                    break;
            }

            // Resizes both sprites to the native size of the images just assigned.
            main.MakePixelPerfect();
            max.MakePixelPerfect();

            // Uses the same 1-second delay and 1-second fade as the sub tips, so gun-status tips
            // also finish in creation order for GunStatusTipsFinal.
            TweenAlpha con = tipObj.AddComponent<TweenAlpha>();
            con.from = 1;
            con.to = 0;
            con.duration = 1;
            con.eventReceiver = gameObject;
            con.callWhenFinished = "GunStatusTipsFinal";

            con.delay = 1;

            // Unlike the sub tips, the rise starts at once.
            TweenPosition con2 = tipObj.AddComponent<TweenPosition>();
            con2.from = position;
            con2.to = position + new Vector3(0, 50, 0);
            con2.duration = 2;


            m_queStatusTips.Enqueue(tipObj);
        }


        /// <summary>
        /// 切换比赛房间提示
        /// </summary>
        public void ChangeMatchRoomTip()
        {
            // Shows the mask and the main label at full opacity, widens the background to 850 and
            // starts the countdown at 3.
            mask_spr.gameObject.SetActive(true);
            tipsContent.gameObject.SetActive(true);
            tipsContent.alpha = 1;
            m_tipsBg.width = 850;
            m_iChangRoomTimeCount = 3;
            ShowChangRoomTip();
        }
        
        /// <summary>
        ///显示切换房间对话框
        /// </summary>
        private void ShowChangRoomTip()
        {
            // Cancelling any pending call first means that a repeated ChangeMatchRoomTip restarts
            // a single chain instead of running two.
            CancelInvoke("ShowChangRoomTip");
            // The current count is shown before it is decremented. Trace: 3 is shown and the count
            // becomes 2, then 2 becomes 1, then 1 becomes 0, then 0 becomes -1 and the chain
            // stops. So 3, 2, 1, 0 are shown one second apart.
            string tipText = TextLib.GetText("alert_153", new object[] { m_iChangRoomTimeCount });
            tipsContent.text = tipText;
            m_iChangRoomTimeCount--;
            if (m_iChangRoomTimeCount < 0)
            {
                return;
            }
            Invoke("ShowChangRoomTip", 1f);
        }
        private void MainTipsFinal()
        {
            // Called by the main alpha tween when its fade completes.
            tipsContent.gameObject.SetActive(false);
        }

        private void SubTipsFinal()
        {
            // Removes the oldest sub tip, which the shared timing guarantees is the one whose fade
            // just ended.
            GameObject temp = m_queSubTips.Dequeue();
            Object.Destroy(temp);
        }
        private void GrandsonTipsFinal()
        {
            GameObject temp = m_queGrandsonTips.Dequeue();
            Object.Destroy(temp);
        }
        private void GunStatusTipsFinal()
        {
            GameObject temp = m_queStatusTips.Dequeue();
            Object.Destroy(temp);
        }
    
    }
}
