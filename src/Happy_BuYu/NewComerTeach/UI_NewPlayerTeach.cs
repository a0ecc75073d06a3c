/*
 * Runs a nine-step new-player tutorial overlay for the fishing game's teaching scene. ShowUI sets
 * the caption, voice clip and scene state for the current teachStep. Three seconds later WaitEnd
 * places the tappable Finger_Area and lets taps through. OnClick and OnPress then act for that
 * step: firing at a target fish, unlocking the bet, locking a fish, auto fire or opening the
 * lottery, and usually hiding the panel. NextStep moves on by bumping teachStep and reopening this
 * same UI, and TeachFinish ends the tutorial. LoadFinish must be called before any tap is
 * accepted.
 */
namespace Happy_BuYu.NewComerTeach
{
    using UnityEngine;
    using UITool;
    using Sdk;
    using GlobalVO;

    /// <summary>
    /// Single tutorial panel reached through the static self, which is set in Awake and cleared in
    /// DestroyUI.
    /// </summary>
    public class UI_NewPlayerTeach : BY_BasePanel
    {
        #region members
        private const string TAG = "UI_NewPlayerTeach ";

        //===================================================================================================
        //==================================public==========================================================
        //===================================================================================================
        public UITexture Area_boxCollider;
        /// <summary>
        /// Values run 1 to 9 so that the byte cast gives the suffix of the text key "teach_login_N"
        /// and the clip "login_N". NextStep relies on them being consecutive.
        /// </summary>
        public enum Teach_Step 
        {
            Step_One = 1,
            Step_Two = 2,
            Step_Three = 3,
            Step_Four = 4,
            Step_Five = 5,
            Step_Six = 6,
            Step_Seven = 7,
            Step_Eight = 8,
            Step_Nine = 9,
        };
        /// <summary>
        /// Current step; ShowUI, WaitEnd, OnClick and OnPress all branch on it.
        /// </summary>
        public Teach_Step teachStep = Teach_Step.Step_One;

        //======================================================================================================
        //==========================private=====================================================================
        //======================================================================================================
        private  GameObject Obj_Display = null;
        private GameObject Obj_Finger = null;
        private GameObject Obj_Effect = null;
        private BoxCollider Finger_Area = null;
        public UILabel Lab_Content = null;
        /// <summary>
        /// Static so code outside the instance can read it. It is true while a step waits for the
        /// player and is cleared on taps and in ZutoStop.
        /// </summary>
        public static bool DoTeaching = false;
        public static bool AllowClick = false;
        /// <summary>
        /// Set only by LoadFinish; OnClick ignores every tap until then.
        /// </summary>
        private bool loadFinish = false;
        /// <summary>
        /// True from ShowUI or LoadFinish until WaitEnd runs about 3 s later; taps in that window
        /// are ignored.
        /// </summary>
        private bool waitTeach = false;
        /// <summary>
        /// 记录当前帧数
        /// </summary>
        int curFrame = 0;
        /// <summary>
        /// Set true only when step one ends in ZutoStop.
        /// </summary>
        public bool isStart = false;
        public bool doNext = false;
        /// <summary>
        /// Step eight needs two taps: the first opens the lottery and the second closes the panel.
        /// </summary>
        bool eightFirst = true;
        
        /// <summary>
        /// 记录子弹数量
        /// </summary>
        int curBullet = 0;
        int stepBullet = 0;
        #endregion
        #region interface
        public UI_NewPlayerTeach()
        {
        }

        public static UI_NewPlayerTeach self = null;
        /// <summary>
        /// self is assigned before base.Awake runs. The four children are found by exact name, and
        /// each chained lookup needs its child to exist.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();

            this.Obj_Display = this.transform.FindChild("Teach_Display").gameObject;
            this.Obj_Finger = this.transform.FindChild("Obj_Finger").gameObject;
            this.Obj_Effect = this.Obj_Finger.transform.FindChild("Obj_Effect").gameObject;
            this.Finger_Area = this.Obj_Finger.transform.FindChild("Finger_Area").GetComponent<BoxCollider>();
            AddClick(this.Finger_Area.gameObject);
        }

        /// <summary>
        /// Stops the narration channel so the voice does not keep playing once the panel is hidden.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            PokerCommon.Music.MusicManage.StopMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            this.Obj_Effect.SetActive(false);
            this.Obj_Display.SetActive(true);
            this.Obj_Display.transform.localPosition = Vector3.zero;
            this.Lab_Content.gameObject.SetActive(false);
            // For example, Step_Three gives the key "teach_login_3".
            this.Lab_Content.text = TextLib.GetText("teach_login_" + (byte)teachStep);
            this.Lab_Content.gameObject.SetActive(true);
          
            // Step one's voice is started in LoadFinish instead, once loading is done.
            if(teachStep != Teach_Step.Step_One)
            {
                // Stops the previous step's clip before starting this one; Step_Four stops
                // "login_3" and plays "login_4".
                PokerCommon.Music.MusicManage.StopSoundEffect("login_" + (byte)(teachStep-1));
                PokerCommon.Music.MusicManage.PlayMusicByNum("login_" + (byte)teachStep, PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);

                if(teachStep == Teach_Step.Step_Two)
                {
                    // The argument is how many seconds the background music stays lowered to 0.2
                    // volume (see MusicListener).
                    MusicListener(5);
                    this.Obj_Display.transform.localPosition = new Vector3(0, 70, 0);
                }
                else if(teachStep == Teach_Step.Step_Three)
                {
                    MusicListener(8);
                }
                else if (teachStep == Teach_Step.Step_Four)
                {
                   MusicListener(9);
                }
                else if( teachStep == Teach_Step.Step_Five)
                {
                   MusicListener(10);
                }
                else if ( teachStep == Teach_Step.Step_Six)
                {
                    MusicListener(4);
                }
                else if(teachStep == Teach_Step.Step_Seven)
                {
                    MusicListener(8);
                }
                else if (teachStep == Teach_Step.Step_Eight)
                {
                    MusicListener(4);
                }
                else if (teachStep == Teach_Step.Step_Nine)
                {
                    MusicListener(9);
                }
                
            }

            // Blocks taps until the WaitEnd invoke below has moved the hotspot into place.
            this.waitTeach = true;

            // Step nine finishes by itself after 10 s, unless a tap reaches OnClick first, which
            // cancels this timer.
            if(teachStep == Teach_Step.Step_Nine)
            {
                this.Invoke("TeachFinish", 10f);
            }
            else
            {
                DoTeaching = true;
              
                if (teachStep == Teach_Step.Step_Eight)
                {
                    // Step eight pauses the gun and stops auto fire and fish lock before the
                    // lottery is shown.
                    Teach_GunMediator.m_Instance.SetPauseFire(true);
                    Teach_GunMediator.m_Instance.SetAutoFire(false);
                    Teach_UIMediator.CreateInstance().m_operationPanel.StopLockFishAndAutoFire();
                }
                else if(teachStep == Teach_Step.Step_Seven)
                {
                    Teach_UIMediator.CreateInstance().m_operationPanel.StopLockFishAndAutoFire();
                    this.Obj_Effect.transform.FindChild("arrow_spr").gameObject.SetActive(true);
                    // Step seven closes itself after 6 s through ZutoStop; a tap cancels the timer
                    // and closes it at once.
                    this.Invoke("ZutoStop", 6);
                }
                else if(teachStep == Teach_Step.Step_Six)
                {
                    this.Obj_Effect.SetActive(true);
                    // The hotspot x and y are divided by ipad_scaleY, but its width and height are
                    // not. The caption is hidden so only the finger and effect show.
                    this.Obj_Finger.transform.localPosition = Tools.GetVector3(BY_NewComerTeachData.stepSixArea[0] / BY_GlobalData.ipad_scaleY, BY_NewComerTeachData.stepSixArea[1] / BY_GlobalData.ipad_scaleY, 0);
                    Finger_Area.size = Tools.GetVector3(BY_NewComerTeachData.stepSixArea[2], BY_NewComerTeachData.stepSixArea[3], 0);
                    this.Obj_Display.SetActive(false);
                    this.Obj_Effect.transform.FindChild("arrow_spr").gameObject.SetActive(false);
                }
            }
            //显示特效
            this.Invoke("WaitEnd", 3f);
        }

        /// <summary>
        /// Only taps on Finger_Area count, and only after LoadFinish and after WaitEnd has cleared
        /// waitTeach. DoTeaching is cleared first, and most branches set it back to true.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (go == this.Finger_Area.gameObject && waitTeach == false && loadFinish)
            {
                DoTeaching = false;

                // Tapping ends step one early, the same as its 8 s timer would.
                if (teachStep == Teach_Step.Step_One)
                {
                    this.CancelInvoke("ZutoStop");
                    ZutoStop();
                }
                else if(teachStep == Teach_Step.Step_Two)
                {
                    DoTeaching = true;
                    Teach_GunMediator.m_Instance.SetPauseFire(false);
                    // Fires at the looked-up fish, 30 units right of its auto-fire point. If there
                    // is no such fish, it fires at stepTwoArea offset from screen centre; with
                    // w_Screen 1280 and stepTwoArea[0] 100, x is 740.
                    Teach_FishBase fish = Teach_FishContain.m_instance.GetFishById(100001, 20);
                    if (fish != null)
                    {
                        Vector3 fishPositon = fish.GetAutoFirePosition();
                        fishPositon.x += 30;
                        Teach_GunMediator.m_Instance.m_gunContain.AtiveLaunch(fishPositon);
                    }
                    else
                    {
                        Teach_GunMediator.m_Instance.m_gunContain.AtiveLaunch(Tools.GetVector3(BY_NewComerTeachData.stepTwoArea[0] + BY_GlobalData.w_Screen / 2, BY_NewComerTeachData.stepTwoArea[1] + BY_GlobalData.h_Screen / 2, 0));
                    }
                    return;
                }
                else if(teachStep == Teach_Step.Step_Three)
                {
                    // Step three's tap does nothing more; the shot is fired on press in OnPress.
                    DoTeaching = true;
                    return;
                }
                else if(teachStep == Teach_Step.Step_Four)
                {
                    DoTeaching = true;
                    // Hides the panel before unlocking the bet.
                    UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
                    Teach_UIMediator.CreateInstance().m_lockBetPanel.HandleUnLockBet();
                    return;
                }
                else if(teachStep == Teach_Step.Step_Five)
                {
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
                    Teach_GunMediator.m_Instance.SetPauseFire(false);
                    Teach_UIMediator.CreateInstance().m_operationPanel.HandleLock();
                    // Step five moves straight on to step six, reopening the panel after the lock
                    // is triggered.
                    this.NextStep();
                    return;
                }
                else if(teachStep == Teach_Step.Step_Six)
                {
                    DoTeaching = true;
                    UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
                    Teach_GunMediator.m_Instance.SetPauseFire(false);
                    Teach_GunMediator.m_Instance.SetAutoFire(true);
                    // Step six turns on auto fire and hides the panel.
                    this.Obj_Effect.transform.FindChild("arrow_spr").gameObject.SetActive(true);
                    return;
                }
                else if(teachStep == Teach_Step.Step_Seven)
                {
                    this.CancelInvoke("ZutoStop");
                    ZutoStop();
                    return;
                }
                else if(teachStep == Teach_Step.Step_Eight)
                {
                    // First tap: pause, clear shots, open the lottery and move the hotspot to
                    // stepEightArea. It also sets panel depth 50 and disables Area_boxCollider.
                    // Second tap: re-enable the collider, hide, and go on in the lottery if it
                    // exists.
                    if(eightFirst)
                    {
                        DoTeaching = true;
                        Teach_GunMediator.m_Instance.SetPauseFire(true);
                        Teach_ShotContain.m_instance.ClearSelfShot();
                        Teach_UIMediator.CreateInstance().m_awardPoolPanel.HandleOpenLottery();
                        Obj_Finger.transform.localPosition = Tools.GetVector3(BY_NewComerTeachData.stepEightArea[0], BY_NewComerTeachData.stepEightArea[1], 0);
                        Finger_Area.size = Tools.GetVector3(BY_NewComerTeachData.stepEightArea[2], BY_NewComerTeachData.stepEightArea[3], 0);
                        Obj_Display.SetActive(false);
                        this.gameObject.GetComponent<UIPanel>().depth = 50;
                        Area_boxCollider.enabled = false;
                        eightFirst = false;
                    }
                    else
                    {
                        DoTeaching = false;
                        Area_boxCollider.enabled = true;
                        UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
                        if (Happy_BuYu.Lobby.UI_Lottery.self!= null)
                        {
                            Happy_BuYu.Lobby.UI_Lottery.self.HandleGoToChooseLottery();
                        }
                    }
                    return;
                }
                // Only steps one and nine reach here, since every other branch returns. Step nine
                // cancels its 10 s timer and finishes; step one hides the panel.
                if (teachStep >= Teach_Step.Step_Nine)
                {
                    this.CancelInvoke("TeachFinish");
                    this.TeachFinish();
                }
                else
                {
                    UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
                }
            }
        }

        /// <summary>
        /// Step three fires one shot each time Finger_Area is pressed down, aimed at the looked-up
        /// fish or else at stepThreeArea from screen centre.
        /// </summary>
        protected override void OnPress(GameObject go, bool state)
        {
            if (go == this.Finger_Area.gameObject && state && teachStep == Teach_Step.Step_Three)
            {
                DoTeaching = true;
                Teach_GunMediator.m_Instance.SetPauseFire(false);
                Teach_FishBase fish = Teach_FishContain.m_instance.GetFishById(100005, 1);
                if (fish != null)
                {
                    Vector3 fishPositon = fish.GetAutoFirePosition();
                    Teach_GunMediator.m_Instance.m_gunContain.AtiveLaunch(fishPositon);
                }
                else
                {
                    Teach_GunMediator.m_Instance.m_gunContain.AtiveLaunch(Tools.GetVector3(BY_NewComerTeachData.stepThreeArea[0] + BY_GlobalData.w_Screen / 2, BY_NewComerTeachData.stepThreeArea[1] + BY_GlobalData.h_Screen / 2, 0));
                }
            }
        }

        /// <summary>
        /// 计数帧数
        /// </summary>
        public void AddFrame()
        {
            // Called once per frame by outside code. With triggerFrame 300, every call from frame
            // 290 on pauses the gun and clears own shots. At exactly 300 it calls NextStep.
            // curFrame is never reset here, so the advance happens only once.
            this.curFrame += 1;
            if (this.curFrame >= BY_NewComerTeachData.triggerFrame - 10)
            {
                Teach_GunMediator.m_Instance.SetPauseFire(true);
                Teach_ShotContain.m_instance.ClearSelfShot();
            }

            if (this.curFrame == BY_NewComerTeachData.triggerFrame)
            {
                Teach_GunMediator.m_Instance.SetPauseFire(true);
                this.NextStep();
            }
        }

        /// <summary>
        /// Counts shots across calls and returns true from the 8th call on; curBullet is never
        /// reset in this class.
        /// </summary>
        public bool AddBullet()
        {
            curBullet += 1;
            if(curBullet >= 8)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as AddBullet but with a separate counter and a threshold of 6.
        /// </summary>
        public bool AddBullet2()
        {
            stepBullet += 1;
            if (stepBullet >= 6)
            {
                return true;
            }
            return false;
        }

        public int  GetBullet2()
        {
            return stepBullet;
        }
        public int GetBullet()
        {
            return curBullet;
        }
        /// <summary>
        /// Runs 3 s after ShowUI or LoadFinish. It shows the effect and sets the hotspot position
        /// and size for the step.
        /// </summary>
        private void WaitEnd()
        {
            this.Obj_Effect.SetActive(true);

            // Steps one, seven and nine get a centred 1600x1000 hotspot with no effect, so a tap
            // almost anywhere counts. Step nine also disables the Finger_Area collider.
            if (teachStep == Teach_Step.Step_One || teachStep == Teach_Step.Step_Seven || teachStep == Teach_Step.Step_Nine )
            {
                this.Obj_Finger.transform.localPosition = Vector3.zero;
                Finger_Area.size = Tools.GetVector3(1600f, 1000f, 0);

                this.Obj_Effect.SetActive(false);
            
                if (teachStep == Teach_Step.Step_Nine)
                {
                    Finger_Area.enabled = false;
                }
            }
            else if (teachStep == Teach_Step.Step_Two)
            {
                // Steps two and three scale position by ipad_scaleY. Steps four, five and eight
                // use the raw values, and step five adjusts y via SetIPadPosY on iPad only.
                this.Obj_Finger.transform.localPosition = Tools.GetVector3(BY_NewComerTeachData.stepTwoArea[0] / BY_GlobalData.ipad_scaleY, BY_NewComerTeachData.stepTwoArea[1] / BY_GlobalData.ipad_scaleY, 0);
                Finger_Area.size = Tools.GetVector3(BY_NewComerTeachData.stepTwoArea[2], BY_NewComerTeachData.stepTwoArea[3], 0);
            }
            else if (teachStep == Teach_Step.Step_Three)
            {
                this.Obj_Finger.transform.localPosition = Tools.GetVector3(BY_NewComerTeachData.stepThreeArea[0] / BY_GlobalData.ipad_scaleY, BY_NewComerTeachData.stepThreeArea[1] / BY_GlobalData.ipad_scaleY, 0);
                Finger_Area.size = Tools.GetVector3(BY_NewComerTeachData.stepThreeArea[2], BY_NewComerTeachData.stepThreeArea[3], 0);
                this.Obj_Display.SetActive(false);
            }
            else if (teachStep == Teach_Step.Step_Four)
            {
                this.Obj_Finger.transform.localPosition = Tools.GetVector3(BY_NewComerTeachData.stepFourArea[0], BY_NewComerTeachData.stepFourArea[1], 0);
                Finger_Area.size = Tools.GetVector3(BY_NewComerTeachData.stepFourArea[2], BY_NewComerTeachData.stepFourArea[3], 0);
            }
            else if (teachStep == Teach_Step.Step_Five)
            {
                this.Obj_Finger.transform.localPosition = Tools.GetVector3(BY_NewComerTeachData.stepFiveArea[0], BY_NewComerTeachData.stepFiveArea[1], 0);
                if (BY_GlobalData.isIPad)
                {
                    GameTools.SetIPadPosY(Obj_Finger.transform, 0);
                }
                Finger_Area.size = Tools.GetVector3(BY_NewComerTeachData.stepFiveArea[2], BY_NewComerTeachData.stepFiveArea[3], 0);
            }
            else if (teachStep == Teach_Step.Step_Eight)
            {
                // Step eight is placed with stepSevenArea, not stepEightArea, which OnClick uses
                // after the first tap.
                this.Obj_Finger.transform.localPosition = Tools.GetVector3(BY_NewComerTeachData.stepSevenArea[0], BY_NewComerTeachData.stepSevenArea[1], 0);
                Finger_Area.size = Tools.GetVector3(BY_NewComerTeachData.stepSevenArea[2], BY_NewComerTeachData.stepSevenArea[3], 0);
            }

            // Taps are accepted from here on.
            waitTeach = false;
        }

        /// <summary>
        /// Restarts the 3 s WaitEnd delay so it counts from the end of loading. It plays step one's
        /// voice with a 7 s duck, and schedules ZutoStop in 8 s whatever the step.
        /// </summary>
        public void LoadFinish()
        {
            Teach_GunMediator.m_Instance.SetPauseFire(true);
            loadFinish = true;
            this.waitTeach = true;
            this.CancelInvoke("WaitEnd");
            this.Invoke("WaitEnd", 3f);
            if (teachStep == Teach_Step.Step_One)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("login_" + (byte)teachStep, PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
                MusicListener(7);
                this.Lab_Content.gameObject.SetActive(false);
                this.Lab_Content.gameObject.SetActive(true);
            }

            this.Invoke("ZutoStop",8);
        }

        /// <summary>
        /// Ends a timed step: step one unpauses the gun and sets isStart, and step seven resumes
        /// lock and auto fire. It always clears DoTeaching and hides the panel.
        /// </summary>
        private void ZutoStop()
        {
            DoTeaching = false;
            
            if (teachStep == Teach_Step.Step_One)
            {
                Teach_GunMediator.m_Instance.SetPauseFire(false);
                isStart = true;
            }
            else if(teachStep == Teach_Step.Step_Seven)
            {
                Teach_UIMediator.CreateInstance().m_operationPanel.PlayLoackFishAndAutoFire();
                Teach_GunMediator.m_Instance.SetPauseFire(false);
            }
            UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
        }

        /// <summary>
        /// Clears own shots, then increments the step and reopens the panel so ShowUI runs for the
        /// new step. There is no upper bound check here.
        /// </summary>
        public void NextStep()
        {
            Teach_ShotContain.m_instance.ClearSelfShot();
            this.teachStep = (Teach_Step)((int)this.teachStep + 1);
            UIManager.OpenUI(UI_Id.UIId_NewPlayerTeach);//新手教学说明
        }

        /// <summary>
        /// Tells the login panel the tutorial is over, if it exists, then pauses the gun and
        /// destroys this UI, which also clears self.
        /// </summary>
        public void TeachFinish()
        {
            if (UI_LoginBase.self != null)
            {
                UI_LoginBase.self.CallBack_Cancel_NewPlayerTeach();
            }
            Teach_GunMediator.m_Instance.SetPauseFire(true);
            UIManager.DestroyUI(UI_Id.UIId_NewPlayerTeach);
        }

        /// <summary>
        /// true restores background music to full volume 1.0; false lowers it to 0.2.
        /// </summary>
        private void MusicVolumeControl( bool isReset = true)
        {
            if (isReset)
            {
                PokerCommon.Music.MusicManage.ChangeMusicVolum(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic, 1.0f);
            }
            else
            {
                PokerCommon.Music.MusicManage.ChangeMusicVolum(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic, 0.2f);
            }
        }

        /// <summary>
        /// 监听音乐
        /// </summary>
        private void MusicListener(byte time)
        {
            // Cancelling first keeps only the latest timer. MusicListener(8) holds the background
            // at 0.2 for 8 s, then MusicFinish restores 1.0.
            this.CancelInvoke("MusicFinish");
            PokerCommon.Music.MusicManage.ResumeMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
            MusicVolumeControl(false);
            this.Invoke("MusicFinish", time);
        }

        /// <summary>
        /// 监听结束
        /// </summary>
        private void MusicFinish()
        {
            // Restores background music volume once narration time is up.
            MusicVolumeControl();
        }
        /// <summary>
        /// Clears the static self so a later lookup does not reach a destroyed panel.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }
        #endregion
    }
}
