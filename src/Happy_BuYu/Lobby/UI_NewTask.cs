/*
 * Runs the in-game novice task panel: a compact strip shows the current task's target fish,
 * progress and reward, and a second panel lists every task with its state. Open_newTaskUI decides
 * whether the panel may open. ShowUI restores the saved task number and progress from PlayerPrefs,
 * then either moves to the next task or adds progress and calls UpdateInfo, which redraws the
 * strip and rebuilds the list through RefreshInfo and SetListItemInfo. EnterIntoNextTask records
 * the finished task number in BY_GlobalData.newTaskFinishMaxNum and writes the task number and
 * progress back to PlayerPrefs. The statics isHaveGain and getAward_limitLow carry state to
 * SendGetAward, SendGetAward02 and HandleInfoRes, which report the finished range and grant the
 * rewards of tasks above getAward_limitLow up to that maximum.
 */
using PokerCommon.BaseBusiness;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Game;
using PokerCommon.Model.Msg;
using System.Runtime.InteropServices;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_NewTask : BY_BasePanel
    {
        private const string TAG = "UI_NewTask ";

        /// <summary>
        /// Set in Awake and cleared in DestroyUI, so it is non-null only while a panel instance
        /// exists.
        /// </summary>
        public static UI_NewTask self;

        /** ====================================== 第一界面 ====================================== **/
        //任务角鱼的图标
        private UISprite spr_fishIcon;
        //任务右边数字--动画
        private Animation lab_Anim;
        /// <summary>
        /// Cached in ShowUI so UpdateInfo can rewind the switch animation to time 0 before it plays
        /// it again.
        /// </summary>
        private AnimationState animState;
        //任务当前进度值
        private UILabel lab_1;
        private UILabel lab_2;
        //任务最大进度值
        public UILabel lab_maxCount;
        //任务奖励的图标
        private UISprite spr_awardIcon;
        //任务奖励的数量
        private UILabel lab_awardCount;
        //如果奖励为空--跑马灯抽奖提示文本
        private UILabel lab_award02;

        //以下为其它变量
        private NTask task;
        //是否有领取过
        private static bool isHaveGain = false;

        /// <summary>
        /// Particle object under the progress label; UpdateInfo turns it off and on again to
        /// restart it on each animated progress change.
        /// </summary>
        private GameObject lizi_1;




        /** ====================================== 第二界面 ====================================== **/
        
        public UISprite spr_taskNum;
        public UISprite spr_taskNum02;
        public UISprite spr_taskNum03;

        //第二个界面控件
        private GameObject panel_Second;
        public UITable table;
        private Transform tm_table;
        public UISprite spr_Clone;
        public UIScrollView listView;
        public UILabel tf_click;
        public UIButton btn_close;
        //任务图标
        public UISprite zi_xsrw;
        public UISprite zi_xsrw_zi;
        public UISprite spr_zi_L_zi;
        public UISprite spr_zi_R_zi;

        //狙击鱼 描述文本
        public UILabel lab_jianzhou_di_jl;
        public UISprite spr_Top_libpic;

        public UILabel lab_state01;
        public UILabel lab_state02;

        public MeshRenderer start_sg;

        public UILabel lab_top_gunInfo;


        /** ====================================== 第三界面 ====================================== **/
       

        public UISprite spr_award_1;
        public UILabel lab_award_1;
        public UISprite spr_fish_1;
        public UILabel lab_fish_1;

        public UISprite fish_MB;
        public UISprite award_JL;

        //=================================
        public UISprite spr_award_2;
        public UISprite spr_fish_2;
        public UILabel lab_fish_2;

        //=================================
		public UISprite spr_bei;

        //==========================================================
        /// <summary>
        /// 底注 达到时停止任务
        /// </summary>
        private static int advancTaskNum = 706;
        /// <summary>
        /// Returns false when the global params are not BY_GameGlobalParam. It also returns false
        /// when every task is already finished, when the room is a fast match, daily or grand prix
        /// room, or when BaseGameLogic.isLogicGameSussess is false. In that second group of cases
        /// the fish scene task display is asked to open instead. Only when all of these pass does
        /// it return true.
        /// </summary>
        public static bool isOpen_newTask()
        {
            if (GDUtil.globalParams as BY_GameGlobalParam == null)
            {
                return false;
            }

            // Finished when the highest finished task number has reached GetTaskMaxNum; for
            // example, with a maximum of 10 and newTaskFinishMaxNum of 10, the panel stays closed.
            if (NewTask.GetTaskMaxNum() <= BY_GlobalData.newTaskFinishMaxNum
                || (GDUtil.globalParams as BY_GameGlobalParam).m_bIsFastMatchRoom
                || (GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom
                || (GDUtil.globalParams as BY_GameGlobalParam).m_bIsGrandPrixRoom
                || !BaseGameLogic.isLogicGameSussess)
            {
                UI_ShowGameTask.Open_ShowGameTaskUI();
                return false;
            }
            return true;
        }

        /**
         * 打开界面
         * */
        public static void Open_newTaskUI()
        {
            if (!isOpen_newTask())
            {
                return;
            }

            // A second gate, so the panel also stays closed in the room-type-1 case once the
            // current task reaches advancTaskNum.
            if (CheckIsXinShouRoomLimit())
            {
                return;
            }
            // Each opening starts with nothing claimed, so SendGetAward sends only if this session
            // finishes a task or ShowUI finds a higher saved task number.
            isHaveGain = false;
            // Rewards granted later in HandleInfoRes cover only tasks numbered above the finished
            // maximum at the moment the panel opened.
            getAward_limitLow = BY_GlobalData.newTaskFinishMaxNum;
            UIManager.OpenUI(UI_Id.UIId_NewTask, null, 0f, 0f);
        }

        /// <summary>
        /// True only when BY_AwardPoolPanel.noMoney_roomType is 1 and the current task number is at
        /// least advancTaskNum; for example, task 706 in room type 1 gives true, and any task in
        /// another room type gives false.
        /// </summary>
        public static bool CheckIsXinShouRoomLimit()
        {
            //n号场用于新手场，只开到50W底注
            if (BY_AwardPoolPanel.noMoney_roomType == 1 && NewTask.GetCurNTask().num >= advancTaskNum)
            {
                return true;
            }
            return false;
        }


        /**
         * 继承方法
         */
        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        /// <summary>
        /// Clears the static reference after the base teardown and then hands the corner over to
        /// the fish scene task display.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
            //显示狙击鱼
            UI_ShowGameTask.Open_ShowGameTaskUI();
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            //对齐新新房间右上角
            if (BY_GlobalData.isIPad)
            {
                const int OFFSET = 360;//横屏手机0(鱼池外0) 竖屏手机150 iPad 360
                // The parent scale is a float, so the division is a float. With a parent y scale
                // of 0.8 the panel moves up by 360/0.8 − 360 = 90, and with a scale of 1 it does
                // not move.
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + OFFSET / this.transform.parent.localScale.y - OFFSET, this.transform.localPosition.z);
            }

            this.spr_fishIcon = this.transform.FindChild("top/jianzhou_di/renwu/fish_all/fish/Sprite").GetComponent<UISprite>();
            this.lab_Anim = this.transform.FindChild("top/jianzhou_di/renwu/fish_all/lab_lab").GetComponent<Animation>();
            // The state is looked up by name, so the Animation on lab_lab must contain a clip with
            // this exact name.
            this.animState = this.lab_Anim["eff_xsrw_zi_qiehuan"];
            this.lab_1 = this.transform.FindChild("top/jianzhou_di/renwu/fish_all/lab_lab/1").GetComponent<UILabel>();
            this.lab_2 = this.transform.FindChild("top/jianzhou_di/renwu/fish_all/lab_lab/2").GetComponent<UILabel>();
            this.lizi_1 = transform.FindChild("top/jianzhou_di/renwu/fish_all/lab_lab/lizi_1").gameObject;
            this.spr_awardIcon = this.transform.FindChild("top/jianzhou_di/renwu/JL/Sprite").GetComponent<UISprite>();
            this.lab_awardCount = this.transform.FindChild("top/jianzhou_di/renwu/JL/Label").GetComponent<UILabel>();
            this.lab_award02 = this.transform.FindChild("top/jianzhou_di/renwu/JL/lab_award02").GetComponent<UILabel>();
            this.fish_MB = this.transform.FindChild("MB").GetComponent<UISprite>();
            this.award_JL = this.transform.FindChild("JL").GetComponent<UISprite>();
            
            
            // The key is the save prefix joined with the user id, so each account keeps its own
            // saved task number; it reads 0 when nothing was saved.
            int fintishMaxNum = PlayerPrefs.GetInt(NewTask.save_NewTask_num + BY_GlobalData.m_iUserId);
            
            //第10条或是后面的所有任务后台不存储 一领取则 fintishMaxNum > GlobalData.newTaskFinishMaxNum-1 这时取出从当前所能显示任务开始执行
            if (BY_GlobalData.newTaskFinishMaxNum < fintishMaxNum)
            {
                // A locally saved task number above the known finished maximum counts as a claim,
                // so SendGetAward will report it.
                isHaveGain = true;
            }

            if (fintishMaxNum > BY_GlobalData.newTaskFinishMaxNum)
            {
                // Raises the global finished maximum from the local number through NewTask, so
                // GetCurNTask on the next line points past the tasks that are already done.
                BY_GlobalData.newTaskFinishMaxNum = NewTask.GetNewTaskFinishMaxNumByReadLocalNum(fintishMaxNum);
            }

            this.task = NewTask.GetCurNTask();

            
            // Only the two large number sprites are set here; UpdateInfo sets these again together
            // with the small spr_taskNum.
            GameTools.SetPicUISprite(spr_taskNum02, "by_xsrw_d" + task.GetOrderNum(), false);
            GameTools.SetPicUISprite(spr_taskNum03, "by_xsrw_d" + task.GetOrderNum(), false);

            //第二个界面创建复制
            panel_Second = transform.FindChild("Panel_second").gameObject;
            
            this.tm_table = table.transform;
            // Draws the list one depth above the second panel so its rows render on top of that
            // panel's background.
            this.listView.GetComponent<UIPanel>().depth = panel_Second.GetComponent<UIPanel>().depth + 1;
            

            // Progress is restored from PlayerPrefs after the current task is chosen, so it
            // applies to that task; a missing key gives 0.
            this.task.progress = PlayerPrefs.GetInt(NewTask.save_NewTask_count + BY_GlobalData.m_iUserId);

			//begin 猎鲨人狙击鱼=====================================
            if(start_sg==null)
            {
                // Looked up only when the field was not assigned in the inspector.
                start_sg = transform.FindChild("XSRW/zi_L/start_sg").GetComponent<MeshRenderer>();
            }

           // Reading .material gives this renderer its own material instance, so the texture
           // change below does not alter the shared material of other renderers.
           Material material =  start_sg.material;
           // Tasks below advancTaskNum use the first set of logos, title and glow texture, and
           // later tasks use the second set; for example, task 705 uses the first set and task 706
           // the second.
           if(task.num < advancTaskNum)
           {
                //狙击鱼
                GameTools.SetPicUISprite(zi_xsrw, "by_xsrw_logos", true);
                GameTools.SetPicUISprite(zi_xsrw_zi, "by_xsrw_logos", true);
                GameTools.SetPicUISprite(spr_zi_L_zi, "by_xsrw_logod", true);
                GameTools.SetPicUISprite(spr_zi_R_zi, "by_xsrw_logod", true);
                GameTools.SetPicUISprite(spr_Top_libpic, "by_xsrw_title", true);

                Texture texture = PicLib.GetUITextureByNum("by_xsrw_logod_m");
                material.SetTexture("_MainTex",texture); 
           }
           else
           {
               //猎鲨人
               GameTools.SetPicUISprite(zi_xsrw, "by_xsrw_logos3", true);
                GameTools.SetPicUISprite(zi_xsrw_zi, "by_xsrw_logos3", true);
                GameTools.SetPicUISprite(spr_zi_L_zi, "by_xsrw_logo3", true);
                GameTools.SetPicUISprite(spr_zi_R_zi, "by_xsrw_logo3", true);
                GameTools.SetPicUISprite(spr_Top_libpic, "by_xsrw_title2", true);



                Texture texture = PicLib.GetUITextureByNum("by_xsrw_logod_m_2");
                material.SetTexture("_MainTex", texture); 
           }
// end 猎鲨人狙击鱼=====================================

            this.LabReadMoreFormLib();
            
            // Saved progress that already meets the goal means the task was done before the panel
            // opened, so it is closed at once and the next task is loaded.
            if (task.progress >= task.GetMaxProgress())
            {
                //新手任务--炮手次数不够直接推送下一关任务
                base.gameObject.SetActive(true);
                // The panel is made active first so EnterIntoNextTask can update its widgets.
                this.EnterIntoNextTask();
            }
            else
            {
                //炮手本局开火发射次数判断
                BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
                // Requires GDUtil.myPlay to be a BY_GamePlayerNode, because the cast result is
                // used without a null check. One progress step is counted against the player's
                // current maximum bet value.
                NewTask.AddProgress(myPlayer.m_iCurMaxBetValue, 1);
                this.UpdateInfo(false);

                this.PlayFishIconAnim();
            }
        }


        /// <summary>
        /// Opens the reward popup half a second later through Unity's Invoke, by method name, so
        /// InvokeAddProgress02 must keep that exact name.
        /// </summary>
        public void InvokeAddProgress()
        {
            this.Invoke("InvokeAddProgress02", 0.5f);
        }
        /// <summary>
        /// An award type of -1 opens the alternative award UI with no arguments. Any other type
        /// passes the second string of the goods info for that id, followed by the count as text.
        /// </summary>
        public void InvokeAddProgress02()
        {
            int[] awardArr = task.awardArr;
            if (awardArr[0] == -1)
            {
                UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI06, null, 0f, 0f);
            }
            else
            {
                UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI, new object[] { GameTools.GetGoodsInfoStrArrByNumId(awardArr[0])[1], awardArr[1].ToString(), null }, 0f, 0f);
            }
        }
        /**
         * 点击
         */
        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name);
            // Only the close button and the tf_click label are handled; the first hides the task
            // list panel and the second shows it.
            if (go == btn_close.gameObject)
            {
                panel_Second.SetActive(false);
            }
            else if (go == tf_click.gameObject)
            {
                panel_Second.SetActive(true);
            }

        }

        /** ====================================== 方法 ====================================== **/
        /**
         * 更新任务数据
         */
        public void UpdateInfo(bool isPlayAnim)
        {
            // spr_fishIcon is found only in ShowUI, so calls that come before the panel was shown
            // do nothing.
            if (this.spr_fishIcon == null)
            {
                return;
            }
            // Always re-reads the current task, so after EnterIntoNextTask raises the finished
            // maximum the strip shows the next task.
            task = NewTask.GetCurNTask();

            GameTools.SetPicUISprite(spr_taskNum, "by_xsrw_s" + task.GetOrderNum(), false);
            GameTools.SetPicUISprite(spr_taskNum02, "by_xsrw_d" + task.GetOrderNum(), false);
            GameTools.SetPicUISprite(spr_taskNum03, "by_xsrw_d" + task.GetOrderNum(), false);
            
            int fishNum = task.GetFirstFishNum();
            int maxProgress = task.GetMaxProgress();
            int awardType = task.awardArr[0];

            // Tasks with condition type 17 show a fixed icon and the task's info text instead of a
            // fish head and the max count.
            if (task.GetConditionType() == 17)
            {
                GameTools.SetPicUISprite(this.spr_fishIcon, "by_fight_freedom_btn_outload_bg1", true);
                this.lab_maxCount.transform.parent.gameObject.SetActive(false);

                lab_top_gunInfo.gameObject.SetActive(true);
                lab_top_gunInfo.text = task.GetInfo();
            }
            else
            {
                // The fish head code comes from the first fish number of the task.
                GameTools.SetPicUISprite(this.spr_fishIcon, GetIconStr(fishNum), true);

                this.lab_maxCount.transform.parent.gameObject.SetActive(true);
                lab_top_gunInfo.gameObject.SetActive(false);
            }
            
            // Resets the icon to half scale on every update.
            this.spr_fishIcon.transform.localScale = Vector3.one * 0.5f;
            this.lab_maxCount.text = maxProgress + "";

            this.lab_1.text = task.progress + "";
            this.lab_2.text = task.progress + "";
            

            //启用显示
            this.spr_awardIcon.gameObject.SetActive(true);
            this.lab_awardCount.gameObject.SetActive(true);
            this.lab_award02.gameObject.SetActive(false);
            
            // An award type of -1 hides the icon and count and shows the text entry alert_589
            // instead. Type 0 formats its count with TranslateValueToStr03, and every other type
            // shows the raw number.
            if (awardType == -1)
            {
                this.lab_award02.text = TextLib.GetText("alert_589");
                this.spr_awardIcon.gameObject.SetActive(false);
                this.lab_awardCount.gameObject.SetActive(false);
                this.lab_award02.gameObject.SetActive(true);
            }
            else if (awardType == 0)
            {
                //礼券
                int awardCount = task.awardArr[1];

                GameTools.SetPicUISprite(this.spr_awardIcon, "prop_" + awardType, false);
                // Only award type 0 formats its amount; other types print the count as it is.
                this.lab_awardCount.text = Sdk.Tools.TranslateValueToStr03(awardCount);
            }
            else
            {
                int awardCount = task.awardArr[1];

                GameTools.SetPicUISprite(this.spr_awardIcon, "prop_" + awardType, false);

                this.lab_awardCount.text = awardCount + "";
            }

            // With animation on, lab_1 is set one step back while lab_2 keeps the new value, so
            // the switch clip goes from old to new. For example, progress 7 shows 6 then 7.
            if (isPlayAnim)
            {
                // This overrides the text set just above, so it must come after that assignment.
                this.lab_1.text = (task.progress - 1) + "";
                this.lab_Anim.enabled = true;
                this.animState.time = 0;
                this.lab_Anim.Play("eff_xsrw_zi_qiehuan");
                this.lizi_1.SetActive(false);
                this.lizi_1.SetActive(true);
            }
            // Every update also rebuilds the whole list, which keeps the row states in step with
            // the current task.
            RefreshInfo();
        }

        private string GetIconStr(int fishType)
        {
            return BY_FishProfiles.GetFishHeadCodeByFishType(fishType);
        }
        /**
         * countdown      结束时回调
         */
        private void ShowAwardUIByCountDown()
        {
            // Unlike InvokeAddProgress02, this has no -1 branch and always looks up goods info for
            // awardArr[0].
            int[] awardArr = task.awardArr;
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI, new object[] { GameTools.GetGoodsInfoStrArrByNumId(awardArr[0])[1], awardArr[1] + "", null }, 0f, 0f);
            return;
        }

        /// <summary>
        /// A no-argument entry point that calls EnterIntoNextTask with isFinish set, so the icon
        /// animation plays and the panel is re-activated.
        /// </summary>
        public void CallBack_EnterIntoNextTask()
        {

            this.EnterIntoNextTask(true);
        }
        /**
         * 进入下一个任务
         */
        public void EnterIntoNextTask(bool isFinish = false)
        {
            // Marks the current task as finished by storing its number as the highest finished
            // number. This must run before UpdateInfo so that GetCurNTask moves on to the next
            // task.
            BY_GlobalData.newTaskFinishMaxNum = NewTask.GetCurNTask().num;
            //打开后任务有一个已领取
            isHaveGain = true;

            // Once the last task is finished, or the room-type-1 limit is reached, the panel is
            // destroyed and nothing is saved.
            if (NewTask.GetTaskMaxNum() <= BY_GlobalData.newTaskFinishMaxNum)
            {
                UIManager.DestroyUI(UI_Id.UIId_NewTask);
                return;
            }

            // The same room limit check as on opening, applied to the task that is now current.
            if (CheckIsXinShouRoomLimit())
            {
                   UIManager.DestroyUI(UI_Id.UIId_NewTask);
                   return;
            }
            //炮手本局开火发射次数判断
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            // Starts the new task with one progress step at the current maximum bet, as ShowUI
            // does.
            NewTask.AddProgress(myPlayer.m_iCurMaxBetValue, 1);
            this.UpdateInfo(false);
            
            // Saves the new task number and its progress under the per-user keys; ShowUI and
            // SendGetAward02 read these back.
            UnityEngine.PlayerPrefs.SetInt(NewTask.save_NewTask_num + BY_GlobalData.m_iUserId, task.num);
            UnityEngine.PlayerPrefs.SetInt(NewTask.save_NewTask_count + BY_GlobalData.m_iUserId, task.progress);
            UnityEngine.PlayerPrefs.Save();

            // Only the callback path plays the reward and fish animation; the call from ShowUI
            // leaves that to ShowUI.
            if (isFinish)
            {
                this.PlayFishIconAnim();
                
                // Turning the panel off and on again re-runs Unity's disable and enable handling
                // on it and its children.
                base.gameObject.SetActive(false);
                base.gameObject.SetActive(true);
            }
        }
        /**
         * 任务鱼播图标动画效果
         * */
        private void PlayFishIconAnim()
        {
            // The visibility setup is skipped when the award array is null. The copy and tween
            // steps below still run in that case.
            int[] awardArr = task.GetAwardArr();
            if (awardArr != null)
            {
                // An award type of -1 shows the second award sprite and the second fish sprite
                // with the max progress text, and hides the first award and fish widgets.
                if (awardArr[0] == -1)
                {
                    spr_award_1.gameObject.SetActive(false);
                    lab_award_1.gameObject.SetActive(false);

                    spr_award_2.gameObject.SetActive(true);
                    spr_fish_2.gameObject.SetActive(true);

                    spr_fish_1.gameObject.SetActive(false);
                    lab_fish_1.gameObject.SetActive(false);

                    lab_fish_2.text = task.GetMaxProgress() + "";
                }
                else
                {
                    spr_award_1.gameObject.SetActive(true);
                    lab_award_1.gameObject.SetActive(true);

                    spr_award_2.gameObject.SetActive(false);
                    spr_fish_2.gameObject.SetActive(false);

                    spr_fish_1.gameObject.SetActive(true);
                    lab_fish_1.gameObject.SetActive(true);

                    // For condition type 17 the second fish sprite replaces the first even when a
                    // real award exists, with the max progress as its text.
                    if (task.GetConditionType() == 17)
                    {
                        spr_fish_2.gameObject.SetActive(true);

                        spr_fish_1.gameObject.SetActive(false);
                        lab_fish_1.gameObject.SetActive(false);

                        lab_fish_2.text = task.GetMaxProgress() + "";
                    }
                    else
                    {
                        spr_fish_2.gameObject.SetActive(false);

                        spr_fish_1.gameObject.SetActive(true);
                        lab_fish_1.gameObject.SetActive(true);
                    }

                }
            }
            //鱼播动画
            spr_fish_1.atlas = spr_fishIcon.atlas;
            // Copies the strip's current icon and max count, so UpdateInfo must have run before
            // this for the animation to show the current task.
            spr_fish_1.spriteName = spr_fishIcon.spriteName;
            lab_fish_1.text = lab_maxCount.text;
            // Alpha is set to 1 and the tween is reset, so each call fades from fully visible
            // again.
            fish_MB.alpha = 1;
            TweenAlpha ta = fish_MB.GetComponent<TweenAlpha>();
            ta.enabled = true;
            ta.ResetToBeginning();

            //显示
            spr_award_1.spriteName = spr_awardIcon.spriteName;
            // The award copy is forced to 180 by 180 whatever size the strip icon has.
            spr_award_1.width = 180;
            spr_award_1.height = 180;
            lab_award_1.text = lab_awardCount.text;

            //动画
            award_JL.alpha = 1;
            // The award overlay fades by the same reset-and-enable steps as the fish overlay.
            ta = award_JL.GetComponent<TweenAlpha>();
            ta.enabled = true;
            ta.ResetToBeginning();


        }



        /********************第二个界面***********************/
        private void RefreshInfo()
        {
            // Clears the old rows first, so repeated calls do not stack duplicates.
            Sdk.Tools.DestroyChild(tm_table);

            //创建
            for (int i = 0; i < NewTask.m_listNewTask.Count; i++)
            {
                // This local task shadows the field; the loop uses the list entry, while the limit
                // check reads the current task.
                Task task = NewTask.m_listNewTask[i];
                // The check depends only on the current task, so when the room-type-1 limit is
                // reached the list is left empty.
                if (CheckIsXinShouRoomLimit())
                {
                   
                    break;
                }
                // The template is cloned under the table and activated, since the template itself
                // may be inactive.
                GameObject clone = Sdk.Tools.Instantiate(spr_Clone.gameObject, tm_table, Vector3.zero, Vector3.one);
                clone.SetActive(true);
                Transform cloneTM = clone.transform;
                // Rows are 110 units apart; for example, row 3 starts at y = −330, and the table
                // then repositions them.
                cloneTM.localPosition = new Vector3(363f, -110 * i, 0);
                SetListItemInfo(cloneTM, task);
            }
            // Setting repositionNow makes the table lay the rows out again.
            this.table.repositionNow = true;
            // Springs the list to y = 31 with a strength of 100, which resets the scroll position
            // after a rebuild.
            SpringPanel.Begin(listView.gameObject, new Vector3(0, 31, 0), 100);
            GameTools.SetUIScrollViewScroll(this.listView, this.tm_table, 4);
        }


        /// <summary>
        /// Fills one cloned row from a task: progress bar and text, reward icon or text, fish icon
        /// and a state label. Each list entry must be an NTask, because it is cast to one below.
        /// </summary>
        private void SetListItemInfo(Transform tm, Task t)
        {
            UISprite spr_tag = tm.FindChild("spr_tag").GetComponent<UISprite>();//任务图标
            UILabel lab_info = tm.FindChild("lab_info").GetComponent<UILabel>();
            UISprite spr_bar = tm.FindChild("spr_barBg/spr_bar").GetComponent<UISprite>();//进入条
            UILabel lab_progress = tm.FindChild("spr_barBg/lab_progress").GetComponent<UILabel>();//进度文本
            UISprite spr_awardIcon = tm.FindChild("spr_award").GetComponent<UISprite>();//奖励图标
            UILabel lab_awardCount = tm.FindChild("spr_award/lab_count").GetComponent<UILabel>();//奖励个数
            UILabel lab_award02 = tm.FindChild("lab_award").GetComponent<UILabel>();//奖励为空
            GameObject spr_state = tm.FindChild("spr_state").gameObject;
            GameObject lab_state01 = tm.FindChild("lab_state01").gameObject;
            GameObject lab_state02 = tm.FindChild("lab_state02").gameObject;//当前

            spr_state.SetActive(false);
            lab_state01.SetActive(false);
            lab_state02.SetActive(false);

            lab_info.text = t.GetInfo();
            // A float ratio of progress to goal; for example, 3 of 60 gives 0.05.
            float progress = (float)t.progress / (float)t.GetMaxProgress();
            // Small nonzero values are raised so some bar shows; for example, 1 of 50 gives 0.02,
            // which becomes 0.05.
            if (progress > 0 && progress < 0.05f)
            {
                progress = 0.05f;
            }
            // Nearly full values are capped so an unfinished bar still looks unfinished; for
            // example, 49 of 50 gives 0.98, which becomes 0.96. Exactly 0 and 1 are left as they
            // are.
            if (progress > 0.96 && progress < 1)
            {
                progress = 0.96f;
            }
            spr_bar.fillAmount = progress;

			// Limited tasks of type fishNum1 format both numbers with TranslateValueToStr02; all
			// other tasks print the raw values.
			if (t.taskType == TaskType.isLimited && t.type == TaskType.fishNum1 ) 
			{
				lab_progress.text = Sdk.Tools.TranslateValueToStr02(t.progress) + "/" + Sdk.Tools.TranslateValueToStr02(t.GetMaxProgress());
				
			}
			else
			{
				lab_progress.text = t.progress + "/" + t.GetMaxProgress();
			}


            int[] awardArr = t.GetAwardArr();
            // An award id of -1 hides the icon and shows the text entry alert_589. Otherwise the
            // goods icon and count are shown, with id 51 sized 66 by 51 and all others 66 by 66.
            if (awardArr[0] == -1)
            {
                spr_awardIcon.gameObject.SetActive(false);
                lab_award02.text = TextLib.GetText("alert_589");
                lab_award02.gameObject.SetActive(true);
            }
            else
            {
                spr_awardIcon.gameObject.SetActive(true);
                GameTools.SetGoodsIconUISprite(spr_awardIcon, awardArr[0], false);
                lab_awardCount.text = awardArr[1] + "";
                lab_award02.gameObject.SetActive(false);

                Vector3 v3 = new Vector3();
                v3.x = 148;v3.z = 0;
                // Id 51 gets a shorter icon height than the other goods.
                if (awardArr[0] == 51)
                {
                    spr_awardIcon.width = 66; spr_awardIcon.height = 51;
                    v3.y = 18;
                    spr_awardIcon.transform.localPosition = v3;
                }
                else
                {
                    spr_awardIcon.width = 66; spr_awardIcon.height = 66;
                    v3.y =8;
                    spr_awardIcon.transform.localPosition = v3;
                }
            }
            // The final icon height depends on the award: type 0 goes to y 18, other real awards
            // to y 11, and -1 keeps its current position. The x and z values set above are kept.
            Vector3 v3t = new Vector3();
            v3t.x = spr_awardIcon.transform.localPosition.x;
            v3t.z = spr_awardIcon.transform.localPosition.z;
            if (awardArr[0] == -1)
            {
                v3t.y = spr_awardIcon.transform.localPosition.y;
            }
            else if (awardArr[0] == 0)
            {
                v3t.y = 18;
            }
            else
            {
                v3t.y = 11;
            }
            spr_awardIcon.transform.localPosition = v3t;

            //鱼
            NTask task = (NTask)t;
            // Condition type 17 uses the fixed icon at 0.8 scale; other tasks use the first fish's
            // head at 0.6 scale.
            if (task.GetConditionType() == 17)
            {
                GameTools.SetPicUISprite(spr_tag, "by_fight_freedom_btn_outload_bg1", true);
                spr_tag.transform.localScale = Vector3.one * 0.8f;
            }
            else
            {
                GameTools.SetPicUISprite(spr_tag, GetIconStr(task.GetFirstFishNum()), true);
                spr_tag.transform.localScale = Vector3.one * 0.6f;
            }

            //背景
            UISprite bg = tm.GetComponent<UISprite>();
            // Alpha is reset because cloned rows keep whatever the template had, and only finished
            // rows dim it.
            bg.alpha = 1;
            // The row for the panel's current task is marked current. Rows with numbers up to the
            // finished maximum show max/max, a full bar, a check sprite and 0.8 alpha. All later
            // rows are marked not started.
            if (this.task.num == t.num)
            {
                //当前
                lab_state02.SetActive(true);
            }
            else if (t.num <= BY_GlobalData.newTaskFinishMaxNum)
            {
                //已完成
                lab_progress.text = Sdk.Tools.TranslateValueToStr02(t.GetMaxProgress()) + "/" + Sdk.Tools.TranslateValueToStr02(t.GetMaxProgress());
                spr_state.SetActive(true);
                bg.alpha = 0.8f;
                spr_bar.fillAmount = 1;
            }
            else
            {
                //未开始
                lab_state01.SetActive(true);
               
            }

        }


        /******************通信********************/
        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg
        {
            /// <summary>
            /// With sequential layout the header comes before endNum in field order.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            /// <summary>
            /// The highest finished task number reported to the server.
            /// </summary>
            public int endNum;
        }

        /**
         * 领取进入渔场后完成的任务
         * */
        public static void SendGetAward()
        {
            // Sends only when isHaveGain is set. It reports the current finished maximum with the
            // novice task info request id.
            CPrint.printString(TAG + "SendGetAward--BY_GlobalData.newTaskFinishMaxNum=" + BY_GlobalData.newTaskFinishMaxNum);

            if (!isHaveGain)
            {
                
                return;
            }
            sendMsg msg = new sendMsg();
            msg.endNum =BY_GlobalData.newTaskFinishMaxNum;
            BY_LbHttpMsgReq.HttpSendMsg((short)lbMsgId_t.ID_BY_NewTask_Info_Req, msg, true);
        }

        /// <summary>
        /// Works out the highest fully finished task from the saved number and progress, and sends
        /// it when it goes beyond the known maximum. getAward_limitLow is set first, so
        /// HandleInfoRes grants only the newly covered range.
        /// </summary>
        public static void SendGetAward02()
        {
            CPrint.printString(TAG + "SendGetAward02--BY_GlobalData.newTaskFinishMaxNum 发送请求前=" + BY_GlobalData.newTaskFinishMaxNum);
            // The saved number may belong to a task still in progress.
            int sendNum = PlayerPrefs.GetInt(NewTask.save_NewTask_num + BY_GlobalData.m_iUserId);

            NTask task = NewTask.GetNTaskByNum(sendNum);
            int taskProgress = PlayerPrefs.GetInt(NewTask.save_NewTask_count + BY_GlobalData.m_iUserId);
            // If that task's saved progress is short of its goal, the task before it is reported
            // instead, or 0 when there is none. For example, task 5 at 3 of 10 with task 4 before
            // it gives 4.
            if (task != null && taskProgress < task.GetMaxProgress())
            {
                NTask t = NewTask.GetLastNTaskByNum(sendNum);
                sendNum = t == null ? 0 : t.num;
            }
            // Nothing is sent unless the computed number exceeds the finished maximum already
            // known.
            if (BY_GlobalData.newTaskFinishMaxNum < sendNum)
            {
                
            }
            else
            {
                return;
            }
           
            // The old maximum becomes the lower bound before it is raised; for example, going from
            // 2 to 4 makes HandleInfoRes grant tasks 3 and 4.
            getAward_limitLow = BY_GlobalData.newTaskFinishMaxNum;
            BY_GlobalData.newTaskFinishMaxNum = sendNum;
            CPrint.printString(TAG + "SendGetAward02--BY_GlobalData.newTaskFinishMaxNum 发送请求后=" + BY_GlobalData.newTaskFinishMaxNum);
            
            //发送
            sendMsg msg = new sendMsg();
            msg.endNum = BY_GlobalData.newTaskFinishMaxNum;
            
            BY_LbHttpMsgReq.HttpSendMsg((short)lbMsgId_t.ID_BY_NewTask_Info_Req, msg, true);
        }

        /// <summary>
        /// An exclusive lower bound on task numbers for HandleInfoRes; it is set by Open_newTaskUI
        /// and SendGetAward02.
        /// </summary>
        public static int getAward_limitLow = 0;
        /**
         * 领取大于getAward_limitLow的任务
         * endNum 为当前完成的最大值
         * 领取奖励
         * */
        public static void HandleInfoRes(byte[] pMsg)
        {
            //首先领取
            
            int[][] getGoodsSendArr = null;
            // Collects the award arrays of tasks numbered above getAward_limitLow and up to
            // newTaskFinishMaxNum. For example, with bounds 3 and 5 it collects tasks 4 and 5.
            for (int i = 0; i < NewTask.m_listNewTask.Count; i++)
            {
                if (getAward_limitLow < NewTask.m_listNewTask[i].num
                    && NewTask.m_listNewTask[i].num <= BY_GlobalData.newTaskFinishMaxNum)
                {
                    //领取任务奖励礼包
                    int[] awardArr = NewTask.m_listNewTask[i].awardArr;
                    getGoodsSendArr = Sdk.Tools.addToIntArr2(getGoodsSendArr, awardArr);
                }
            }
            // Goods id 51 amounts are also added to BY_GlobalData.lotteryTicketNum, and then all
            // collected awards go to GoodsNetSender together.
            for (int i = 0; i < getGoodsSendArr.Length; i++)
            {
                if (getGoodsSendArr[i][0] == 51)
                {
                    BY_GlobalData.lotteryTicketNum += getGoodsSendArr[i][1];
                }
            }
            GoodsNetSender.AddAward(getGoodsSendArr, 1, true);
        }


        //读Text
        private void LabReadMoreFormLib()
        {
            // Fills the labels and sprite from TextLib only when isReadFromLib is set; otherwise
            // the prefab values stay.
            if (!isReadFromLib)
            {
                return;
            }
            lab_jianzhou_di_jl.text = TextLib.GetText("alert_555");
            lab_state01.text = TextLib.GetText("alert_557");
            lab_state02.text = TextLib.GetText("alert_556");
            GameTools.SetPicUISprite(spr_bei, "by_xsrw_target_sjb", false);
        }


    }
}
