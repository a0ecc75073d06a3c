/*
 * Runs the multiplayer round screen: a row of player heads, the tap area that fires the local
 * hook, the return button and a countdown. ShowUI sets 20 seconds and fills the heads.
 * ReadyGoFinish sets the in-game state and starts a once-per-second tick, and the tick that sees 0
 * sets the timeout state and calls MatchResult. TweenBack adds caught scores to the head at the
 * seat's posIndex, so head order must match seat order. MinerMultiplayerHead ties one
 * BY_MinerPlayerNode to a score label and an avatar texture.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon;
using PokerCommon.Music;
using PokerCommon.Util;
using Sdk;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Happy_BuYu.Miner
{
    public class MinerMultiplayerHead : MonoBehaviour
    {
        public UILabel lb_Score;
        public UITexture tex_Head;
        private BY_MinerPlayerNode mPlayer;

        public void Init(BY_MinerPlayerNode player)
        {
            // This runs before SetShow, which writes to lb_Score and tex_Head.
            Tools.SetUIFieldValue(gameObject, this);
            SetShow(player);
        }

        public void SetShow(BY_MinerPlayerNode player)
        {
            mPlayer = player;
            lb_Score.text = mPlayer.GetScore().ToString();
            FriendManage.DownloadFriendHead(mPlayer.GetHeadUrl(), null, tex_Head);
        }

        /// <summary>
        /// 加分
        /// </summary>
        /// <param name="score"></param>
        public void AddScore(int score)
        {
            // The node holds the total, and the label is only redrawn from it.
            mPlayer.AddScore(score);
            lb_Score.text = mPlayer.GetScore().ToString();
        }

        public int GetScore()
        {
            return mPlayer.GetScore();
        }

        public string GetName()
        {
            return mPlayer.GetName();
        }

        public int GetPlayerId()
        {
            return mPlayer.GetPlayerId();
        }
    }

    public class UI_MinerMultiplayer : UI_MinerBase
    {
        private const string TAG = "UI_MinerMultiplayer ";
        /// <summary>
        /// 退出游戏按钮
        /// </summary>
        public UIButton btn_Return;
        /// <summary>
        /// 游戏时间文本
        /// </summary>
        public UILabel lb_GameTime;
        private float fGameTime;

        public GameObject obj_Area;
        /// <summary>
        /// 箭头
        /// </summary>
        public GameObject arrow_spr;
        public UIPanel panel_Second;
        public List<MinerMultiplayerHead> playerHeadArr;
        public Transform trans_Head;
        private GameObject clone_Head;

        public override void Awake()
        {
            // self is set before base.Awake runs. The child lookups use fixed paths, so renaming
            // those children makes them fail.
            self = this;
            base.Awake();
            obj_Area = transform.FindChild("Global_Area").gameObject;
            arrow_spr = transform.FindChild("arrow_spr").gameObject;
            trans_Head = transform.FindChild("trans_Head");
            clone_Head = transform.FindChild("Clone/PlayerHead").gameObject;
            clone_ObjStar = transform.FindChild("Clone/eff_fish_star_baochu").gameObject;
            AddClick(obj_Area);
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 隐藏UI
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
        }

        /// <summary>
        /// 显示UI
        /// </summary>
        public override void ShowUI(object objEx)
        {
            // The countdown only starts in ReadyGoFinish. Each row is id, name and head url, in
            // the same order InitPlayerHead uses for the local player's data.
            SetGameTime(20);
            //test...
            string[][] infoArr = new string[][]{
                new string[]{ "445", "其他玩家1", string.Empty },
                new string[]{ "446", "其他玩家2", string.Empty },
                new string[]{ "447", "其他玩家3", string.Empty }
            };
            InitPlayerHead(infoArr);
            base.ShowUI(objEx);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == obj_Area)
            {
                if (BY_MinerGame.GetInstance() != null)
                {
                    BY_MinerGame.GetInstance().PlayerLaunch();
                }
            }
            else if (go == btn_Return.gameObject)
            {
                // Asks for confirmation first, with ExitUI passed as the alert's callback.
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_723"), null, ExitUI, false, null, 0, null, true, BY_AlertPanel.ShowType.type_Common);
            }
        }

        public void ExitUI()
        {
            BY_MinerGame.ModeExitShowUI(1);
            UIManager.OpenUI(UI_Id.UIId_MinerModeSelect, null);
        }

        public void InitPlayerHead(string[][] playerInfoArr)
        {
            if (playerHeadArr == null)
            {
                playerHeadArr = new List<MinerMultiplayerHead>();
            }
            BY_LbPlayerNode myPlayer = (GDUtil.myPlay as BY_LbPlayerNode);

            BY_MinerPlayerNode myNode = new BY_MinerPlayerNode();
            myNode.SetData(new string[] { BY_GlobalData.m_iUserId.ToString(), myPlayer.m_szNickName, myPlayer.headIconUrl });
            // Despite the name, these are the x positions of the four head slots from left to
            // right. Slot 0 is always the local player, so playerInfoArr may hold at most three
            // rows.
            int[] scoreArr = new int[] { -400, -143, 115, 370 };
            Vector3 pos = Vector3.zero;
            // Heads are cloned only the first time. Later calls reuse them through SetShow, so
            // later calls need no more rows than the first.
            if (playerHeadArr.Count <= 0)
            {
                pos.x = scoreArr[0];
                GameObject clone = Tools.Instantiate(clone_Head, trans_Head, pos, Vector3.one);
                MinerMultiplayerHead head = clone.AddComponent<MinerMultiplayerHead>();
                head.Init(myNode);
                playerHeadArr.Add(head);
                for (int i = 0; i < playerInfoArr.Length; i++)
                {
                    pos.x = scoreArr[i + 1];
                    GameObject otherClone = Tools.Instantiate(clone_Head, trans_Head, pos, Vector3.one);
                    MinerMultiplayerHead otherHead = otherClone.AddComponent<MinerMultiplayerHead>();
                    BY_MinerPlayerNode otherNode = new BY_MinerPlayerNode(playerInfoArr[i]);
                    otherHead.Init(otherNode);
                    playerHeadArr.Add(otherHead);
                }
            }
            else
            {
                playerHeadArr[0].SetShow(myNode);
                for (int i = 0; i < playerInfoArr.Length; i++)
                {
                    BY_MinerPlayerNode otherNode = new BY_MinerPlayerNode(playerInfoArr[i]);
                    playerHeadArr[i + 1].SetShow(otherNode);
                }
            }

        }

        /// <summary>
        /// 钩子碰撞返回动画
        /// </summary>
        /// <param name="score"></param>
        /// <param name="posIndex"></param>
        public override void TweenBack(int score, byte posIndex)
        {
            base.TweenBack(score, posIndex);
            playerHeadArr[posIndex].AddScore(score);
        }

        /// <summary>
        /// 播放Ready Go
        /// </summary>
        public override void PlayReadyGo()
        {
            MusicManage.PlayMusicByNum("goldreadygo", -1);
            base.PlayReadyGo();
        }

        /// <summary>
        /// 倒计时完成
        /// </summary>
        protected override void ReadyGoFinish()
        {
            base.ReadyGoFinish();
            BY_MinerGame.GetInstance().SetGameState(BY_MinerGame.GameState.GAME_INGAME);
            //开始倒计时
            CancelInvoke("GameTimeOngoing");
            // Cancelling first keeps a single timer running if the ready-go finishes again. The
            // first tick comes one second later.
            InvokeRepeating("GameTimeOngoing", 1, 1);
        }
        /// <summary>
        /// 设置游戏倒计时
        /// </summary>
        public void SetGameTime(float time)
        {
            fGameTime = time;
            lb_GameTime.text = BY_MinerTools.SecondToMinuteColonSecond(Mathf.CeilToInt(fGameTime));
        }

        /// <summary>
        /// 获取游戏倒计时
        /// </summary>
        /// <returns></returns>
        public float GetGameTime()
        {
            return fGameTime;
        }

        public void GameTimeOngoing()
        {
            // Each tick checks the current value and then subtracts 1. Starting from 20, the tick
            // that sees 0 is the 21st. The orange-to-red swap at 10 or below happens once, because
            // after it the colour no longer matches.
            if (fGameTime <= 10)
            {
                if (lb_GameTime.color == Tools.GetColor("0xF56A2F"))
                {
                    lb_GameTime.color = Color.red;
                }
                if (fGameTime <= 0)
                {
                    BY_MinerGame.GetInstance().SetGameState(BY_MinerGame.GameState.GAME_TIMEOUT);
                    CancelInvoke("GameTimeOngoing");
                    MatchResult();
                }
            }
            if (fGameTime > 0)
            {
                fGameTime -= 1;
            }
            lb_GameTime.text = BY_MinerTools.SecondToMinuteColonSecond(Mathf.CeilToInt(fGameTime));
        }

        public void ShowArrow()
        {
            // Seats sit 255 units apart starting at -370, so seat 0 gives -370 and seat 3 gives
            // 395.
            arrow_spr.transform.localPosition = new Vector3(-370 + 255 * BY_MinerGame.GetInstance().selfPosIndex, 450, 0);

            TweenPosition tp = arrow_spr.transform.FindChild("weizhi_myself/zi").GetComponent<TweenPosition>();
            // The text is reset to a fixed start and tweens 30 units down from there. The arrow
            // hides again after 10 seconds.
            tp.transform.localPosition = new Vector3(-150, -10, 0);
            tp.from = tp.transform.localPosition;
            tp.to = tp.transform.localPosition + new Vector3(0, -30, 0);
            arrow_spr.SetActive(true);
            Invoke("HideArrow", 10);
        }

        private void HideArrow()
        {
            arrow_spr.SetActive(false);
        }
        /// <summary>
        /// 对局结果
        /// </summary>
        public void MatchResult()
        {
        }
    }
}
