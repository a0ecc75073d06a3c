/*
 * Runs a ten-step classic-mode tutorial overlay that points a finger and a circular mask at
 * controls on other panels. ShowUI reads the step, sets the hint text, aims the finger and mask at
 * the step's target and may play a voice clip. OnClick hides the overlay, triggers that step's
 * action on the other panel and in most steps calls NextStep, which increments teachStep and
 * reopens this panel so ShowUI renders the next step. DestroyUI resets the static self, DoTeaching
 * and AllowClick, and step ten destroys the panel this way before launching the player.
 */
using System;
using Happy_BuYu.UITool;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using UnityEngine;

namespace Happy_BuYu.Miner
{
    public class UI_ClassicMinerTeach : BY_BasePanel
    {
        private const string TAG = "UI_ClassicMinerTeach ";
        // static variables
        public static UI_ClassicMinerTeach self = null;

        // non state machine variables
        public UITexture Area_boxCollider;

        /// <summary>
        /// 教学的隔罩.
        /// </summary>
        private GameObject Obj_Display;
        private GameObject Obj_Finger;//控制手指指示
        private GameObject Obj_Effect;
        private BoxCollider Finger_Area;//点击区域
        public UILabel Lab_Content;
        public UISprite Spr_Finger;
        public UISprite Spr_Finger_lt;
        public UISprite Spr_Finger_rt;
        public UISprite Spr_Finger_ld;

        /// <summary>
        /// True while a step is shown; OnClick clears it and sets it again for the steps that keep
        /// the tutorial going.
        /// </summary>
        public static bool DoTeaching;
        /// <summary>
        /// While true, OnClick ignores taps; VoiceIn holds it true for two seconds after a voiced
        /// step opens.
        /// </summary>
        public static bool AllowClick;

        public bool isVoice = false;
        public GameObject eff_tip_B;
        public string curMusicNum;


        /// <summary>
        /// Current step; NextStep advances it, and ShowUI replaces it when given a non-null
        /// argument.
        /// </summary>
        public Teach_Step teachStep = Teach_Step.Step_One;

        private UITexture maskTex;
        /// <summary>
        /// This panel's own copy of the mask material; SetMaskPos writes its shader centre and
        /// radius.
        /// </summary>
        private Material maskMat;

        public UI_ClassicMinerTeach()
        {
        }

        //////////////////////////////////////////////
        // 下面是对每个界面都需要实现的
        //////////////////////////////////////////////
        public override void Awake()
        {
            self = this;

            base.Awake();

            // Children are looked up by name; a missing child returns null, and the following
            // .gameObject or GetComponent access then throws.
            Obj_Display = transform.FindChild("Teach_Display").gameObject;
            Obj_Finger = transform.FindChild("Obj_Finger").gameObject;
            Obj_Effect = Obj_Finger.transform.FindChild("Obj_Effect").gameObject;
            Finger_Area = Obj_Finger.transform.FindChild("Finger_Area").GetComponent<BoxCollider>();
            eff_tip_B = Obj_Finger.transform.FindChild("Obj_Effect/eff_tip_B").gameObject;

            maskTex = Finger_Area.GetComponent<UITexture>();
            // Instantiating gives this texture its own material copy, so the SetFloat calls do not
            // change the shared asset.
            maskMat = Instantiate(maskTex.material) as Material;
            maskTex.material = maskMat;

            // Registers the finger effect for clicks; OnClick acts only when the tapped object is
            // this one or Area_boxCollider.
            AddClick(Obj_Effect.gameObject);
        }

        public override void ShowUI(System.Object objEx)
        {
            if (objEx != null)
            {
                // The argument must be a boxed int holding a Teach_Step value; null keeps the
                // stored step, which is how NextStep reopens the panel.
                teachStep = (Teach_Step)(int)objEx;
            }
            Lab_Content.gameObject.SetActive(false);
            // The text key uses the step number, so Step_Four reads classic_mode_teach_4.
            Lab_Content.text = TextLib.GetText("classic_mode_teach_" + (byte)teachStep);
            Lab_Content.gameObject.SetActive(true);
            eff_tip_B.gameObject.SetActive(false);

            // Taps are accepted by default; only the voiced steps block them, through VoiceIn
            // below.
            AllowClick = false;
            // Default display position; the steps that show the display set their own position.
            Obj_Display.transform.localPosition = Sdk.Tools.GetVector3(380/BY_GlobalData.ipad_scaleY, 0, 0);
            DoTeaching = true;
            // 显示数据.
            if (teachStep == Teach_Step.Step_One)
            {//	经典模式
                showFinger(0);
                // 经典模式
                if (UI_MinerFriendsRank.self != null)
                {
                    // Keeps the overlay drawn above the friends-rank panel when that panel exists.
                    transform.GetComponent<UIPanel>().depth = UI_MinerFriendsRank.self.GetComponent<UIPanel>().depth + 1;
                }
               
                // Each step aims at a control on another panel, so that panel's self must already
                // be set; the last argument is the mask radius.
                SetFingerPos(UI_MinerEntryAlert.self.spr_target.transform, Sdk.Tools.GetVector3(0, -60), 0.03f);

                Obj_Display.transform.localPosition = Sdk.Tools.GetVector3(-99/BY_GlobalData.ipad_scaleY, -280/BY_GlobalData.ipad_scaleY, 0);
                Obj_Display.SetActive(true);
                Obj_Finger.SetActive(true);
                // Finger_Area carries the mask texture, so hiding it here leaves this step without
                // the mask.
                Finger_Area.gameObject.SetActive(false);
                isVoice = true;
                PlayMusic("zzl_6");
            }
            else if (teachStep == Teach_Step.Step_Two)
            {//	开始游戏
                showFinger(0);
                SetFingerPos(UI_MinerEntryAlert.self.btn_start.transform, Sdk.Tools.GetVector3(20, -50), 0.07f);

                Obj_Display.transform.localPosition = Sdk.Tools.GetVector3(-99 / BY_GlobalData.ipad_scaleY, -280 / BY_GlobalData.ipad_scaleY, 0);
                Obj_Display.SetActive(true);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(true);
                // Tints the mask texture black; no other step sets the colour, so the tint remains
                // for later steps.
                maskTex.color = Color.black;
                isVoice = true;
                PlayMusic("zzl_5");
            }
            else if (teachStep == Teach_Step.Step_Three)
            {//	面罩：开始游戏
                showFinger(0);
                SetFingerPos(UI_MinerChoiceProp.self.btn_start.transform, Sdk.Tools.GetVector3(20, -50),0.06f);

                Obj_Display.SetActive(false);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(true);
                isVoice = false;
            }
            else if (teachStep == Teach_Step.Step_Four)
            {//	地图
                showFinger(0);

                SetFingerPos(UI_MinerMap.self.GetPointObjByNum(2).transform, Sdk.Tools.GetVector3(10, -41), 0.075f);

                Obj_Display.SetActive(false);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(true);
                isVoice = false;
            }
            else if (teachStep == Teach_Step.Step_Five)
            {//	开始游戏
                showFinger(0);
                SetFingerPos(UI_MinerEntryAlert.self.btn_start.transform, Sdk.Tools.GetVector3(20, -50),0.07f);

                Obj_Display.SetActive(false);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(true);
                isVoice = false;
            }
            else if (teachStep == Teach_Step.Step_Six)
            {
                showFinger(0);

                // Targets the icon of the first prop slot, so list_choiceProp needs at least one
                // entry.
                SetFingerPos(UI_MinerChoiceProp.self.list_choiceProp[0].transform.FindChild("spr_icon").transform, Sdk.Tools.GetVector3(10, -70), 0.055f);

                Obj_Display.transform.localPosition = Sdk.Tools.GetVector3(-120 / BY_GlobalData.ipad_scaleY, -170 / BY_GlobalData.ipad_scaleY, 0);


                Obj_Display.SetActive(true);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(true);
                isVoice = true;
                PlayMusic("zzl_3");
            }
            else if (teachStep == Teach_Step.Step_Seven)
            {//	道具说明
                showFinger(0);

                SetFingerPos(UI_MinerChoiceProp.self.spr_note.transform, Sdk.Tools.GetVector3(20, -50),0.06f);
                Obj_Display.transform.localPosition = Sdk.Tools.GetVector3(200 / BY_GlobalData.ipad_scaleY, 50 / BY_GlobalData.ipad_scaleY, 0);
                Obj_Display.SetActive(true);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(false);
                isVoice = true;
                PlayMusic("zzl_4");
            }
            else if (teachStep == Teach_Step.Step_Eight)
            {//	开始游戏
                showFinger(0);

                SetFingerPos(UI_MinerChoiceProp.self.btn_start.transform, Sdk.Tools.GetVector3(20, -50), 0.06f);

                Obj_Display.transform.localPosition = Sdk.Tools.GetVector3(-200 / BY_GlobalData.ipad_scaleY, 50 / BY_GlobalData.ipad_scaleY, 0);

                Obj_Display.SetActive(false);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(true);
                isVoice = false;
            }
            else if (teachStep == Teach_Step.Step_Nine)
            {
                // Index 3 is not 0, 1 or 2, so showFinger shows Spr_Finger_ld.
                showFinger(3);

                // Uses the Vector3 overload: stepNineArea holds local coordinates, scaled like the
                // display offsets, and the mask is centred on that point before the finger offset
                // is added.
                SetFingerPos(Sdk.Tools.GetVector3(BY_GoldenMinerData.stepNineArea[0] / BY_GlobalData.ipad_scaleY, BY_GoldenMinerData.stepNineArea[1] / BY_GlobalData.ipad_scaleY), 
                    Sdk.Tools.GetVector3(30,-60),0.05f);

                Obj_Display.transform.localPosition = Sdk.Tools.GetVector3(-10 / BY_GlobalData.ipad_scaleY, 0, 0);

                Obj_Display.SetActive(true);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(true);
                isVoice = true;
                PlayMusic("zzl_7");
            }
            else if (teachStep == Teach_Step.Step_Ten)
            {
                showFinger(0);
                // A zero offset and a zero radius put the finger exactly on the point with no mask
                // opening; eff_tip_B is shown as well.
                SetFingerPos(Sdk.Tools.GetVector3(BY_GoldenMinerData.stepTenArea[0] / BY_GlobalData.ipad_scaleY, BY_GoldenMinerData.stepTenArea[1] / BY_GlobalData.ipad_scaleY),Vector3.zero,0f);

                Obj_Display.SetActive(false);
                Obj_Finger.SetActive(true);
                Finger_Area.gameObject.SetActive(true);

                eff_tip_B.SetActive(true);
                isVoice = false;
            }
            // The voiced steps (one, two, six, seven and nine) ignore taps for the next two
            // seconds.
            if (isVoice)
            {
                VoiceIn();
            }

            base.ShowUI(objEx);
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
            // Clears the statics so that code reading them no longer sees a tutorial once the
            // panel is gone.
            DoTeaching = false;
            AllowClick = false;
        }

        public void VoiceIn()
        {
            AllowClick = true;
            // Cancelling first restarts the two-second window from this call; otherwise an earlier
            // pending CanClick could end it sooner.
            CancelInvoke("CanClick");
            Invoke("CanClick", 2f);
        }

        public void CanClick()
        {
            AllowClick = false;
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_ClassicMinerTeach OnClick.goName =" + go.name);
            // A true value means the voice window is still running, so the tap is ignored.
            if (AllowClick)
            {
                return;
            }
            if (go == Obj_Effect.gameObject|| go == Area_boxCollider.gameObject) //点击的是手指
            {
                // Cleared for every step and set again by the steps that continue; steps three,
                // seven and ten do not set it here.
                DoTeaching = false;
                if (teachStep == Teach_Step.Step_One)
                {
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);
                    NextStep();
                }
                else if (teachStep == Teach_Step.Step_Two)
                {//开始游戏   
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);
                    // Called before NextStep, so step three's ShowUI, which reads
                    // UI_MinerChoiceProp.self, runs after the prop panel has been requested.
                    UI_MinerEntryAlert.self.EnterChoiceProp();
                    NextStep();
                }
                else if (teachStep == Teach_Step.Step_Three)
                {//面罩：道具选择
                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);
                    // Enters the game without NextStep, so teachStep stays at Step_Three; step
                    // eight does the same.
                    UI_MinerChoiceProp.self.EnterClassicMinerGame();
                }
                else if (teachStep == Teach_Step.Step_Four)
                {//地图
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);
                    UI_MinerMap.self.TeachOpenMapEntryAlert();
                    NextStep();
                }
                else if (teachStep == Teach_Step.Step_Five)
                {  //开始游戏
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);

                    UI_MinerEntryAlert.self.EnterChoiceProp();
                    NextStep();
                }
                else if (teachStep == Teach_Step.Step_Six)
                {//道具选择
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);
                    UI_MinerChoiceProp.self.TeachChoiceProp();
                    NextStep();
                }
                else if (teachStep == Teach_Step.Step_Seven)
                {//道具说明

                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);
                    NextStep();
                }
                else if (teachStep == Teach_Step.Step_Eight)
                {//游戏盘
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);
                    UI_MinerChoiceProp.self.EnterClassicMinerGame();
                }
                else if (teachStep == Teach_Step.Step_Nine)
                {//掉落金币
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_ClassicMinerTeach);
                    UI_RightActiveProp.self.TeachUseProp();
                    NextStep();
                }
                else if (teachStep == Teach_Step.Step_Ten)
                {//使用道具
                    // Destroys the panel rather than hiding it, which runs DestroyUI and resets
                    // the statics, and then launches the player.
                    UIManager.DestroyUI(UI_Id.UIId_ClassicMinerTeach);
                    BY_MinerGame.GetInstance().PlayerLaunch();
                }
            }
        }

        public void showFinger(int index)
        {
            Spr_Finger.gameObject.SetActive(false);
            Spr_Finger_lt.gameObject.SetActive(false);
            Spr_Finger_rt.gameObject.SetActive(false);
            Spr_Finger_ld.gameObject.SetActive(false);

            // All four sprites are hidden first so that exactly one shows; any index other than 0,
            // 1 or 2 selects Spr_Finger_ld.
            if (index == 0)
            {
                Spr_Finger.gameObject.SetActive(true);
            }
            else if (index == 1)
            {
                Spr_Finger_lt.gameObject.SetActive(true);
            }
            else if (index == 2)
            {
                Spr_Finger_rt.gameObject.SetActive(true);
            }
            else
            {
                Spr_Finger_ld.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 设置教学板子的新手手指位置.
        /// localPos - 相对于子母公司的偏移量.
        /// offsetPos - 手指的偏移.
        /// </summary>
        /// <param name="localPos"></param>
        public void SetFingerPos(Vector3 localPos , Vector3 offsetPos , float maskSize = 0)
        {
            Obj_Effect.transform.localPosition = localPos;
            // The mask is centred on the target itself; the finger offset is added only
            // afterwards.
            Vector3 maskPos = Obj_Effect.transform.localPosition;

            // 获得遮罩值.
            SetMaskPos(maskPos, maskSize);

            Obj_Effect.transform.localPosition += offsetPos;
        }


        public void SetFingerPos(Transform targetTrans, Vector3 offsetPos, float maskSize)
        {
            // Copies the target's world position, then reads it back in this panel's local space
            // as the mask centre before offsetting the finger.
            Obj_Effect.transform.position = targetTrans.position;
            Vector3 maskPos = Obj_Effect.transform.localPosition;
            Obj_Effect.transform.localPosition += offsetPos;

            SetMaskPos(maskPos, maskSize);
        }

        /// <summary>
        /// 设置遮罩信息.
        /// </summary>
        public void SetMaskPos(Vector3 maskPos, float maskSize)
        {
            float fTextureWidth = maskTex.width;
            float fTextureHeight = maskTex.height;
            // 作为遮罩的坐标.
            float centerX = (maskPos.x) / fTextureWidth + 0.5f;
            float centerY = (maskPos.y) / fTextureHeight + 0.5f;

            maskMat.SetFloat("_CenterX", centerX);
            maskMat.SetFloat("_CenterY", centerY);
            maskMat.SetFloat("_Radius1", maskSize);
        }

        public void NextStep()
        {
            StopMusic();
            // Adds one to the enum value; OnClick never calls this from step ten. Reopening with
            // null lets ShowUI keep the new value.
            teachStep = teachStep + 1;
            UIManager.OpenUI(UI_Id.UIId_ClassicMinerTeach, null);
        }

        public void PlayMusic(string musicNum)
        {
            curMusicNum = musicNum;
            MusicManage.PlayMusicByNum(musicNum, MusicManage.AudioSourceType.Type_Special_Teach);
        }

        public void StopMusic()
        {
            // Stops the clip only when the tutorial channel is playing, using the clip number
            // stored by PlayMusic.
            if (MusicManage.IsPlayingMusic(MusicManage.AudioSourceType.Type_Special_Teach))
            {
                MusicManage.StopSoundEffect(curMusicNum);
            }
        }
        /// <summary>
        /// 这个一般不开
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }
        }


        public enum Teach_Step
        {
            /// <summary>
            /// Values 1 to 10 are the step numbers that ShowUI casts from int and uses in the text
            /// key.
            /// </summary>
            Step_One = 1,//点击经典模式
            Step_Two = 2,//点击开始游戏
            Step_Three = 3,//道具选择
            Step_Four = 4,//点击地图
            Step_Five = 5,//点击开始游戏
            Step_Six = 6,//选择道具
            Step_Seven = 7,//道具说明
            Step_Eight = 8,//点击开始游戏
            Step_Nine = 9,//掉落金币
            Step_Ten = 10,//使用道具
        }

        public enum Teach_Type
        {
            Type_EnterGame,
            Type_IntoProp,
            Type_UseProp,
        }
    }
}
