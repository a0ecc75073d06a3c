/*
 * Shows on-screen tips on a top-layer panel that LoadUI opens once under the id "-206".
 * DisplayMainTips sets the centred main label, sizes its background to the text and restarts a
 * fade whose finish calls MainTipsFinal to hide it. AddSubTips clones a template label at a given
 * position, lets it rise 50 units over 2 s while fading out during the second half, and queues it;
 * each fade finish dequeues and destroys the oldest clone. While the panel is shown,
 * CheckReqMsgLongTime runs every second and hides the connection label and stops its rotating
 * circle once BY_LbHttpMsgReq.GetReqMsgLongTime reports false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using System.Collections;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class BY_LbTipsPanel : BY_BasePanel
    {
        private const string TAG = "BY_LbTipsPanel ";
        private const string pfbName = "BY_LbTipsPanel";

        public static BY_LbTipsPanel self;


        //初始化位置
        public static Vector3 m_spTips = new Vector3(-200.0f, 243.0f, 0.0f);
        public static Vector3[] m_arrGunTips = new Vector3[]
        {
            new Vector3(-353.0f, -200.0f, 0.0f),
            new Vector3(-115.0f, -200.0f, 0.0f),
            new Vector3(115.0f, -200.0f, 0.0f),
            new Vector3(353.0f, -200.0f, 0.0f)
        };

        public UILabel tipsContent;     //屏幕中间提示
        public UILabel tipsContent2;    //  胜利保持
        public UILabel tipsContent4;    //断网提示
        public UISprite circle_spr;

        private TweenAlpha m_mainAlphaTween;         //透明度变化

        private UISprite m_tipsBg;


        /// <summary>
        /// Live clones in creation order. Sub tips all use the same timing, so the first to finish
        /// is the oldest, which matches Dequeue.
        /// </summary>
        private Queue<GameObject> m_queSubTips = new Queue<GameObject>();
        private Queue<GameObject> m_queGrandsonTips = new Queue<GameObject>();
        private Queue<GameObject> m_queStatusTips = new Queue<GameObject>(); 

        public override void Awake()
        {
            self = this;
            base.Awake();

            tipsContent.gameObject.SetActive(false);
            tipsContent2.gameObject.SetActive(false);
            tipsContent4.gameObject.SetActive(false);

            // The main label's TweenAlpha stays reset and disabled until DisplayMainTips starts
            // it; MainTipsFinal is set as its finish callback.
            m_mainAlphaTween = tipsContent.GetComponent<TweenAlpha>();
            m_mainAlphaTween.ResetToBeginning();
            m_mainAlphaTween.enabled = false;
            m_mainAlphaTween.callWhenFinished = "MainTipsFinal";
            TweenAlpha subTween = tipsContent.gameObject.GetComponent<TweenAlpha>();

            m_tipsBg = tipsContent.transform.FindChild("bg").GetComponent<UISprite>();
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name);
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // 定时检查请求是否超时
            CancelInvoke("CheckReqMsgLongTime");
            InvokeRepeating("CheckReqMsgLongTime", 1, 1);
        }

        /// <summary>
        /// 展示飘屏
        /// </summary>
        /// <param name="content"></param>
        public void DisplayMainTips(string content)
        {
            tipsContent.text = content;
            tipsContent.alpha = 1.0f;
            // Resetting before enabling restarts the fade even if an earlier one is still running.
            m_mainAlphaTween.ResetToBeginning();
            m_mainAlphaTween.enabled = true;
            tipsContent.gameObject.SetActive(true);

            // Width grows by 40 for each character past five: "Hello" gives 226, and a
            // 12-character text gives 226 + 7 × 40 = 506.
            int iMainWidth = 226 + Mathf.Max(0, content.Length - 5) * 40;
            m_tipsBg.width = iMainWidth;
        }

        /// <summary>
        /// 添加一个提示内容
        /// </summary>
        /// <param name="content"></param>
        public void AddSubTips(string content, Vector3 position)
        {
            GameObject goSubTips = Instantiate(tipsContent2.gameObject) as GameObject;
            goSubTips.SetActive(true);
            goSubTips.transform.parent = tipsContent2.gameObject.transform.parent;
            goSubTips.transform.localPosition = position;
            goSubTips.transform.localScale = tipsContent2.transform.localScale;

            UILabel label = goSubTips.GetComponent<UILabel>();
            label.text = content;

            // The fade starts after a 1 s delay and ends at 2 s, when the rise also ends; its
            // finish sends SubTipsFinal to this panel's GameObject.
            TweenAlpha tweenAlha = goSubTips.AddComponent<TweenAlpha>();
            tweenAlha.from = 1.0f;
            tweenAlha.to = 0.0f;
            tweenAlha.duration = 1.0f;
            tweenAlha.eventReceiver = gameObject;
            tweenAlha.callWhenFinished = "SubTipsFinal";
            tweenAlha.delay = 1.0f;

            TweenPosition tweenPosition = goSubTips.AddComponent<TweenPosition>();
            tweenPosition.from = position;
            tweenPosition.to = position + new Vector3(0, 50, 0);
            tweenPosition.duration = 2.0f;

            UISprite bgSprite = goSubTips.transform.FindChild("bg").GetComponent<UISprite>();
            // Same width rule as the main tip: 226 plus 40 for each character past five.
            int iPhotoWidth = 226 + Mathf.Max(0, content.Length - 5) * 40;
            bgSprite.width = iPhotoWidth;

            m_queSubTips.Enqueue(goSubTips);
        }


        private void CheckReqMsgLongTime()
        {
            if (!BY_LbHttpMsgReq.GetReqMsgLongTime())
            {
                if (tipsContent4.gameObject.activeSelf)
                {
                    tipsContent4.gameObject.SetActive(false);
                    CancelInvoke("Circle");
                }
            }
        }

        void ShowConnectTips()
        {
            tipsContent4.gameObject.SetActive(true);
            // The guard prevents a second repeating rotation; each 0.1 s tick turns the circle 20
            // degrees.
            if (!IsInvoking("Circle"))
            {
                InvokeRepeating("Circle", 0.1f, 0.1f);
            }
        }

        void Circle()
        {
            circle_spr.transform.Rotate(0, 0, -20);
        }

        private void MainTipsFinal()
        {
            tipsContent.gameObject.SetActive(false);
        }

        private void SubTipsFinal()
        {
            // Relies on clones finishing in queue order; with an empty queue Dequeue throws
            // InvalidOperationException.
            GameObject goSubTips = m_queSubTips.Dequeue();
            UnityEngine.Object.Destroy(goSubTips);
        }

        private void GrandsonTipsFinal()
        {
            GameObject goTips = m_queGrandsonTips.Dequeue();
            UnityEngine.Object.Destroy(goTips);
        }

        private void GunStatusTipsFinal()
        {
            GameObject goTips = m_queStatusTips.Dequeue();
            UnityEngine.Object.Destroy(goTips);
        }

        /// <summary>
        /// 加载界面
        /// </summary>
        public static void LoadUI()
        {
            // Opens only when no instance exists; self is set in Awake and cleared in DestroyUI.
            if (self != null)
                return;

            UIManager.OpenUI("-206",
                "Common/ui/prefab/Lobby/BY_LbTipsPanel",
                "Happy_BuYu.Lobby.BY_LbTipsPanel", 
                "UI_Root/Camera_UI_Top/CenterAnchor", "UI_Top",null,0,0,1);
        }
    }
}
