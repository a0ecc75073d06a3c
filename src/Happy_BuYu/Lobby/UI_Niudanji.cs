/*
 * Drives the Niudanji panel. LoadUI creates or reuses one shared panel instance, attaches the
 * event machine once when UI_NiudanRank reports the event open, wires that machine's child
 * objects, and refreshes the animation references. Update replays the current machine's idle clip
 * held by UI_NiudanRank and schedules HideEffWait2 and PlayAward on each replay until isStopWait1
 * is set. After that it starts the award while the award flags allow. The static flags are shared
 * with other panels and gate OnClick, which handles the close button and the machine tap.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Data;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class UI_Niudanji : BY_BasePanel
    {

        private const string TAG = "UI_Niudanji ";
        public UIButton btn_close;
        public UITexture BG;
        public UITexture BG_Active;

        //PC 普通 扭蛋机
        public GameObject tm_Niudanji;//扭蛋机Transform节点
        public GameObject niudanji;//扭蛋机
        public GameObject qiuObj;//球体对象
        public GameObject eff_niudan;//除了最后一个点击“扭扭扭”特效，其他时候不该显示扭蛋给奖励
        public GameObject eff_wait2;//除了最后一个点击“扭扭扭”特效，就不该显示等待3.5秒奖励，
        public GameObject eff_niudan_yanhua;

        public Animation curAnimation;
        public Animation curqiuAnimation;
        public Animator niudanAnimaton;

        //PAD 活动 扭蛋机
        public GameObject tm_Niudanji_Active;//扭蛋机Transform节点
        public GameObject niudanji_Active;//扭蛋机
        public GameObject qiuObj_Active;//球体对象
        public GameObject eff_niudan_Active;//除了最后一个点击“扭扭扭”特效，其他时候不该显示扭蛋给奖励
        public GameObject eff_wait_2_Active;//除了最后一个点击“扭扭扭”特效，就不该显示等待3.5秒奖励，
        public GameObject eff_niudan_yanhua_Active;
        public GameObject eff_BG_2;

        public Animation curAnimation_Active;
        public Animation curqiuAnimation_Active;
        public Animator niudanAnimaton_Active;
        private Transform tm_Background;

        /// <summary>
        /// One panel instance kept across LoadUI calls and only built when null.
        /// </summary>
        public static GameObject go;
        public static bool isStopWait1 = false;//停止等待1动画，如果停止了，需要播放等待2动画设置isStopAward=false，奖励动画执行完毕后请置该值为true
        public static bool isStopAward = false;//true：停止奖励动画
        public static bool isInAwardUI = false;//UI_Award UI是否正在显示

        /// <summary>
        /// Set in Awake; LoadUI reads it right after instancing, so it relies on Awake having run
        /// on the new panel.
        /// </summary>
        public static UI_Niudanji self = null;
        /// <summary>
        /// Once built it stays non-null, so the event machine is instanced at most once.
        /// </summary>
        private static GameObject activeNiudanji = null;
        void Awake()
        {
            self = this;

            // On iPad the background is stretched vertically and the close button moved.
            if (BY_GlobalData.isIPad)
            {
                tm_Background = transform.FindChild("BG");
                GameTools.SetIPadScaleY(tm_Background);

                GameTools.SetIPadPosY(btn_close.transform, 0);
            }

            // Routes close-button clicks to OnClick.
            AddClick(btn_close.gameObject);

        }

        public static void LoadUI()
        {
            CPrint.printString("加载扭蛋机");
            if (go == null)
            {
                go = Sdk.Tools.makeInstance(
                    "BY/UIPrefab/Niudanji/UI_Niudanji",
                    MyRoot.self.anchor_Lb_Bg,
                    Vector3.zero,
                    Quaternion.identity,
                    Vector3.one);
            }
            go.name = "UI_Niudanji";

            // The event machine is added only while the event is open and none exists yet.
            if (UI_NiudanRank.IsOpenNiudanActive() && activeNiudanji == null)
            {
                GameObject tp = Sdk.Tools.makeInstance(
                    "BY/UIPrefab/Niudanji/ActiveNiudanji",
                    go.transform,
                    new Vector3(212, -50, -292),
                    Quaternion.identity,
                    Vector3.one * 0.8f);
                activeNiudanji = tp;

                // Each assignment looks up a child by name; a missing child makes FindChild return
                // null and the .gameObject access throws.
                self.tm_Niudanji_Active = tp;
                self.niudanji_Active = tp.transform.FindChild("niudanji01").gameObject;
                self.qiuObj_Active = tp.transform.FindChild("qiu").gameObject;
                self.eff_niudan_Active = tp.transform.FindChild("eff_niudan").gameObject;
                self.eff_niudan_yanhua_Active = tp.transform.FindChild("eff_niudan_yanhua").gameObject;
                self.eff_wait_2_Active = tp.transform.FindChild("eff_wait_2").gameObject;

                self.curAnimation_Active = self.niudanji_Active.transform.GetComponent<Animation>();
                self.curqiuAnimation_Active = self.qiuObj_Active.transform.GetComponent<Animation>();


                // Each firework child is tied to the panel's BG texture so its render queue
                // follows that widget.
                for (int i = 0; i < self.eff_niudan_yanhua_Active.transform.childCount; i++)
                {
                    Transform tm_yanhuan = self.eff_niudan_yanhua_Active.transform.GetChild(i);
                    CPrint.printString("UI_Niudanji tm_yanhuan.name = " + tm_yanhuan.name);
                    tm_yanhuan.GetComponent<BY_SZUIRenderQueueToWidget>().widget = go.transform.Find("BG").GetComponent<UITexture>();
                }
            }

            go.SetActive(true);
            // Refreshed on every load because the panel instance can be reused.
            self.curAnimation = self.niudanji.transform.GetComponent<Animation>();
            self.curqiuAnimation = self.qiuObj.transform.GetComponent<Animation>();

            // Repositions the close button each time the panel opens.
            GameTools.SetRightCloseBtnPos(self.transform, self.btn_close);
        }

        /// <summary>
        /// 播放奖励动画
        /// </summary>
        public void PlayAward()
        {
            //wait2
            PokerCommon.Music.MusicManage.PlayMusicByNum("wait2", PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
            // Plays on UI_NiudanRank's current machine animation, not this panel's own Animation
            // fields.
            UI_NiudanRank.self.ani_CurNiudanji.Play("wait2");
            UI_NiudanRank.self.eff_wait2_Show.gameObject.SetActive(true);//扭蛋机奖励显示

        }

        public void HideEffWait2()
        {
            // Hides the wait2 effect and switches the looping sound back to wait1.
            UI_NiudanRank.self.eff_wait2_Show.gameObject.SetActive(false);


            //wait1
            PokerCommon.Music.MusicManage.PlayMusicByNum("wait1", PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);


        }

        /// <summary>
        /// 每一次播放动画都需要点击一下扭扭扭按钮
        /// </summary>
        void Update()
        {
            // Acts only on frames where the current clip has stopped, so each branch runs once per
            // clip end.
            if (!UI_NiudanRank.self.ani_CurNiudanji.isPlaying)
            {

                // Each wait1 replay schedules HideEffWait2 at 0.5 s and PlayAward at 3.3 s; Invoke
                // finds them by name, so renaming those methods stops the calls.
                if (!isStopWait1)
                {
                    UI_NiudanRank.self.ani_CurNiudanji.Play("wait1");
                    self.Invoke("HideEffWait2", 0.5f);//影藏需要点击扭扭扭时才显示的特效wait2
                    self.Invoke("PlayAward", 3.3f);//3.3秒后播放奖励特效
                }
                else
                {
                    // The award starts only when neither flag is set; otherwise the award effect
                    // is hidden, and openwait plays in both cases.
                    if (isStopAward == false && isInAwardUI == false)
                    {
                        CPrint.printString("UI_Niudanji 播放奖励等待动画2");
                        UI_NiudanRank.self.PlayGetAward();//需要检测isStopAward和isInAwardUI
                    }
                    else
                    {
                        UI_NiudanRank.self.eff_niudan_Show.gameObject.SetActive(false);
                    }
                    UI_NiudanRank.self.ani_CurNiudanji.Play("openwait");

                }
            }
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name + ",isPlaying = " + curAnimation.isPlaying + ",isStopAward = " + isStopAward + ",isSend = " + UI_NiudanRank.isSending);

            // Whether or not curAnimation plays, a click gets past these checks only while
            // isStopAward is true.
            if (curAnimation.isPlaying)
            {
                if (!isStopAward)
                {
                    return;
                }
            }

            if (!isStopAward)
            {
                return;
            }

            if (go == this.btn_close.gameObject)
            {
                // Cancels a pending PlayAward so the award cannot start after closing.
                CancelInvoke("PlayAward");
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
                PokerCommon.Music.MusicManage.StopSoundEffect("wait1");
                PokerCommon.Music.MusicManage.StopSoundEffect("wait2");

                // Closing is handled by UI_NiudanRank.
                UI_NiudanRank.self.Close();

                return;
            }

            // Tapping the machine plays wait2 on this panel's own animation and shows its effect.
            if (go == this.niudanji)
            {
                curAnimation.Play("wait2");
                this.eff_wait2.gameObject.SetActive(true);


                return;
            }
        }
    }
}
