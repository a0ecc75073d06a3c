/*
 * Runs the end-of-level sequence of the golden miner mode, then opens the award, win or fail
 * panel. On a success with caught fish, ShowUI resets the counters and plays the bonus-time
 * animation. Update waits for that animation to end and queues playStart, which fires one tweened
 * ray per fish using pooled objects. Each landed ray (MoveFinish) marks its fish, and once every
 * ray has landed, Update calls explodeStar for one fish every 0.12 s, splitting that fish's score
 * over its stars. Each star's tween callback adds its score, and after the last one SuccessUI
 * shows the result, with a 10 s fallback through forcePlaySuccessUI.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Music;
using Sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Miner
{
    /// <summary>
    /// 结算界面
    /// </summary>
    public class UI_MinerResult : MonoBehaviour, IMyTweenCallBack
    {
        #region 变量
        /// <summary>
        /// 单例
        /// </summary>
        public static UI_MinerResult self = null;

        /// <summary>
        /// 标签
        /// </summary>
        private const string TAG = "UI_MinerResult ";

        /// <summary>
        /// 结算类型
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// 胜利结算
            /// </summary>
            TYPE_SUCCESS = 1, 
            
            /// <summary>
            /// 时间结束失败
            /// </summary>
            TYPE_TIMEOVER = 2, 
            
            /// <summary>
            /// 步数结束失败
            /// </summary>
            TYPE_STEPOVER = 3
        }

        /// <summary>
        /// 线的克隆体对象.
        /// </summary>
        public GameObject clone_line;

        /// <summary>
        /// 爆炸的克隆体对象.
        /// </summary>
        public GameObject clone_explode;

        /// <summary>
        /// 标记的克隆体对象.
        /// </summary>
        public GameObject clone_mark;

        /// <summary>
        /// 星星的克隆体对象.
        /// </summary>
        public GameObject clone_star;

        /// <summary>
        /// 采集星星的动画.
        /// </summary>
        private Animation ani_bonustime;

        /// <summary>
        /// 动画片段.
        /// </summary>
        private AnimationClip aniClip03;

        /// <summary>
        /// 动画曲线.
        /// </summary>
        private AnimationCurve aniCurve;

        /// <summary>
        /// 渔材质.
        /// </summary>
        private Material fishMaterial;

        /// <summary>
        /// 线对象数组.
        /// </summary>
        private GameObject[] obj_lineArr;

        /// <summary>
        /// 标记对象数组.
        /// </summary>
        private GameObject[] obj_markArr;

        /// <summary>
        /// 爆炸对象数组.
        /// </summary>
        private GameObject[] obj_explodeArr;

        /// <summary>
        /// 星星的父亲对象数组.
        /// </summary>
        private GameObject[] obj_StarParent;

        /// <summary>
        /// 星星的对象数组.
        /// </summary>
        private GameObject[][] obj_StarArr;

        /// <summary>
        /// 被捕获的鱼集合.
        /// </summary>
        private BY_MinerFishBase[] effectData;

        /// <summary>
        /// 结算类型.
        /// </summary>
        public ResultType resultType;

        /// <summary>
        /// 减少停留或时间.
        /// </summary>
        public float reduceStopOrTime = 0f;

        /// <summary>
        /// 星星数量.
        /// </summary>
        private byte starCount = 0;

        /// <summary>
        /// 完成数量.
        /// </summary>
        private byte finishCount = 0;

        /// <summary>
        /// 添加分数.
        /// </summary>
        private int addScore = 0;

        /// <summary>
        /// 特效索引.
        /// </summary>
        private byte effectIndex = 0;

        /// <summary>
        /// 爆炸时间.
        /// </summary>
        private float explodeTime = 0f;

        /// <summary>
        /// 是否开始.
        /// </summary>
        private bool isStart3 = false;

        /// <summary>
        /// 直线数目.
        /// </summary>
        private byte lineCount = 0;

        /// <summary>
        /// 接触数目.
        /// </summary>
        private byte haveCount = 0;

        /// <summary>
        /// bonutime是否完成.
        /// </summary>
        private bool bonusTimeComplete = true;

        /// <summary>
        /// 时间结束完成.
        /// </summary>
        private bool timeOverComplete = true;

        /// <summary>
        /// 星星开始位置.
        /// </summary>
        public static float[][] startPosition = new float[][]
            {  
                new float[] { 0, -54.08f, 34.5f }, 
                new float[] { -1.140f, -48.090f, -58.650f }, 
                new float[] { -1.9f, 12.28f, 74.4f }, 
                new float[] { 0, 17.27f, -76.24f }, 
                new float[] { 0, 73f, -26.84f }, 
                new float[] { 0, 45.6f, 31.6f }, 
            };

        /// <summary>
        /// 随机的道具.
        /// </summary>
        public List<BY_MinerNetSender.MsgGetMinerPropInfoResDef> list_RandomProp = new List<BY_MinerNetSender.MsgGetMinerPropInfoResDef>();
        #endregion
        
        /// <summary>
        /// 创建
        /// </summary>
        private void Awake()
        {
            self = this;
            // The bonus-time Animation is found by child path, and its parent stays hidden until a
            // success with caught fish turns it on in ShowUI.
            this.ani_bonustime = base.transform.FindChild("UI_Bonustime/Bonustime").GetComponent<Animation>();
            this.ani_bonustime.transform.parent.gameObject.SetActive(false);
            // The fish clip and the overlay material are loaded once here and reused by
            // explodeStar and MoveFinish for every caught fish.
            this.aniClip03 = (AnimationClip)Resources.Load("BY/UIPrefab/GoldenMiner/showtime_fish_xs");
            this.fishMaterial = (Material)Resources.Load("BY/UIPrefab/GoldenMiner/fish_showtime");

            // The line template's TweenScale is disabled so the template itself does not animate;
            // only its curve is kept, and MoveFinish applies it to each marked fish's scale tween.
            TweenScale tempScale = this.clone_line.GetComponent<TweenScale>();
            tempScale.enabled = false;
            this.aniCurve = tempScale.animationCurve;
        }
        
        /// <summary>
        /// 显示结算提示
        /// </summary>
        public void ShowUI(ResultType resultType, BY_MinerFishBase[] arrPosition = null)
        {
            // The type is stored first because Update and ShowWinOrAward both branch on it.
            self.resultType = resultType;
            if (resultType == ResultType.TYPE_SUCCESS)
            {
                // A success with no fish array skips the ray and star sequence and returns before
                // SetActive, so this panel is not activated.
                if (arrPosition == null)
                {
                    this.ShowWinOrAward();
                    return;
                }
                else
                {
                    // Per-run counters are reset before the sequence starts. Star parents and star
                    // arrays are rebuilt in playStart, while ray, explosion and mark objects stay
                    // pooled between runs.
                    this.effectData = arrPosition;
                    this.obj_StarArr = null;
                    this.obj_StarParent = null;
                    this.starCount = 0;
                    this.finishCount = 0;
                    this.lineCount = 0;
                    this.haveCount = 0;
                    this.addScore = 0;
                    this.effectIndex = 0;
                    this.explodeTime = 0;
                    this.isStart3 = false;
                    // Setting bonusTimeComplete to true lets Update queue playStart once the
                    // bonus-time animation stops.
                    this.bonusTimeComplete = true;
                    this.ani_bonustime.transform.parent.gameObject.SetActive(true);
                    MusicManage.PlayMusicByNum("bonustime");
                }
            }
            else if (resultType == ResultType.TYPE_TIMEOVER)
            {
                // Time-over goes straight to the award or fail panel, while step-over only
                // activates this object.
                this.ShowWinOrAward();
            }
            else if (resultType == ResultType.TYPE_STEPOVER)
            {
            }

            this.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// 更新.
        /// </summary>
        private void Update()
        {
            if (this.resultType == ResultType.TYPE_SUCCESS)
            {
                // This fires once per run: the flag is cleared before playStart is queued 0.5 s
                // later, so later frames with the animation stopped do nothing.
                if (this.ani_bonustime != null && !this.ani_bonustime.isPlaying && this.bonusTimeComplete)
                {
                    this.bonusTimeComplete = false;
                    this.Invoke("playStart", 0.5f);
                }
                // isStart3 works as a one-shot timer, and explodeStar re-arms it and moves
                // explodeTime forward while fish remain.
                if (this.isStart3 && Time.time >= this.explodeTime)
                {
                    this.isStart3 = false;
                    this.explodeStar();
                }
            }
            else if (this.resultType == ResultType.TYPE_TIMEOVER)
            {
            }
        }

        /// <summary>
        /// 播放开始特效.
        /// </summary>
        private void playStart()
        {
            this.ani_bonustime.transform.parent.gameObject.SetActive(false);
            if (this.effectData == null)
            {
                return;
            }

            // The game panel's remaining time is split evenly over the fish count before bodiless
            // fish are filtered out. For example, 30 s over 5 fish gives 6, which PlayLine
            // subtracts once per ray.
            float time = ((UI_GoldenMiner)UI_MinerBase.GetInstance()).GetCurTime();
            this.reduceStopOrTime = time / this.effectData.Length;
            List<BY_MinerFishBase> listFish = new List<BY_MinerFishBase>();
            for (int i = 0; i < this.effectData.Length; i++)
            {
                if (this.effectData[i].m_pFishBodyInfo != null)
                {
                    listFish.Add(this.effectData[i]);
                }
            }
            this.effectData = listFish.ToArray();
            for (int i = 0; i < this.effectData.Length; i++)
            {
                // A fish without a body object gets no ray, mark or stars. Such fish are removed
                // from effectData above, so the pooled arrays line up with effectData indices.
                if (this.effectData[i].m_pFishBodyInfo == null)
                {
                    continue;
                }
                Vector3 v = this.effectData[i].m_pFishBodyInfo.transform.position;
                // World x and y are divided by BY_GoldenMinerData.CHANGE_SCALE to get this panel's
                // local position, and z is kept. The ray, explosion, mark and star parent all use
                // this point.
                Vector3 temp = new Vector3(v.x / BY_GoldenMinerData.CHANGE_SCALE, v.y / BY_GoldenMinerData.CHANGE_SCALE, v.z);
                GameObject obj = null;
                // A pooled object is reused by index, and a new one is appended only when the pool
                // has no entry at i. This keeps index i in every pool tied to the same fish.
                if (this.obj_lineArr != null && i < this.obj_lineArr.Length)
                {
                    obj = this.obj_lineArr[i];
                }
                else
                {
                    obj = Tools.Instantiate(this.clone_line, this.transform, Vector3.zero, Vector3.one);
                    this.obj_lineArr = Tools.addToObjArr(this.obj_lineArr, obj);
                }

                // The line_ index suffix is needed because MoveFinish parses it back to find the
                // mark and fish for the finished ray.
                obj.name = "line_" + i;
                this.PlayLine(obj, temp, i);

                if (this.obj_explodeArr != null && i < this.obj_explodeArr.Length)
                {
                    obj = this.obj_explodeArr[i];
                }
                else
                {
                    obj = Tools.Instantiate(this.clone_explode, this.transform, Vector3.zero, Vector3.one);
                    obj.SetActive(false);
                    this.obj_explodeArr = Tools.addToObjArr(this.obj_explodeArr, obj);
                }

                obj.transform.localPosition = temp;
                if (this.obj_markArr != null && i < this.obj_markArr.Length)
                {
                    obj = this.obj_markArr[i];
                }
                else
                {
                    obj = Tools.Instantiate(this.clone_mark, this.transform, Vector3.zero, Vector3.one);
                    obj.SetActive(false);
                    this.obj_markArr = Tools.addToObjArr(this.obj_markArr, obj);
                }
                
                obj.transform.localPosition = temp;
                if (this.obj_StarParent != null && i < this.obj_StarParent.Length)
                {
                    obj = this.obj_StarParent[i];
                }
                else
                {
                    obj = Tools.Instantiate(this.clone_star, this.transform, Vector3.zero, Vector3.one);
                    obj.SetActive(false);
                    this.obj_StarParent = Tools.addToObjArr(this.obj_StarParent, obj);
                }

                obj.name = "baokai";
                obj.transform.localPosition = temp;

                // Star arrays are reused only when obj_StarArr already has an entry at i. ShowUI
                // and SuccessUI set it to null, so each run normally builds new ones.
                if (this.obj_StarArr != null && i < this.obj_StarArr.Length)
                {
                    GameObject[] arrTemp = this.obj_StarArr[i];
                    for (int j = 0; j < arrTemp.Length; j++)
                    {
                        if (arrTemp[j] == null)
                        {
                            continue;
                        }

                        arrTemp[j].SetActive(true);
                        if (j < 3)
                        {
                            arrTemp[j].name = "star_" + j;
                        }
                        else
                        {
                            arrTemp[j].name = "star_" + j;
                        }

                        arrTemp[j].transform.localPosition = new Vector3(startPosition[j][0], startPosition[j][1], startPosition[j][2]);
                    }
                }
                else
                {
                    GameObject objTemp = null;
                    Transform trans_star_cx_1 = obj.transform.Find("star_cx_1");
                    Transform trans_star_cx_2 = obj.transform.Find("star_cx_2");
                    GameObject[] arrObj = null;
                    // Six stars are taken from the star parent: star_ani01 to 03 under star_cx_1
                    // and star_ani04 to 06 under star_cx_2, each placed at the matching
                    // startPosition row.
                    for (int j = 0; j < 6; j++)
                    {
                        // Both groups are renamed star_0 to star_2. The suffix that StarMove turns
                        // into a delay therefore repeats, so stars j and j+3 start moving at the
                        // same time.
                        if (j < 3)
                        {
                            objTemp = trans_star_cx_1.Find("star_ani0" + (j + 1)).gameObject;
                            objTemp.name = "star_" + j;
                        }
                        else
                        {
                            objTemp = trans_star_cx_2.Find("star_ani0" + (j + 1)).gameObject;
                            objTemp.name = "star_" + (j - 3);
                        }

                        if (objTemp != null)
                        {
                            objTemp.transform.localPosition = new Vector3(startPosition[j][0], startPosition[j][1], startPosition[j][2]);
                        }

                        arrObj = Tools.addToObjArr(arrObj, objTemp);
                    }

                    // The six-star array is appended so that obj_StarArr[i] lines up with
                    // obj_StarParent[i].
                    this.obj_StarArr = ext<GameObject[]>.AddOrMake(this.obj_StarArr, arrObj);
                }
            }
            // If the star callbacks have not all arrived within 10 s, forcePlaySuccessUI shows the
            // result anyway.
            this.Invoke("forcePlaySuccessUI", 10f);
        }
        
        /// <summary>
        /// 强制显示成功界面.
        /// </summary>
        private void forcePlaySuccessUI()
        {
            // Any SuccessUI still queued by DoTweenCallBack is cancelled, so that queued call does
            // not show the result a second time.
            this.CancelInvoke("SuccessUI");
            this.SuccessUI();
        }
        
        /// <summary>
        /// 星星移动.
        /// </summary>
        /// <param name="objStar">星星对象.</param>
        /// <param name="toPosition">目的位置.</param>
        /// <param name="score">分数.</param>
        private void StarMove(GameObject objStar, Vector3 toPosition, int score)
        {
            // Two tweens are started here. This one carries the score and uses this object as its
            // completion callback, moving at speed 900 to the target offset by -10 on z. The
            // second eases in-back to the target itself.
            Hashtable hashParam = new Hashtable();
            hashParam.Add("gameobject", objStar);
            hashParam.Add("position", toPosition + new Vector3(0, 0, -10));
            hashParam.Add("speed", 900);
            hashParam.Add("score", score);
            hashParam.Add("easetype", "linear");
            hashParam.Add("myoncomplete", this); // IMyTweenCallBack 必须使用
            hashParam.Add("myoncompleteparam", hashParam); // 回调函数需要传入参数
            hashParam.Add("islocal", true);

            // The delay comes from the number after the last underscore in the star's name. For
            // example, star_2 gives 1.5 + 2 * 0.2 = 1.9 s, and the second tween starts one second
            // earlier, at 0.9 s.
            int index = objStar.name.LastIndexOf("_");
            string str = objStar.name.Substring(index + 1, objStar.name.Length - index - 1);
            index = int.Parse(str);
            float delay = 1.5f + index * 0.2f;
            hashParam.Add("delay", delay);
            iTween.MoveTo(objStar, hashParam);

            hashParam = new Hashtable();
            hashParam.Add("position", toPosition);
            hashParam.Add("time", 1.2f);
            hashParam.Add("islocal", true);
            hashParam.Add("delay", (delay - 1));
            hashParam.Add("easetype", iTween.EaseType.easeInBack);
            iTween.MoveTo(objStar, hashParam);
        }

        /// <summary>
        /// 所有移动完成.
        /// </summary>
        /// <param name="hashParam">参数.</param>
        public void DoTweenCallBack(Hashtable hashParam)
        {
            // The tween calls this when a star arrives. The star is hidden, and its score, stored
            // in the same hashtable, is parsed back to int and added to the game panel's score.
            GameObject obj = hashParam["gameobject"] as GameObject;
            obj.SetActive(false);

            object value = hashParam["score"];
            string str = value.ToString();
            ((UI_GoldenMiner)UI_MinerBase.GetInstance()).AddScore(int.Parse(str));

            // Once the finished count reaches the number of stars launched so far, the result is
            // queued for 0.5 s later. starCount grows while explodeStar runs, so the comparison is
            // with stars already launched.
            this.finishCount++;
            if (this.finishCount >= this.starCount)
            {
                this.Invoke("SuccessUI", 0.5f);
            }
        }

        /// <summary>
        /// 胜利界面.
        /// </summary>
        private void SuccessUI()
        {
            // The 10 s fallback is cancelled before the result is shown. The star parents are then
            // destroyed and both star references dropped, so the next playStart rebuilds them.
            this.CancelInvoke("forcePlaySuccessUI");
            this.ShowWinOrAward();
            if (this.obj_StarParent != null)
            {
                for (int i = 0; i < this.obj_StarParent.Length; i++)
                {
                    Destroy(this.obj_StarParent[i]);
                }

                this.obj_StarParent = null;
                this.obj_StarArr = null;
            }
        }
        
        /// <summary>
        /// 播放线.
        /// </summary>
        /// <param name="tempObj">对象.</param>
        /// <param name="toPosition">目的位置.</param>
        /// <param name="index">索引.</param>
        public void PlayLine(GameObject tempObj, Vector3 toPosition, int index)
        {
            // The pooled ray is toggled off and on before the tween is set up, and a TweenPosition
            // is added if it has none.
            tempObj.SetActive(false);
            tempObj.SetActive(true);

            TweenPosition tweenPosition = tempObj.GetComponent<TweenPosition>();
            if (tweenPosition == null)
            {
                tweenPosition = tempObj.AddComponent<TweenPosition>();
            }

            // Each ray subtracts reduceStopOrTime from the remaining time or steps through the
            // game panel.
            if (((UI_GoldenMiner)UI_MinerBase.GetInstance()).passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
            {
                ((UI_GoldenMiner)UI_MinerBase.GetInstance()).ReduceSurplusTimeOrStep(this.reduceStopOrTime);
            }
            else
            {
                ((UI_GoldenMiner)UI_MinerBase.GetInstance()).ReduceSurplusTimeOrStep(this.reduceStopOrTime);
            }

            // Rays are staggered 0.2 s apart by index, and the ray sound is invoked with the same
            // delay. For example, index 3 starts at 0.6 s and lands 0.6 s after that.
            tweenPosition.delay = index * 0.2f;
            this.Invoke("PlayLineMusic", index * 0.2f);
            // MoveFinish on this object is set as the finish callback, and ResetToBeginning puts
            // the ray back at the fixed start point before the tween is enabled.
            tweenPosition.eventReceiver = this.gameObject;
            tweenPosition.from = new Vector3(-532, 295, 0);
            tweenPosition.to = toPosition;
            tweenPosition.duration = 0.6f;
            tweenPosition.callWhenFinished = "MoveFinish";
            tweenPosition.ResetToBeginning();
            tweenPosition.enabled = true;

            // MoveFinish compares lineCount with haveCount to tell when every ray has landed.
            this.lineCount++;
        }

        /// <summary>
        /// 播放线声音.
        /// </summary>
        private void PlayLineMusic()
        {
            MusicManage.PlayMusicByNum("goldray");
        }
        
        /// <summary>
        /// 移动完毕.
        /// </summary>
        /// <param name="tweener">缓冲器.</param>
        public void MoveFinish(UITweener tweener)
        {
            // The index is the suffix of the ray's name set in playStart; for example, line_4
            // gives 4.
            int index = tweener.gameObject.name.LastIndexOf("_");
            string str = tweener.gameObject.name.Substring(index + 1, tweener.gameObject.name.Length - index - 1);
            index = int.Parse(str);

            if (this.obj_markArr != null && index < this.obj_markArr.Length)
            {
                MusicManage.PlayMusicByNum("goldray2");
                // The mark is toggled off and on so its effect replays, including on a reused
                // pooled mark.
                this.obj_markArr[index].SetActive(false);
                this.obj_markArr[index].SetActive(true);
                if (index < this.effectData.Length && this.effectData[index].m_pFishBodyInfo != null)
                {
                    // A new TweenScale grows the fish from its current scale to that scale times
                    // markBodyScale, using the curve taken from the line template in Awake.
                    TweenScale tempScale = this.effectData[index].m_pFishBodyInfo.AddComponent<TweenScale>();
                    if (tempScale != null)
                    {
                        Vector3 scale = this.effectData[index].m_pFishBodyInfo.transform.localScale;
                        tempScale.from = scale;
                        tempScale.to = scale * this.effectData[index].markBodyScale;
                        tempScale.animationCurve = this.aniCurve;
                        tempScale.PlayForward();
                    }
                    
                    //死亡特效
                    Transform trans = this.effectData[index].m_pFishBodyInfo.transform.FindChild(string.Concat(new object[] { this.effectData[index].m_iFishType, "/", this.effectData[index].m_iFishType }));
                    // The model is found at a child path made of the fish type twice (type/type).
                    // The overlay material is appended to either its MeshRenderer or its
                    // SkinnedMeshRenderer.
                    MeshRenderer renderer = trans.GetComponent<MeshRenderer>();

                    if (renderer != null)
                    {
                        Material[] materials = renderer.materials;
                        materials = ext<Material>.AddOrMake(materials, this.fishMaterial);
                        renderer.materials = materials;
                    }
                    else
                    {
                        SkinnedMeshRenderer skin = trans.GetComponent<SkinnedMeshRenderer>();
                        Material[] materials = skin.materials;
                        materials = ext<Material>.AddOrMake(materials, this.fishMaterial);
                        skin.materials = materials;
                    }

                    // The body is toggled off and on, and its animation is then stopped through
                    // BY_MinerFishManage.m_animManage.
                    this.effectData[index].m_pFishBodyInfo.SetActive(false);
                    this.effectData[index].m_pFishBodyInfo.SetActive(true);
                    BY_MinerFishManage.m_animManage.Stop(this.effectData[index], false);
                }

                // Once every ray has landed, 1000 is passed to ReduceSurplusTimeOrStep, and the
                // first explosion is armed to run through Update 0.5 s later.
                this.haveCount++;
                if (this.haveCount >= this.lineCount)
                {
                    ((UI_GoldenMiner)UI_MinerBase.GetInstance()).ReduceSurplusTimeOrStep(1000);
                    this.explodeTime = Time.time + 0.5f;
                    this.isStart3 = true;
                }
            }
        }

        /// <summary>
        /// 爆炸效果.
        /// </summary>
        private void explodeStar()
        {
            // Each call handles one fish, the one at effectIndex, and needs both an explosion
            // object and a star parent at that index. The else branch runs after the last fish.
            if (this.obj_explodeArr != null && this.effectIndex < this.obj_explodeArr.Length && this.obj_StarParent != null && this.effectIndex < this.obj_StarParent.Length)
            {
                MusicManage.PlayMusicByNum("goldbonusstar");
                // Both objects are toggled off and on so their effects start over.
                this.obj_explodeArr[this.effectIndex].SetActive(false);
                this.obj_explodeArr[this.effectIndex].SetActive(true);
                this.obj_StarParent[this.effectIndex].SetActive(false);
                this.obj_StarParent[this.effectIndex].SetActive(true);
                if (this.obj_StarArr != null && this.effectIndex < this.obj_StarArr.Length)
                {
                    //单个积分
                    int temp = this.effectData[this.effectIndex].score / this.obj_StarArr[this.effectIndex].Length;
                    // Each star gets the fish's score divided by the star count, and the last star
                    // takes what is left. For example, 100 over 6 stars gives 16 to each of the
                    // first five and 20 to the last.
                    int givenScore = 0;
                    for (int i = 0; i < this.obj_StarArr[this.effectIndex].Length; i++)
                    {
                        // The target comes from GetPosByAddScore with the running addScore, taken
                        // as an offset from the star parent and divided by 1.6. The vertical
                        // offset goes on local y and the horizontal one on local z, while each
                        // star keeps its own local x.
                        Vector3 pos = ((UI_GoldenMiner)UI_MinerBase.GetInstance()).GetPosByAddScore(this.addScore);
                        float y = (pos.y - this.obj_StarParent[this.effectIndex].transform.localPosition.y) / 1.6f;
                        float z = (pos.x - this.obj_StarParent[this.effectIndex].transform.localPosition.x) / 1.6f;

                        //最后一个加上余数
                        if (i == (this.obj_StarArr[this.effectIndex].Length - 1))
                        {
                            temp = this.effectData[this.effectIndex].score - givenScore;
                        }

                        this.StarMove(this.obj_StarArr[this.effectIndex][i], new Vector3(this.obj_StarArr[this.effectIndex][i].transform.localPosition.x, y, z), temp);
                        this.addScore += temp;
                        givenScore += temp;
                        // starCount counts every launched star, and DoTweenCallBack compares
                        // finishCount against it.
                        this.starCount++;
                    }
                }

                if (this.effectIndex < this.effectData.Length && this.effectData[this.effectIndex].m_pFishBodyInfo != null)
                {
                    //死亡特效(动画片段)
                    Transform trans = this.effectData[this.effectIndex].m_pFishBodyInfo.transform.FindChild(string.Concat(new object[] { this.effectData[this.effectIndex].m_iFishType, "/", this.effectData[this.effectIndex].m_iFishType }));
                    // The showtime clip is added to the fish model's Animation, which is created
                    // if missing. The current fish's body is toggled on, and the previous fish's
                    // body is hidden.
                    Animation ani = trans.gameObject.GetComponent<Animation>();
                    if (ani == null)
                    {
                        ani = trans.gameObject.AddComponent<Animation>();
                    }

                    ani.AddClip(this.aniClip03, "showtime_fish_xs");
                    this.effectData[this.effectIndex].m_pFishBodyInfo.SetActive(false);
                    this.effectData[this.effectIndex].m_pFishBodyInfo.SetActive(true);
                    if (this.effectIndex > 0 && this.effectData[this.effectIndex - 1].m_pFishBodyInfo != null)
                    {
                        this.effectData[this.effectIndex - 1].m_pFishBodyInfo.SetActive(false);
                    }
                }

                // explodeTime grows by 0.12 s from its previous value, not from the current time,
                // so the fish explode on a steady 0.12 s beat.
                this.explodeTime += 0.12f;
                this.effectIndex++;
                this.isStart3 = true;
            }
            else if (this.effectIndex > 0 && this.effectData[this.effectIndex - 1].m_pFishBodyInfo != null)
            {
                // After the last fish no further call is armed, and this branch only hides the
                // body of the last fish shown.
                this.effectData[this.effectIndex - 1].m_pFishBodyInfo.SetActive(false);
            }
        }

        /// <summary>
        /// 获取当前关卡奖励.
        /// </summary>
        /// <returns>返回关卡奖励.</returns>
        public int[][] GetCurLevelAward()
        {
            // This returns null when nothing was obtained. Otherwise, props from
            // UI_RightActiveProp and the random props are merged into one array through AddAward.
            int[][] arrAward = null;
            if (UI_RightActiveProp.self != null)
            {
                for (int i = 0; i < UI_RightActiveProp.self.list_ObtainProp.Count; i++)
                {
                    this.AddAward(ref arrAward, UI_RightActiveProp.self.list_ObtainProp[i].iPropId, UI_RightActiveProp.self.list_ObtainProp[i].iPropAmount);
                }
            }

            if (this.list_RandomProp != null && this.list_RandomProp.Count > 0)
            {
                for (int i = 0; i < this.list_RandomProp.Count; i++)
                {
                    this.AddAward(ref arrAward, this.list_RandomProp[i].iPropId, this.list_RandomProp[i].iPropAmount);
                }

                // GoodsNetSender.AddAward is called only when random props exist, and it then
                // receives the whole merged array.
                GoodsNetSender.AddAward(arrAward, 1, true);
            }
            return arrAward;
        }
        
        /// <summary>
        /// 添加奖励.
        /// </summary>
        /// <param name="tempAward">临时奖品.</param>
        /// <param name="propNum">道具数目.</param>
        /// <param name="count">数量.</param>
        public void AddAward(ref int[][] tempAward, int propNum, int count)
        {
            // Negative ids and non-positive counts are ignored.
            if (propNum < 0 || count <= 0)
            {
                return;
            }

            bool have = false;
            // Entries are {id, amount} pairs, and a repeated id adds to the existing amount. For
            // example, {5,2} plus (5,3) becomes {5,5}, while a new id 7 with count 1 appends
            // {7,1}.
            for (int i = 0; tempAward != null && i < tempAward.Length; i++)
            {
                if (propNum == tempAward[i][0])
                {
                    tempAward[i][1] += count;
                    have = true;
                    break;
                }
            }
            if (!have)
            {
                int[] temp = { propNum, count };
                tempAward = Tools.addToIntArr2(tempAward, temp);
            }
        }
        
        /// <summary>
        /// 显示胜利或者道具.
        /// </summary>
        public void ShowWinOrAward()
        {
            int[][] arrAward = this.GetCurLevelAward();
            bool isAward = false;
            // When any award exists, the award panel opens instead of the win or fail panel.
            if (arrAward != null && arrAward.Length > 0)
            {
                UI_ShowAwardUI04.ExParam param;
                param = new UI_ShowAwardUI04.ExParam();
                param.list_Award = arrAward;
                param.fromType = UI_ShowAwardUI04.FromType.FromType_GolderMiner;
                UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, param);
                isAward = true;
            }

            if (!isAward)
            {
                if (this.resultType == ResultType.TYPE_SUCCESS)
                {
                    // The win panel receives whether the map's refreshCount equals 2, and a
                    // step-over result opens neither panel here.
                    UI_MinerWin.ShowUI(UI_MinerMap.self.refreshCount == 2);
                }
                else if (this.resultType == ResultType.TYPE_TIMEOVER)
                {
                    UI_MinerFail.ShowUI();
                }
            }

            // Pooled rays, explosions and marks are hidden but kept for the next run, and the
            // random props are cleared so they are not merged into a later award.
            for (int i = 0; this.obj_lineArr != null && i < this.obj_lineArr.Length; i++)
            {
                this.obj_lineArr[i].SetActive(false);
            }
            for (int i = 0; this.obj_explodeArr != null && i < this.obj_explodeArr.Length; i++)
            {
                this.obj_explodeArr[i].SetActive(false);
            }
            for (int i = 0; this.obj_markArr != null && i < this.obj_markArr.Length; i++)
            {
                this.obj_markArr[i].SetActive(false);
            }

            this.list_RandomProp.Clear();
        }

        /// <summary>
        /// Clears the cached references, destroys the panel's GameObject and resets the static
        /// self.
        /// </summary>
        public void Destroy()
        {
            this.ani_bonustime = null;
            this.aniClip03 = null;
            this.obj_lineArr = null;
            this.obj_markArr = null;
            this.obj_explodeArr = null;
            this.obj_StarParent = null;
            this.obj_StarArr = null;
            Destroy(this.gameObject);
            self = null;
        }
    }
}
