/*
 * Manages transient UI feedback drawn over the fishing scene. This covers floating "+gold" numbers
 * (one pool for the local player, a grey pool for others), "miss" markers, bonus-score effects,
 * speech tips keyed by a fish's main and sub id, up to three aim markers, and item pickup effects.
 * Pooled objects are taken from the front of a list, or newly instantiated when it is empty. They
 * return to the pool through NGUI tween finish callbacks that name methods on this panel, so those
 * callback names must match the methods. Update redraws the aim markers each frame from the local
 * player's three lock slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_DropPanel : Happy_BuYu.UITool.BY_BasePanel
    {
		private const string TAG = "BY_DropPanel ";
		
		
		
        /// <summary>
        /// Set in Awake, so it is available to other scripts before any Start runs. The last
        /// instance to wake replaces it.
        /// </summary>
        public static BY_DropPanel self;

        public UILabel coin_num_lab;

        public UILabel coin_num_lab_gray;

        public UISprite miss;

        public UISprite tips;

        public UISprite aimFish0;

        public UISprite aimFish1;

        public UISprite aimFish2;

        public UISprite help_hand;

        /// <summary>
        /// Counts live speech tips. AddFishSpeakInfo refuses a new key once this is above 3, so at
        /// most four tips exist at once.
        /// </summary>
        int m_curTotalTipsNum = 0;
        public UISprite score_lab;
        private TweenAlpha score_lab_tweenA;
        private TweenScale score_lab_tweenS;
        /// <summary>
        /// Set by UpdateLockFish and consumed by the first aim slot in Update whose target changes.
        /// Only that slot replays its intro tweens.
        /// </summary>
        bool m_bFirstLockFish = false;

        BY_GamePlayerNode playerNode; 

        List<UISprite> m_aimFishs = new List<UISprite>();

        List<UITweener[]> m_arrAimFishTweens = new List<UITweener[]>();

        /// <summary>
        /// The fish ids each aim slot last showed, which Update compares against the player's lock
        /// ids to detect a new target. Zero in both arrays means the slot is empty.
        /// </summary>
        int[] m_iLastLockMainId = new int[3];

        int[] m_iLastLockSubId = new int[3];

        bool bNewHandHelped = true;

        /// <summary>
        /// The PlayerPrefs key is this prefix plus the user id. bNewHandHelped turns false in Start
        /// when the key is missing for that user.
        /// </summary>
        string NEW_HAND_HELP = "BY_newHandHelp";

        /// <summary>
        /// Pools are prefilled in Start and refilled by the tween finish callbacks. Objects made
        /// when a pool is empty also join it on return, so each pool only grows.
        /// </summary>
        List<GameObject> m_lisGoldNumPool = new List<GameObject>();
        Vector3 m_orginGoldScale = new Vector3(1.0f, 1.0f, 1.0f);

        List<GameObject> m_lisGoldNumPoolGray = new List<GameObject>();

        List<GameObject> m_lisMissPool = new List<GameObject>();
        Vector3 m_orginMissScale = new Vector3(1.0f, 1.0f, 1.0f);

        List<GameObject> m_lisBaojiEff = new List<GameObject>();
		
		
		/// <summary>
		/// Speech tips indexed by fish main id, then sub id. Inner dictionaries are never removed,
		/// even when they become empty.
		/// </summary>
		Dictionary<int,Dictionary<int,UISprite>> 		m_dicTips = new Dictionary<int, Dictionary<int, UISprite>>();
		
		
		Dictionary<int,UISprite> m_dicPropPromptTips = new Dictionary<int, UISprite>();
		Dictionary<int, Dictionary<int, UISprite>> m_dicAimFish = new Dictionary<int, Dictionary<int, UISprite>>();
		
		
		

        void Awake()
        {
            self = this;
        }

        // Use this for initialization
        public override void Start()
        {
            base.Start();

            playerNode = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;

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

            GameObject t_Go;

            // Prefills ten local and ten grey gold labels, plus five miss sprites below, as clones
            // parented beside their hidden templates.
            for (int i = 0; i < 10; i++)
            {
                t_Go = Instantiate(coin_num_lab.gameObject);
                t_Go.transform.parent = coin_num_lab.gameObject.transform.parent;

                m_lisGoldNumPool.Add(t_Go);

                t_Go = Instantiate(coin_num_lab_gray.gameObject);
                t_Go.transform.parent = coin_num_lab_gray.gameObject.transform.parent;

                m_lisGoldNumPoolGray.Add(t_Go);
            }

            for (int i = 0; i < 5; i++)
            {
                t_Go = Instantiate(miss.gameObject);
                t_Go.transform.parent = miss.gameObject.transform.parent;
                m_lisMissPool.Add(t_Go);
            }


            if (!PlayerPrefs.HasKey(NEW_HAND_HELP + BY_GlobalData.m_iUserId))
            {
                bNewHandHelped = false;
            }

            score_lab_tweenA = score_lab.gameObject.GetComponent<TweenAlpha>();
            score_lab_tweenS = score_lab.gameObject.GetComponent<TweenScale>();

            score_lab.gameObject.SetActive(false);
        }
		
		public void AddFishSpeakInfo(int iMainId,int iSubId,string content,Vector3 speakPos)
		{
			// The cap applies only to a new main/sub pair. An existing tip is always updated with
			// new text and position.
			if(!m_dicTips.ContainsKey(iMainId) || !m_dicTips[iMainId].ContainsKey(iSubId))
			{
				if(m_curTotalTipsNum > 3)
					return ;
			}
			
			if(!m_dicTips.ContainsKey(iMainId))
			{
				m_dicTips[iMainId] = new Dictionary<int, UISprite>();
			}
			
			if(!m_dicTips[iMainId].ContainsKey(iSubId))
			{
				// A new tip clones the template, copies its scale and replays its scale tween from
				// the start as a pop-in.
				m_dicTips[iMainId][iSubId] = Instantiate(tips.gameObject).GetComponent<UISprite>();
				
				m_dicTips[iMainId][iSubId].transform.parent = tips.transform.parent;
				m_dicTips[iMainId][iSubId].transform.localScale = tips.transform.localScale;
				m_dicTips[iMainId][iSubId].gameObject.SetActive(true);
				
				TweenScale tween = m_dicTips[iMainId][iSubId].gameObject.GetComponent<TweenScale>();
				tween.ResetToBeginning();
				tween.PlayForward();
				
				m_curTotalTipsNum ++;
			}								
			
			// The text is written on every call, so calling again with the same ids re-labels the
			// existing bubble.
			UILabel content_lab = m_dicTips[iMainId][iSubId].transform.FindChild("tips_lab").GetComponent<UILabel>();
			
			content_lab.text = content;
			
			UpdateFishSpeakInfo(iMainId,iSubId,speakPos);
		}
		
		public void UpdateFishSpeakInfo(int iMainId,int iSubId,Vector3 speakPos)
		{
			// Unknown ids are ignored, so a position update for a fish with no tip does nothing.
			if(!m_dicTips.ContainsKey(iMainId) || !m_dicTips[iMainId].ContainsKey(iSubId))
				return ;

			m_dicTips[iMainId][iSubId].transform.localPosition = speakPos;
		}
		
		public void RemoveFishSpeakInfo(int iMainId,int iSubId)
		{
			// Destroys the bubble and frees a slot in the tip count. Unknown ids leave the count
			// unchanged.
			if(m_dicTips.ContainsKey(iMainId) && m_dicTips[iMainId].ContainsKey(iSubId))
			{
				
				Destroy(m_dicTips[iMainId][iSubId].gameObject);
				m_dicTips[iMainId].Remove(iSubId);
				
				m_curTotalTipsNum -- ;
			}
			
			
		}



        public void UpdateLockFish()
        {
            // Arms the intro animation for the next aim marker that picks up a new target in
            // Update.
            m_bFirstLockFish = true;
        }

        /// <summary>
        /// Shows a rising "+gold" label 20 units above the hit point. It uses the bright pool when
        /// iPos is the local player's table seat and the grey pool otherwise.
        /// </summary>
        public void AddGoldNum(int iGoldVal, int iBetValue, Vector3 position, int iPos)
        {
            BY_GamePlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            bool bIsMain = iPos == myPlayer.m_iTableNumExtra ? true : false;
            position += new Vector3(0.0f, 20.0f, 0.0f);
            GameObject goldNum = GetGoldNum(bIsMain);

            goldNum.transform.parent = this.gameObject.transform;
            goldNum.transform.localPosition = position;
            goldNum.transform.localScale = m_orginGoldScale;
            goldNum.SetActive(true);

            UILabel goldNumLabel = goldNum.GetComponent<UILabel>();
            // The number shown is the product, so 25 gold at bet 10 displays "+250".
            goldNumLabel.text = "+" + iGoldVal * iBetValue;
            goldNumLabel.alpha = 1.0f;

            TweenPosition TP = goldNumLabel.gameObject.GetComponent<TweenPosition>();
            TP.from = position;
            TP.to = position + new Vector3(0.0f, 53.0f, 0.0f);
            TP.eventReceiver = this.gameObject;

            // The finish callback name decides which pool the label returns to, so it must match
            // the pool it came from.
            if (bIsMain)
            {
                TP.callWhenFinished = "GoldNumFinal";
            }
            else
            {
                TP.callWhenFinished = "GrayNumFinal";

            }
            TP.ResetToBeginning();
            TP.enabled = true;

            TweenAlpha TA = goldNumLabel.gameObject.GetComponent<TweenAlpha>();
            TA.ResetToBeginning();
            TA.enabled = true;

            TweenScale TS = goldNumLabel.gameObject.GetComponent<TweenScale>();
            TS.ResetToBeginning();
            // Clearing the scale tween's receiver leaves the position tween as this object's only
            // finish callback.
            TS.eventReceiver = null;
            TS.callWhenFinished = string.Empty;
            TS.enabled = true;
            // The scale grows toward a size set by gold tier: 0–19 gives 0.6, 20–59 gives 0.8, and
            // anything else gives 1.0. For example, 25 gives 0.8.
            if (iGoldVal >= 0 && iGoldVal < 20)
            {
                TS.to = new Vector3(0.6f, 0.6f, 1.0f);
            }
            else if (iGoldVal >= 20 && iGoldVal < 60)
            {
                TS.to = new Vector3(0.8f, 0.8f, 1.0f);
            }
            else
            {
                TS.to = new Vector3(1.0f, 1.0f, 1.0f);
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
            // Miss markers appear only for the local player's shots.
            if (!bSelf)
            {
                return;
            }

            GameObject miss = GetMiss();
            miss.transform.parent = this.gameObject.transform;
            miss.transform.localPosition = position;
            miss.transform.localScale = m_orginMissScale;
            miss.SetActive(true);

            UISprite spr = miss.GetComponent<UISprite>();
            spr.alpha = 1.0f;

            TweenPosition TP = spr.gameObject.GetComponent<TweenPosition>();
            TP.from = position;
            TP.to = position + new Vector3(0.0f, 53.0f, 0.0f);
            TP.eventReceiver = this.gameObject;
            // When the 53-unit rise finishes, MissFinal hides the marker and puts it back in the
            // pool.
            TP.callWhenFinished = "MissFinal";
            TP.ResetToBeginning();
            TP.enabled = true;

            TweenAlpha TA = spr.gameObject.GetComponent<TweenAlpha>();
            TA.ResetToBeginning();
            TA.enabled = true;

            TweenScale TS = spr.gameObject.GetComponent<TweenScale>();
            TS.ResetToBeginning();
            TS.eventReceiver = null;
            TS.callWhenFinished = string.Empty;
            TS.enabled = true;
        }

        public void MissFinal(UITweener tweener)
        {
            ReturnMiss(tweener.gameObject);
        }

        public void AddBaoJiEff(Vector3 vPos, Vector3 vScale)
        {
            BY_GamePlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;

            int iLevel = 1;

            // Gun status key 9 gives level 2 and key 10 gives level 3. Key 9 is checked first, so
            // it wins if both are present. With neither key, no effect is shown.
            if (myPlayer.m_dicLogicGunStatus.ContainsKey(9))
            {
                iLevel = 2;
            }
            else if (myPlayer.m_dicLogicGunStatus.ContainsKey(10))
            {
                iLevel = 3;
            }
            else
            {
                return;
            }



            GameObject vBaojiEff = GetBaojiEff();

            vBaojiEff.transform.parent = this.gameObject.transform;
            vBaojiEff.transform.localPosition = vPos;
            vBaojiEff.transform.localScale = vScale;

            InitBaojiEff(vBaojiEff, iLevel);

            vBaojiEff.SetActive(true);
        }

        GameObject GetGoldNum(bool self)
        {
            GameObject nextGoldNum = null;

            if (self)
            {
                if (m_lisGoldNumPool.Count > 0)
                {
                    nextGoldNum = m_lisGoldNumPool[0];
                    m_lisGoldNumPool.RemoveAt(0);
                }
                else
                {
                    // An object made here has no parent yet. AddGoldNum re-parents it to this
                    // panel immediately.
                    nextGoldNum = Instantiate(coin_num_lab.gameObject);
                }
            }
            else
            {
                if (m_lisGoldNumPoolGray.Count > 0)
                {
                    nextGoldNum = m_lisGoldNumPoolGray[0];
                    m_lisGoldNumPoolGray.RemoveAt(0);
                }
                else
                {
                    nextGoldNum = Instantiate(coin_num_lab_gray.gameObject);
                }
            }

            return nextGoldNum;
        }

        void ReturnGoldNum(GameObject go)
        {
            m_lisGoldNumPool.Add(go);

            go.transform.localScale = m_orginGoldScale;
            go.SetActive(false);

        }

        void ReturnGrayNum(GameObject go)
        {
            m_lisGoldNumPoolGray.Add(go);


            go.transform.localScale = m_orginGoldScale;
            go.SetActive(false);
        }

        GameObject GetMiss()
        {
            GameObject nextMiss = null;

            if (m_lisMissPool.Count > 0)
            {
                nextMiss = m_lisMissPool[0];
                m_lisMissPool.RemoveAt(0);
            }
            else
            {
                nextMiss = Instantiate(miss.gameObject);
            }

            return nextMiss;
        }

        void ReturnMiss(GameObject go)
        {
            m_lisMissPool.Add(go);

            go.transform.localScale = m_orginMissScale;
            go.SetActive(false);
        }

        GameObject GetBaojiEff()
        {
            GameObject go = null;

            if (m_lisBaojiEff.Count > 0)
            {
                go = m_lisBaojiEff[0];
                m_lisBaojiEff.RemoveAt(0);
            }
            else
            {
				// The bonus-effect pool starts empty, so the first effects are loaded from the
				// asset path and instantiated.
				go = Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0, "Game/uieffect/prefab/eff_jifen", true)) as GameObject;
            }

            return go;
        }

        void ReturnBaojiEff(GameObject go)
        {
            m_lisBaojiEff.Add(go);

            go.SetActive(false);
        }

        public void BaojiEffFinal(UITweener tweener)
        {
            // The finishing tween sits on the effect's "Label" child, so its parent is the pooled
            // effect root.
            ReturnBaojiEff(tweener.transform.parent.gameObject);
        }

        void InitBaojiEff(GameObject go, int iLevl)
        {
            UILabel label = go.transform.Find("Label").gameObject.GetComponent<UILabel>();

            if (iLevl == 2)
            {
                // Level 2 gets the 40 % text. Any other level, which AddBaoJiEff only passes as 3,
                // gets the 60 % text.
                label.text = "积分+40%";
            }
            else
            {
                label.text = "积分+60%";
            }

            TweenAlpha TA = label.gameObject.GetComponent<TweenAlpha>();
            TweenScale TS = label.gameObject.GetComponent<TweenScale>();
            TweenPosition TP = label.gameObject.GetComponent<TweenPosition>();



            TA.ResetToBeginning();
            TA.PlayForward();

            TS.ResetToBeginning();
            TS.PlayForward();

            TP.ResetToBeginning();
            TP.PlayForward();

            // Only the alpha tween reports completion. It must outlast the scale and position
            // tweens, or the effect is hidden mid-animation.
            TA.eventReceiver = this.gameObject;
            TA.callWhenFinished = "BaojiEffFinal";
        }

        // Update is called once per frame
        void Update()
        {

            // The local player may not exist yet when Start runs, so the reference is fetched
            // again here until it is set.
            if (playerNode == null)
            {
                playerNode = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;

            }


            for (int i = 0; i < 3; i++)
            {
                // A slot whose lock ids are both zero has its marker hidden and its last ids
                // cleared. A later lock on the same fish then counts as new.
                if (playerNode.m_iLockFishMainId[i] == 0 && playerNode.m_iLockFishSubId[i] == 0)
                {
                    m_aimFishs[i].gameObject.SetActive(false);
                    m_iLastLockMainId[i] = 0;
                    m_iLastLockSubId[i] = 0;

                }

            }


            // Markers move only for locked fish found in the live fish list. A locked fish missing
            // from the list leaves its marker where it was last drawn.
            List<BY_FishBase> lisFishs = BY_FishContain.m_instance.m_lisFishs;

            for (int i = 0; i < lisFishs.Count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (lisFishs[i].m_iMainID == playerNode.m_iLockFishMainId[j] &&
                        lisFishs[i].m_iSubID == playerNode.m_iLockFishSubId[j])
                    {
                        // The marker is shown, and possibly animated, only when the slot's target
                        // differs from the last one recorded. A fish that stays locked is just
                        // moved.
                        if (lisFishs[i].m_iMainID != m_iLastLockMainId[j] || lisFishs[i].m_iSubID != m_iLastLockSubId[j])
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
                            m_iLastLockMainId[j] = lisFishs[i].m_iMainID;
                            m_iLastLockSubId[j] = lisFishs[i].m_iSubID;
                        }

                        Vector3 pos;
                        // Fish flagged for the four-camera view are projected through that camera,
                        // and all others through the main camera.
                        if (lisFishs[i].IsFourCameraLook())
                        {
                            pos = BY_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(lisFishs[i].m_pAutoFirePos.transform.position);
                        }
                        else
                        {
                            pos = Camera.main.WorldToScreenPoint(lisFishs[i].m_pAutoFirePos.transform.position);
                        }
                        // Maps screen pixels to a 1200×720 UI space centred on zero. On a
                        // 1920×1080 screen, (960, 540) maps to (0, 0) and (1920, 1080) maps to
                        // (600, 360).
                        pos = new Vector3((pos.x) * 1200.0f / BY_GlobalData.w_Screen - 600.0f, (pos.y) * 720.0f / BY_GlobalData.h_Screen - 360.0f, 0.0f);
                        m_aimFishs[j].transform.localPosition = pos;

                    }
                }
            }

        }
		
		/// <summary>
		/// Spawns one pickup effect at the prop's aim position under this panel. It returns null
		/// after logging when the asset is missing or the clone is not a GameObject. Nothing here
		/// destroys or pools the effect.
		/// </summary>
		public GameObject Eff_DropGet(BY_PropBase prop)
		{
			string path = "Game/uieffect/prefab/eff_prop_huode_kuosan";
			
			Object obj = PokerCommon.Util.AssetUtil.GetAsset(0, path, true);
			if (obj == null)
			{
				Debug.LogWarning(TAG + "掉落获得效果，资源库中未找到，pfbPath=" + path);
				return null;
			}
			
			GameObject go = Instantiate(obj) as GameObject;
			if (go == null)
			{
				Debug.LogError(TAG + "掉落获得效果，克隆失败，pfbPath=" + path);
				return null;
			}
			
            go.transform.parent = this.transform;
            go.transform.localPosition = prop.m_vAimPos;
			
			go.SetActive(true);
			
			return go;
		}
		
		public void PlayEff_DropGet(BY_PropBase prop, int count)
		{
			StartCoroutine(Eff_DropGet(prop, count));
		}
		
		/// <summary>
		/// Spawns count effects one second apart, starting immediately. A count of 0 or less spawns
		/// nothing. The one-argument overload is called for each effect.
		/// </summary>
		IEnumerator Eff_DropGet(BY_PropBase prop, int count) 
		{
            for (int i = 0; i < count; i++)
            {
				Eff_DropGet(prop);
				yield return new WaitForSeconds(1);
            }
        }
		
    }
}
