/*
 * Lobby background panel built on BY_BasePanel: the player can drag a copy-map texture sideways
 * within fixed bounds, the panel can fade out through an alpha tween, and it can switch its own
 * GameObject on and off to show or hide. Drags and clicks on the exit button are ignored.
 */
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon;
using UnityEngine;

using DG.Tweening;

namespace Happy_BuYu.Lobby {
    public class BY_LbBgPanel : BY_BasePanel {

        public UISprite mask;
        TweenAlpha tweenAplha;

        public UITexture copymapTexture;
        public UIButton exitCopymapBtn;
        Transform copymapTransform;

        /// <summary>
        /// These are the bounds for the map's local x: rightx is the upper limit and leftx the
        /// lower, so the map can travel 1790 units.
        /// </summary>
        float rightx = -600;
        float leftx = -2390;
        public override void Start() {
            base.Start();
        }

        public void Hide() {            
            // Fades the panel through the alpha tween, whereas HideUI deactivates the object at
            // once.
            tweenAplha.PlayForward();
        }

        protected override void OnDrag(GameObject go, Vector2 delta) {
            UnityEngine.Debug.Log("OnDrag" + go.name);
            if (go == exitCopymapBtn.gameObject) {
                return;
            } else if (go == copymapTexture.gameObject) {
                // Clamp example: at x -1000 with a delta of 500, the sum of -500 exceeds rightx
                // and becomes -600. Only x changes; y and z are kept.
                float x = copymapTransform.localPosition.x + delta.x; // 位置
                if (x > rightx)
                    x = rightx;
                if (x < leftx)
                    x = leftx;
                copymapTransform.localPosition = new Vector3(x, copymapTransform.localPosition.y, copymapTransform.localPosition.z);
            }
        }

        protected override void OnClick(GameObject go) {
            UnityEngine.Debug.Log("OnClick" + go.name);
            if (go == exitCopymapBtn.gameObject) {
                return;
            }
        }

        public void HideUI() {            
            base.gameObject.SetActive(false);
        }

        public void ShowUI() {
            base.gameObject.SetActive(true);
        }

    }
}
