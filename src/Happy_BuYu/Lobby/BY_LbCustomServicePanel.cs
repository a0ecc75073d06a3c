/*
 * Fills six labels with the descriptions in BY_QQGroupProfiles.m_lisQQGroupDes, then hides itself
 * until opened. Its pop-in effect fades from transparent to opaque and grows from 1% scale over
 * 0.3 s, both ease-in-out, through overrides the base panel reads. A click on the confirm button
 * opens an external web page through PlatformAPI, and a click on the close button leaves the
 * scene.
 */
using System;
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;


namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 厅显示信息模块
    /// </summary>
    public class BY_LbCustomServicePanel : BY_BasePanel
    {
        public UIButton close_btn;
        public UIButton confirm_btn;//联系客服按钮

        public override void Start()
        {
            base.Start();
            //显示QQ群的详细描述 
            for (int i = 1; i <= 6; ++i )
            {
                // Needs children named "QQ1_lab" to "QQ6_lab", each with a UILabel; the label
                // number i maps to list entry i - 1.
                UILabel curQQLabel = this.transform.Find("QQ" + i + "_lab").GetComponent<UILabel>();
                // Labels past the end of the list get empty text, so with three descriptions
                // labels 4 to 6 are blank; descriptions beyond the sixth are not shown.
                if (i <= BY_QQGroupProfiles.m_lisQQGroupDes.Count)
                {
                    curQQLabel.text = BY_QQGroupProfiles.m_lisQQGroupDes[i - 1];
                }
                else
                {
                    curQQLabel.text = string.Empty;
                }
            }
            // The panel starts inactive once its labels are filled.
            this.gameObject.SetActive(false);
        }

        /// <summary>
        ///  设置弹出动画
        ///  透明度
        /// </summary>
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0.0f;
            endAlpha = 1f;
            duration = 0.3f;
            method = UITweener.Method.EaseInOut;

            return true;
        }
        /// <summary>
        /// 矩阵缩放
        /// </summary>
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.3f;
            method = UITweener.Method.EaseInOut;

            return true;
        }

        protected override void OnClick(GameObject go)
        {
            // Each branch returns, so a click is handled by at most one button check.
            if (go == confirm_btn.gameObject)
            {
                //联系客服
                PlatformAPI.OpenURL(@"http://bbs.open.qq.com/thread-7917259-1-1.html");
                return;
            }

            if (go == close_btn.gameObject)
            {
                LeaveScene();
                return;
            }
        }
    }
}
