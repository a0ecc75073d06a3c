/*
 * Base panel for the miner game screens. It owns the shared "ready go" intro overlay and the star
 * fly-out effect shown when a fish is scored. PlayReadyGo shows the overlay and Update polls its
 * Animation until it stops. PlayStarAni clones a star group, splits the fish's score across six
 * stars and tweens each star toward a spot that depends on the concrete subclass. When each star's
 * tween completes, DoTweenCallBack hands its share of the score to the virtual TweenBack. Star
 * groups are queued in obj_StarAniArr and removed oldest first, 2.5 s after each spawn.
 */
using System.Collections;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using Sdk;

namespace Happy_BuYu.Miner {
    public class UI_MinerBase : BY_BasePanel, IMyTweenCallBack {
        protected static UI_MinerBase self;
        protected UnityEngine.GameObject clone_ObjStar;
        private bool isPlayReadyGo;
        private UnityEngine.Animation ani_ReadyGo;
        protected UnityEngine.GameObject[] obj_StarAniArr;

        public static UI_MinerBase GetInstance() {
            return self;
        }

        /// <summary>
        /// Loads the intro asset, parents it under this panel at zero position and unit scale, then
        /// keeps the Animation found on its "readygo" child. The other intro methods toggle that
        /// child's parent, the asset root.
        /// </summary>
        public override void Awake() {
            base.Awake();

            UnityEngine.GameObject asset = PokerCommon.Util.AssetUtil.GetAsset(0, "GoldenMiner/eff_UI/UI_readygo", true) as UnityEngine.GameObject;
            BY_MinerTools.TransformReset(asset.transform, this.transform, UnityEngine.Vector3.zero, UnityEngine.Vector3.one);
            ani_ReadyGo = asset.transform.FindChild("readygo").GetComponent<UnityEngine.Animation>();
        }

        public override void HideUI() {
            base.HideUI();
            this.gameObject.SetActive(false);
            // Hides the intro root as well, so a half-played intro does not stay visible once the
            // panel is gone.
            ani_ReadyGo.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only activates the intro root and raises the flag; Update then waits for the Animation
        /// to stop playing before calling ReadyGoFinish.
        /// </summary>
        public virtual void PlayReadyGo() {
            ani_ReadyGo.transform.parent.gameObject.SetActive(true);
            isPlayReadyGo = true;
        }
        protected virtual void Update() {
            if(isPlayReadyGo && !ani_ReadyGo.isPlaying) {
                ReadyGoFinish();
            }
        }

        protected virtual void ReadyGoFinish() {
            ani_ReadyGo.transform.parent.gameObject.SetActive(false);
            isPlayReadyGo = false;
        }

        /// <summary>
        /// A null fish shows nothing. Otherwise six stars are taken from two sub-groups of three,
        /// star_cx_1 and star_cx_2, laid out from UI_MinerResult.startPosition with y lowered by
        /// 70.
        /// </summary>
        public virtual void PlayStarAni(BY_MinerFishBase fishBase, UnityEngine.Vector3 starPosition, BY_HookBase hookBase) {
            if(fishBase == null) {
                return;
            }
            UnityEngine.GameObject starTrans = Tools.Instantiate(clone_ObjStar, this.transform, starPosition, new UnityEngine.Vector3(1, 0.6f, 1));
            starTrans.SetActive(false);
            // Turning the clone off and on again makes its enable callbacks run a second time.
            starTrans.SetActive(true);
            UnityEngine.GameObject starAni = null;
            UnityEngine.Transform starTrans1 = starTrans.transform.Find("star_cx_1");
            UnityEngine.Transform starTrans2 = starTrans.transform.Find("star_cx_2");
            UnityEngine.GameObject[] starAniArr = null;
            for(int i = 0;i < 6;i++) {
                if(i < 3) {
                    starAni = starTrans1.Find("star_ani0" + (i + 1)).gameObject;
                    // Naming each star by its index 0..5 is how StarMove later recovers the index
                    // to stagger the delays.
                    starAni.name = "" + i;
                } else {
                    starAni = starTrans2.Find("star_ani0" + (i + 1)).gameObject;
                    starAni.name = "" + i;
                }
                if(starAni != null) {
                    starAni.transform.localPosition = new UnityEngine.Vector3(UI_MinerResult.startPosition[i][0],
                        UI_MinerResult.startPosition[i][1] - 70, UI_MinerResult.startPosition[i][2]);
                }
                starAniArr = Tools.addToObjArr(starAniArr, starAni);
            }

            int score = 0;
            // The target-fish bonus BY_GoldenMinerData.extrPoint is added only when this panel is
            // a UI_GoldenMiner and that panel reports the fish type as a target.
            if(this is UI_GoldenMiner && ((UI_GoldenMiner)self).IsTargetFish(fishBase.m_iFishType)) {
                score = BY_GoldenMinerData.extrPoint + fishBase.score;
            } else {
                score = fishBase.score;
            }
            // The score is split evenly with integer division, and the last star takes the
            // remainder so the shares add up exactly. For example, a score of 100 gives 16 to each
            // of the first five stars and 100 - 80 = 20 to the sixth.
            int averageScore = (score / starAniArr.Length);
            int curSocre = 0;
            for(int i = 0;i < starAniArr.Length;i++) {
                float downMoveY = 0;
                float hMove = 0;
                byte posIndex = 0;
                if(hookBase != null) {
                    posIndex = hookBase.posIndex;
                }
                // The destination depends on the subclass. In double mode the offset is -270 or
                // +270 depending on the hook's posIndex. In golden mode the star heads to
                // GetPosByAddScore for the running total, so each star lands where the score
                // counter will be after the earlier shares.
                if(this is UI_MinerDouble) {
                    if(posIndex == 0) { //下面的船
                        hMove = 0 - 270f;
                    } else {
                        hMove = 0 + 270;
                    }
                } else if(this is UI_GoldenMiner) {
                    UnityEngine.Vector3 endPos = ((UI_GoldenMiner)self).GetPosByAddScore(curSocre);
                    downMoveY = endPos.y - starTrans.transform.localPosition.y;
                    hMove = (endPos.x - starTrans.transform.localPosition.x) / 1.6f;
                }
                if(i == (starAniArr.Length - 1)) {
                    averageScore = score - curSocre;
                }
                StarMove(starAniArr[i], new UnityEngine.Vector3(starAniArr[i].transform.localPosition.x, downMoveY, hMove), averageScore,
                    fishBase.m_iFishType, posIndex);
                curSocre += averageScore;
            }
            // Each call schedules one StartPlayFinish and appends one group, so every timer
            // removes the oldest group still in the array.
            this.Invoke("StartPlayFinish", 2.5f);
            obj_StarAniArr = Tools.addToObjArr(obj_StarAniArr, starTrans);
        }

        protected virtual void StartPlayFinish() {
            if(obj_StarAniArr != null) {
                UnityEngine.GameObject.Destroy(obj_StarAniArr[0]);
                obj_StarAniArr = Tools.removeOneFromObjArr(obj_StarAniArr, 0);
            }
        }

        protected void DestroyStarAni() {
            for(int i = 0;obj_StarAniArr != null && i < obj_StarAniArr.Length;i++) {
                UnityEngine.GameObject.Destroy(obj_StarAniArr[i]);
            }
            obj_StarAniArr = null;
        }

        /// <summary>
        /// The final tween targets toPosition with z pulled back by 10 at speed 900. Only this
        /// tween carries the completion callback; the table is passed as its own parameter so
        /// DoTweenCallBack can read gameobject, score and posIndex back out of it.
        /// </summary>
        private void StarMove(UnityEngine.GameObject objStar, UnityEngine.Vector3 toPosition, int score, int fishType, byte posIndex) {
            Hashtable hashParam = new Hashtable();
            hashParam.Add("gameobject", objStar);
            hashParam.Add("position", toPosition + new UnityEngine.Vector3(0, 0, -10));
            hashParam.Add("speed", 900);
            hashParam.Add("score", score);
            hashParam.Add("fishType", fishType);
            hashParam.Add("posIndex", posIndex);
            hashParam.Add("easetype", "linear");
            hashParam.Add("myoncomplete", this);
            hashParam.Add("myoncompleteparam", hashParam);
            hashParam.Add("islocal", true);

            int index = int.Parse(objStar.name);
            // Indices 3..5 are folded to 0..2, so both sub-groups stagger the same way. Index 2
            // gives a delay of 1.5 + 0.4 = 1.9 s.
            if(index > 2) {
                index = index - 3;
            }
            float startDelay = 1.5f + (index * 0.2f);
            hashParam.Add("delay", startDelay);

            iTween.MoveTo(objStar, hashParam);

            Hashtable hashScale = new Hashtable();
            hashScale.Add("position", toPosition);
            hashScale.Add("time", 1.2f);
            hashScale.Add("islocal", true);
            // This eased move lasts 1.2 s and starts 1.2 s earlier than the main tween. For index
            // 0 it runs from 0.3 s to 1.5 s, ending exactly when the main move begins.
            hashScale.Add("delay", startDelay - 1.2f);
            hashScale.Add("easetype", iTween.EaseType.easeInBack);
            iTween.MoveTo(objStar, hashScale);
        }

        /// <summary>
        /// Hides the star that arrived, then passes that star's share of the score and its posIndex
        /// to the subclass through TweenBack.
        /// </summary>
        public void DoTweenCallBack(Hashtable hashParam) {
            UnityEngine.GameObject gameObj = hashParam["gameobject"] as UnityEngine.GameObject;
            gameObj.SetActive(false);
            string scoreStr = hashParam["score"].ToString();
            string posIndexStr= hashParam["posIndex"].ToString();
            TweenBack(int.Parse(scoreStr), byte.Parse(posIndexStr));
        }

        public virtual void TweenBack(int score, byte posIndex) {}

        public override void DestroyUI() {
            base.DestroyUI();
        }
    }
}
