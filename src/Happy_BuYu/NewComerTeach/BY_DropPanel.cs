/*
 * Drives the floating feedback of the newcomer-teach fishing scene: gold gain numbers, "miss"
 * sprites, critical-hit bonus labels, fish speech bubbles, up to three lock-on markers and
 * item-pickup effects. Start hides the template widgets and clones them into pools. The Add
 * methods take an object from a pool, place it and start its tweens, and each tween's finish
 * callback, named as a string, puts the object back. Speech bubbles are instead created and
 * destroyed, tracked in a two-level dictionary with a live count. Update reads the player's three
 * lock slots every frame to show, hide and move the aim markers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.NewComerTeach
{
    public class BY_DropPanel : BY_BasePanel
    {
        private const string TAG = "BY_DropPanel ";

        /// <summary>
        /// Assigned in Awake, so it stays null until this panel has woken and then points to the
        /// latest awakened instance.
        /// </summary>
        public static BY_DropPanel self;

		public UILabel coin_num_lab;																									//生成货币
		public UILabel coin_num_lab_gray;
		public UISprite miss;
		public UISprite tips;																										//气泡
		public UISprite aimFish0, aimFish1, aimFish2;                                                                                     //锁定的鱼
		public UISprite help_hand;
        /// <summary>
        /// Both lists are indexed by lock slot 0..2 and are filled in the same order in Start, so
        /// entry j of each belongs to the same marker.
        /// </summary>
        List<UISprite> m_aimFishs = new List<UISprite>();
        List<UITweener[]> m_arrAimFishTweens = new List<UITweener[]>();
		/// <summary>
		/// Number of live speech bubbles; raised only when a bubble is created and lowered only
		/// when an existing one is removed, so it matches the dictionary contents.
		/// </summary>
		private int m_curTotalTipsNum = 0;
		List<GameObject> m_lisGoldNumPool = new List<GameObject>();																		//货币池
		Vector3 m_orginGoldScale = new Vector3(1f, 1f, 1f);
		List<GameObject> m_lisGoldNumPoolGray = new List<GameObject>();																	//货币池
		List<GameObject> m_lisMissPool = new List<GameObject>();																		//miss池
		Vector3 m_orginMissScale = new Vector3(1f, 1f, 1f);
		List<GameObject> m_lisBaojiEff = new List<GameObject>();																		//暴击特效池
		private Dictionary<int, Dictionary<int, UISprite>> m_dicTips = new Dictionary<int, Dictionary<int, UISprite>>();				//气泡表
        private Dictionary<int, UISprite> m_dicPropPromptTips = new Dictionary<int, UISprite>();
        private Dictionary<int, Dictionary<int, UISprite>> m_dicAimFish = new Dictionary<int, Dictionary<int, UISprite>>();				//锁定的鱼池
        /// <summary>
        /// Ids last drawn for each lock slot; 0/0 means the slot is empty, and Update compares
        /// against these to detect a new target.
        /// </summary>
        int[] m_iLastLockMainId = new int[3];
        int[] m_iLastLockSubId = new int[3];
        bool bNewHandHelped = true;
        string NEW_HAND_HELP = "BY_newHandHelp";
        public UISprite score_lab;
        private TweenAlpha score_lab_tweenA;
        private TweenScale score_lab_tweenS;
        private Teach_PlayerNode playerNode;

        void Awake()
        {
            self = this;
        }

        public override void Start() 
        {
			base.Start();
            playerNode = Teach_PlayerNode.m_instance;
            // Templates are deactivated before cloning, so every pooled clone starts inactive; the
            // templates themselves are never handed out by the pools.
            coin_num_lab.gameObject.SetActive(false);
			coin_num_lab_gray.gameObject.SetActive(false);
			miss.gameObject.SetActive(false);
			tips.gameObject.SetActive(false);
			help_hand.gameObject.SetActive(false);
            aimFish0.gameObject.SetActive(false);
            aimFish1.gameObject.SetActive(false);
            aimFish2.gameObject.SetActive(false);
            m_aimFishs.Add(aimFish0);
            m_aimFishs.Add(aimFish1);
            m_aimFishs.Add(aimFish2);
            m_arrAimFishTweens.Add(aimFish0.GetComponents<UITweener>());
            m_arrAimFishTweens.Add(aimFish1.GetComponents<UITweener>());
            m_arrAimFishTweens.Add(aimFish2.GetComponents<UITweener>());
            // Prewarms 10 own-player and 10 other-player gold labels, parented beside their
            // templates; the Get methods instantiate more when a pool runs dry.
            for (int i = 0; i < 10; i++)
			{
                GameObject obj = Instantiate(coin_num_lab.gameObject);
				obj.transform.parent = coin_num_lab.gameObject.transform.parent;
				m_lisGoldNumPool.Add(obj);
                obj = Instantiate(coin_num_lab_gray.gameObject);
                obj.transform.parent = coin_num_lab_gray.gameObject.transform.parent;
                m_lisGoldNumPoolGray.Add(obj);
			}
			for(int i=0;i<5;i++)
			{
				GameObject obj = Instantiate(miss.gameObject);
				obj.transform.parent = miss.gameObject.transform.parent;
				m_lisMissPool.Add(obj);
			}

            // The key is the prefix joined with the current user id, so the flag is tracked per
            // user on this device.
            if (!PlayerPrefs.HasKey(NEW_HAND_HELP + BY_GlobalData.m_iUserId))
            {
                bNewHandHelped = false;
            }

            score_lab_tweenA = score_lab.gameObject.GetComponent<TweenAlpha>();
            score_lab_tweenS = score_lab.gameObject.GetComponent<TweenScale>();
            score_lab.gameObject.SetActive(false);
        }

        public void AddFishSpeakInfo(int iMainId, int iSubId, string content, Vector3 speakPos)
        {
            // Only creating a new bubble is capped; refreshing an existing one always goes
            // through. The check is "more than 3", so four bubbles can exist: at count 3 a fifth
            // id is still created (count becomes 4), and the next new id is refused.
            if (!m_dicTips.ContainsKey(iMainId) || !m_dicTips[iMainId].ContainsKey(iSubId))
            {
                if (m_curTotalTipsNum > 3)
                {
                    return;
                }
            }
			// Inner dictionaries are created lazily and are kept after their last bubble is
			// removed.
			if(!m_dicTips.ContainsKey(iMainId))
			{
				m_dicTips[iMainId] = new Dictionary<int, UISprite>();

			}
            if (!m_dicTips[iMainId].ContainsKey(iSubId))
            {
                // The clone's scale is copied from the template after reparenting, then its scale
                // tween restarts from the beginning so every new bubble pops in.
                GameObject tips_go = Instantiate(tips.gameObject);
                m_dicTips[iMainId][iSubId] = tips_go.GetComponent<UISprite>();
                m_dicTips[iMainId][iSubId].transform.parent = tips.transform.parent;
                m_dicTips[iMainId][iSubId].transform.localScale = tips.transform.localScale;
                m_dicTips[iMainId][iSubId].gameObject.SetActive(true);
                TweenScale addTweenS = m_dicTips[iMainId][iSubId].gameObject.GetComponent<TweenScale>();
                addTweenS.ResetToBeginning();
                addTweenS.PlayForward();

                m_curTotalTipsNum++;
            }
            // Text is looked up on the "tips_lab" child on every call, so repeated calls for the
            // same fish replace its text.
            UILabel tips_lab = m_dicTips[iMainId][iSubId].transform.FindChild("tips_lab").GetComponent<UILabel>();
            tips_lab.text = content;

            UpdateFishSpeakInfo(iMainId, iSubId, speakPos);
        }

        public void UpdateFishSpeakInfo(int iMainId, int iSubId, Vector3 speakPos)
        {
            // Ids with no bubble are ignored, so callers may update positions for fish that are
            // not speaking.
            if (!m_dicTips.ContainsKey(iMainId) || !m_dicTips[iMainId].ContainsKey(iSubId))
            {
                return;
            }
            m_dicTips[iMainId][iSubId].transform.localPosition = speakPos;
        }

        public void RemoveFishSpeakInfo(int iMainId, int iSubId)
        {
            // Bubbles are destroyed rather than pooled; a repeated remove finds no entry and
            // leaves the counter unchanged.
            if (m_dicTips.ContainsKey(iMainId) && m_dicTips[iMainId].ContainsKey(iSubId))
            {
				Destroy(m_dicTips[iMainId][iSubId].gameObject);
				m_dicTips[iMainId].Remove(iSubId);
                m_curTotalTipsNum--;
            }
        }

        /// <summary>
        /// Armed by UpdateLockFish and consumed in Update by the first slot that changes target, so
        /// the intro tweens replay on one marker only.
        /// </summary>
        bool m_bFirstLockFish = false;
        public void UpdateLockFish()
        {
            m_bFirstLockFish = true;
        }
		public void AddGoldNum(int iGoldVal, int iBetValue, Vector3 position,int iPos)
		{
			Teach_PlayerNode playerNode = Teach_PlayerNode.m_instance;
			// The number belongs to the local player when the seat index matches the player's
			// m_iTableNumExtra; that choice selects both the pool and the return callback.
			bool bSelf = (iPos == playerNode.m_iTableNumExtra);
			position += new Vector3(0f, 20f, 0f);
			GameObject goldNum = GetGoldNum(bSelf);
			// Reparenting to the panel puts the given position in the panel's local space; the
			// label starts 20 units above it and rises a further 53.
			goldNum.transform.parent = this.gameObject.transform;
			goldNum.transform.localPosition = position;
			goldNum.transform.localScale = m_orginGoldScale;
			goldNum.SetActive(true);
			UILabel goldNumLab = goldNum.GetComponent<UILabel>();
			// Shows the product of the two values, e.g. 15 and 10 give "+150".
			goldNumLab.text = "+" + (iGoldVal * iBetValue);
			goldNumLab.alpha = 1f;
			
			TweenPosition tweenPos = goldNumLab.gameObject.GetComponent<TweenPosition>();
            tweenPos.from = position;
            tweenPos.to = position + new Vector3(0f, 53f, 0f);
            // The position tween calls the named method on this object when finished, which
            // returns the label to the pool it came from; the wrong name would leak labels into
            // the other pool.
            tweenPos.eventReceiver = this.gameObject;
            if (bSelf)
            {
                tweenPos.callWhenFinished = "GoldNumFinal";
            }
            else
            {
                tweenPos.callWhenFinished = "GrayNumFinal";
            }
            tweenPos.ResetToBeginning();
            tweenPos.enabled = true;

			TweenAlpha tweenAlp = goldNumLab.gameObject.GetComponent<TweenAlpha>();
			tweenAlp.ResetToBeginning();
			tweenAlp.enabled = true;
			
			TweenScale tweenSca = goldNumLab.gameObject.GetComponent<TweenScale>();
            tweenSca.ResetToBeginning();
            // The scale tween's callback is cleared so that only the position tween returns the
            // object and it is not added to a pool twice.
            tweenSca.eventReceiver = null;
            tweenSca.callWhenFinished = string.Empty;
            tweenSca.enabled = true;
            // Scale bands: 0–19 → 0.6, 20–59 → 0.8, anything else, negative values included, →
            // full size; e.g. 15 gives 0.6, 45 gives 0.8.
            if (iGoldVal >= 0 && iGoldVal < 20)
            {
                tweenSca.to = new Vector3(0.6f, 0.6f, 1f);
            }
            else if (iGoldVal >= 20 && iGoldVal < 60)
            {
                tweenSca.to = new Vector3(0.8f, 0.8f, 1f);
            }
            else
            {
                tweenSca.to = new Vector3(1f, 1f, 1f);
            }
		}
        public void GoldNumFinal(UITweener tweener)
        {
            ReturnGoldNum(tweener.gameObject);
        }

        public void GrayNumFinal(UITweener tweener)
        {
            ReturnGrayNum(tweener.gameObject);
        }

		public void AddMiss(Vector3 position, bool bSelf)
		{
			// Only the local player's misses are shown; others are dropped before any pool object
			// is taken.
			if(!bSelf)	
			{
				return;
			}
			GameObject missSpriteGo = GetMiss();
			missSpriteGo.transform.parent = this.gameObject.transform;
			missSpriteGo.transform.localPosition = position;
			missSpriteGo.transform.localScale = m_orginMissScale;
			missSpriteGo.SetActive(true);
			UISprite missSprite = missSpriteGo.GetComponent<UISprite>();
			missSprite.alpha = 1f;

			TweenPosition tweenPos = missSprite.gameObject.GetComponent<TweenPosition>();
			tweenPos.from = position;
			tweenPos.to = position + new Vector3(0f, 53f, 0f);
			tweenPos.eventReceiver = this.gameObject;
			tweenPos.callWhenFinished = "MissFinal";
            tweenPos.ResetToBeginning();
            tweenPos.enabled = true;

            TweenAlpha tweenAlp = missSprite.gameObject.GetComponent<TweenAlpha>();
            tweenAlp.ResetToBeginning();
            tweenAlp.enabled = true;

            TweenScale tweenSca = missSprite.gameObject.GetComponent<TweenScale>();
            tweenSca.ResetToBeginning();
            tweenSca.eventReceiver = null;
            tweenSca.callWhenFinished = string.Empty;
            tweenSca.enabled = true;
		}

        public void MissFinal(UITweener tweener)
        {
            ReturnMiss(tweener.gameObject);
        }

        public void AddBaoJiEff(Vector3 vPos, Vector3 vScale)
        {
			Teach_PlayerNode playerNode = Teach_PlayerNode.m_instance;
            int iLevel = 1;
            // BaoJiX2 is tested first, so if both statuses are present the level is 2; with
            // neither status no effect is shown.
            if (playerNode.m_dicLogicGunStatus.ContainsKey(GunStatus.BaoJiX2))
            {
                iLevel = 2;
            }
            else if (playerNode.m_dicLogicGunStatus.ContainsKey(GunStatus.BaoJiX3))
            {
                iLevel = 3;
            }
            else
            {
                return;
            }

            GameObject go = GetBaojiEff();
            go.transform.parent = this.gameObject.transform;
            go.transform.localPosition = vPos;
            go.transform.localScale = vScale;
            InitBaojiEff(go, iLevel);
            go.SetActive(true);
        }

        #region 货币池的获取与回收
        private GameObject GetGoldNum(bool self)
        {
            GameObject go = null;
            if (self)
            {
                if (m_lisGoldNumPool.Count > 0)
                {
                    go = m_lisGoldNumPool[0];
                    m_lisGoldNumPool.RemoveAt(0);
                }
                else
                {
                    go = Instantiate(coin_num_lab.gameObject);
                }
            }
            else
            {
                if (m_lisGoldNumPoolGray.Count > 0)
                {
                    go = m_lisGoldNumPoolGray[0];
                    m_lisGoldNumPoolGray.RemoveAt(0);
                }
                else
                {
                    go = Instantiate(coin_num_lab_gray.gameObject);
                }
            }
            return go;
        }

        private void ReturnGoldNum(GameObject go)
        {
            m_lisGoldNumPool.Add(go);
            go.transform.localScale = m_orginGoldScale;
            go.SetActive(false);
        }

        private void ReturnGrayNum(GameObject go)
        {
            m_lisGoldNumPoolGray.Add(go);
            go.transform.localScale = m_orginGoldScale;
            go.SetActive(false);
        }
        #endregion

        #region miss池的获取与回收
        private GameObject GetMiss()
        {
            GameObject go = null;
            if (m_lisMissPool.Count > 0)
            {
                go = m_lisMissPool[0];
                m_lisMissPool.RemoveAt(0);
            }
            else
            {
                go = Instantiate(miss.gameObject);
            }
            return go;
        }

        private void ReturnMiss(GameObject go)
        {
            m_lisMissPool.Add(go);
            go.transform.localScale = m_orginMissScale;
            go.SetActive(false);
        }

        #endregion

        #region 暴击特效池获取与回收
        private GameObject GetBaojiEff()
        {
            GameObject go = null;
            if (m_lisBaojiEff.Count > 0)
            {
                go = m_lisBaojiEff[0];
                m_lisBaojiEff.RemoveAt(0);
            }
            else
            {
                // A new effect is instantiated from the asset path and is parented only later, by
                // AddBaoJiEff.
                go = Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0, "Game/uieffect/prefab/eff_jifen", true)) as GameObject;
            }
            return go;
        }

        private void ReturnBaojiEff(GameObject go)
        {
            m_lisBaojiEff.Add(go);
            go.SetActive(false);
        }

        public void BaojiEffFinal(UITweener tweener)
        {
            // The callback comes from the label's tween, and the label is a child of the effect
            // root, so the parent is what goes back to the pool.
            ReturnBaojiEff(tweener.transform.parent.gameObject);
        }

        private void InitBaojiEff(GameObject go, int iLevl)
        {
            UILabel lab = go.transform.Find("Label").gameObject.GetComponent<UILabel>();
            // Level 2 gets the +40% text; any other level, in practice 3, gets +60%.
            if (iLevl == 2)
            {
                lab.text = "积分+40%";
            }
            else
            {
                lab.text = "积分+60%";
            }

            TweenAlpha tweenAlp = lab.gameObject.GetComponent<TweenAlpha>();
            TweenScale tweenS = lab.gameObject.GetComponent<TweenScale>();
            TweenPosition tweenPos = lab.gameObject.GetComponent<TweenPosition>();
            tweenAlp.ResetToBeginning();
            tweenAlp.PlayForward();
            tweenS.ResetToBeginning();
            tweenS.PlayForward();
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
            tweenAlp.eventReceiver = this.gameObject;
            tweenAlp.callWhenFinished = "BaojiEffFinal";
        }
        #endregion

        void Update()
        {
            // Fetched again here in case the player node instance did not exist yet when Start
            // ran.
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }
            //清理锁定信息
            for (int i = 0; i < 3; i++)
            {
                // A slot whose ids are both 0 is empty: its marker is hidden and its last ids
                // reset, so the next lock on that slot counts as a new target.
                if (playerNode.m_iLockFishMainId[i] == 0 && playerNode.m_iLockFishSubId[i] == 0)
                {
                    m_aimFishs[i].gameObject.SetActive(false);
                    m_iLastLockMainId[i] = 0;
                    m_iLastLockSubId[i] = 0;
                }
            }
            //刷新锁定信息
            List<Teach_FishBase> tmp_lisFishs = Teach_FishContain.m_instance.m_lisFishs;
            // Every live fish is checked against all three slots; a match shows the marker and
            // records the ids only when the target changed, but repositions it every frame.
            for (int i = 0; i < tmp_lisFishs.Count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (tmp_lisFishs[i].m_iMainID == playerNode.m_iLockFishMainId[j] && tmp_lisFishs[i].m_iSubID == playerNode.m_iLockFishSubId[j])
                    {
                        if (tmp_lisFishs[i].m_iMainID != m_iLastLockMainId[j] || tmp_lisFishs[i].m_iSubID != m_iLastLockSubId[j])
                        {
                            if (m_bFirstLockFish)
                            {
                                for (int k = 0; k < m_arrAimFishTweens[j].Length; k++)
                                {
                                    m_arrAimFishTweens[j][k].enabled = true;
                                    m_arrAimFishTweens[j][k].ResetToBeginning();
                                    m_arrAimFishTweens[j][k].PlayForward();
                                }
                                m_bFirstLockFish = false;
                            }

                            m_aimFishs[j].gameObject.SetActive(true);
                            m_iLastLockMainId[j] = tmp_lisFishs[i].m_iMainID;
                            m_iLastLockSubId[j] = tmp_lisFishs[i].m_iSubID;
                        }
                        Vector3 vTempPos = Vector3.zero;
                        // Fish drawn by the background's fourCamera are projected with that
                        // camera; all others use the main camera.
                        if (tmp_lisFishs[i].IsFourCameraLook())
                        {
                            vTempPos = Teach_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(tmp_lisFishs[i].m_pAutoFirePos.transform.position);
                        }
                        else
                        {
                            vTempPos = Camera.main.WorldToScreenPoint(tmp_lisFishs[i].m_pAutoFirePos.transform.position);
                        }
                        // Maps screen pixels into a 1200×720 space centred on the origin, e.g.
                        // with a 1920-wide screen x = 960 gives 960·1200/1920 − 600 = 0, the
                        // centre.
                        vTempPos = new Vector3(vTempPos.x * 1200 / BY_GlobalData.w_Screen - 1200 / 2, vTempPos.y * 720 / BY_GlobalData.h_Screen - 720 / 2, 0);
                        m_aimFishs[j].transform.localPosition = vTempPos;
                    }
                }
            }
        }

        #region 掉落获得效果
        /// <summary>
        /// Loads the pickup-effect prefab and places one clone under this panel at the prop's
        /// m_vAimPos; if the asset is not found it logs a warning and returns null.
        /// </summary>
        public GameObject Eff_DropGet(Teach_PropBase prop)
        {
            string pfbPath = "Game/uieffect/prefab/eff_prop_huode_kuosan";
            Object pfb = PokerCommon.Util.AssetUtil.GetAsset(0, pfbPath, true);
            if (pfb == null)
            {
                Debug.LogWarning(TAG + "掉落获得效果，资源库中未找到，pfbPath=" + pfbPath);
                return null;
            }
            GameObject go = Instantiate(pfb) as GameObject;
            if (go == null)
            {
                Debug.LogError(TAG + "掉落获得效果，克隆失败，pfbPath=" + pfbPath);
            }
            go.transform.parent = this.transform;
            go.transform.localPosition = prop.m_vAimPos;
            go.SetActive(true);
            return go;
        }

        public void PlayEff_DropGet(Teach_PropBase prop, int count)
        {
            StartCoroutine(Eff_DropGet(prop, count));
        }

        /// <summary>
        /// Plays the pickup effect count times, the first at once and then one per second; a count
        /// of zero or less plays nothing. The call inside resolves to the single-argument overload.
        /// </summary>
        private IEnumerator Eff_DropGet(Teach_PropBase prop, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Eff_DropGet(prop);
                yield return new WaitForSeconds(1f);
            }
        }
        #endregion
    }
}
