/*
 * Tells the user, one fish at a time, about fish that have reached grow phase 5 and offers to put
 * each back into storage. SetHintFishes must run before ShowUI: it reloads the already-hinted ids
 * from PlayerPrefs and picks up to five phase-5 fish not among them into the static hintFishes
 * list. ShowUI shows the first of them, and each refreshFish marks the shown fish as hinted in
 * both the id list and the id-to-position Hashtable. HideUI writes the hinted ids back to
 * PlayerPrefs, and removeHintFish drops a phase-5 fish's id from both records while keeping their
 * positions in step.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Sdk;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


namespace Happy_BuYu.Lobby
{
    public class AQ_OldFish_Notice : BY_BasePanel
    {
        const string TAG = "AQ_OldFish_Notice";
        public static AQ_OldFish_Notice self = null;                ///< 静态实例
        public GameObject close_btn;							    ///实例关闭按钮
        public UIButton btn_reback;								    ///实例放回按钮
        public UISprite fish_icon;								    ///实例鱼类图标
        public UILabel name_label;								    ///实例标签
        /// <summary>
        /// Filled only by SetHintFishes, with at most five entries. ShowUI reads index 0, so the
        /// list must be non-empty, which IsHintOldFish reports.
        /// </summary>
        public static List<AQ_Fish> hintFishes = new List<AQ_Fish>(5);///提示的鱼类
        
        /// <summary>
        /// Position in hintFishes of the fish now shown; ShowUI resets it to 0 and
        /// confirmRebackFish advances it.
        /// </summary>
        private int curIndex = 0;

        /// <summary>
        /// Maps a hinted fish id to its position in hasHintFishIdList, and removeHintFish relies on
        /// these positions matching the list.
        /// </summary>
        private static Hashtable hasHintFishIds = new Hashtable();  ///已提示过的鱼类
        public static List<int> hasHintFishIdList = new List<int>();///已提示过的鱼类列表
        #region Function - UI panel
        /**
         * @brief 实例化脚本
         * 该方法由Unity3D引擎调用，初始化类中的一些变量数据。
         * 
         */
        public override void Awake ()
        {
            self = this;
            base.Awake ();
        }
            
        /**
         *@brief 隐藏界面
         *  
         */
        public override void HideUI ()
        {
            base.HideUI ();                                         //父类的HideUI()方法
            this.gameObject.SetActive (false);                      //将该对象的激活状态设为false
            self = null;
            
            saveHintOldFishes();
        }

        /**
         *@brief 销毁界面
         *  
         */
        public override void DestroyUI ()
        {
            base.DestroyUI ();                                      //父类的DestroyUI()方法
            self = null;                                            //取消static引用
        }

        /**
         *@brief 显示界面并传入参数
         *@param objEx 传入参数的类型是无限制的
         */
        public override void ShowUI (object objEx)                  //传递参数
        {
            base.ShowUI (objEx);                                    //父类的ShowUI()方法
            curIndex = 0;
            
            PlayUIOpenVClose (0);                                   //调用打开界面的音效
            self = this;                                            //将该对象的引用传值给静态实例
            // The close button is looked up by child name and given a click handler on every
            // ShowUI, replacing whatever close_btn held before.
            close_btn = transform.FindChild ("close_btn").gameObject; //将该对象下的实例对象与GameObject类的引用相关联
            AddClick (close_btn);                                   //调用点击相应的响应方法

            refreshFish (hintFishes[curIndex]);
            LabReadMoreFormLib ();                                  //加载语言类库文件
            this.gameObject.SetActive (true);                       //将该对象的激活状态设为true
        }
        
        
        
        public void refreshFish (AQ_Fish fish)
        {
            name_label.text = fish.GetFishName ();
            GameTools.SetPicUISprite (fish_icon, fish.fishCof.GetFishIconName ());
            fish_icon.gameObject.SetActive (true);
            // The fish is recorded as hinted as soon as it is displayed. Hashtable.Add throws if
            // the id is already a key, so the fish must be one that SetHintFishes did not find in
            // the record.
            hasHintFishIdList.Add (fish.id);
            hasHintFishIds.Add (fish.id, hasHintFishIdList.Count - 1);
        }
        #endregion

        #region Function - logic
        /**
         * @brief 加载语言类库文件
         */
        private void LabReadMoreFormLib ()
        {
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }



        }

        #endregion
        #region Public
        /**
        *@brief 实现事件响应
        *@param go 事件响应的物体
        *  
        */
        protected override void OnClick (GameObject go)
        {
            if (go == close_btn)
            {
                PlayUIOpenVClose (1, "HideUI");
                return;
            }

            if (go == btn_reback.gameObject)
            {
                // When the user has turned the alert off, the fish is sent back at once. Otherwise
                // confirmRebackFish runs from the alert's confirm callback, and setRebackFishAlert
                // is passed as its second callback.
                if (!AQ_Storage.IsNoRebackAlert)
                {
                    BY_AlertPanel.m_instance.Display (TextLib.GetText ("alert_594"), TextLib.GetText ("alert_001"),
                                                       confirmRebackFish, true, null, 10, null, true, setRebackFishAlert);
                }
                else
                {
                    confirmRebackFish ();
                }
                // This check uses curIndex as it stands right after the alert is shown or the fish
                // is sent, and it closes the panel once the last fish in hintFishes is reached.
                if (curIndex >= hintFishes.Count - 1)
                {
                    PlayUIOpenVClose (1, "HideUI");
                }
                return;
            }
        }
        
        public void confirmRebackFish ()
        {
            // Sends the current fish to AQ_Storage.SendChangeFishPos with mode 2. With three hint
            // fish and curIndex 0, a confirm sends the first fish and shows the second; at
            // curIndex 2, nothing further is shown.
            AQ_Storage.SendChangeFishPos (hintFishes [curIndex], 2);
            if (curIndex < hintFishes.Count - 1)
            {
                curIndex++;
                refreshFish (hintFishes [curIndex]);
            }
        }
        public void setRebackFishAlert ()
        {
            // The choice persists: it is stored per user as 1 under rebackNotice_Message plus the
            // user id.
            AQ_Storage.IsNoRebackAlert = true;
            PlayerPrefs.SetInt ("rebackNotice_Message" + BY_GlobalData.m_iUserId, 1);
            PlayerPrefs.Save ();
        }
        
        /// <summary>
        /// Returns true for any direct child or grandchild of this panel, or for the listed parts
        /// of the shared alert panel; a transform with no parent is never counted.
        /// </summary>
        public bool isHoveredObject (Transform hoveredTrans)
        {
            if (hoveredTrans.parent == null)
            {
                return false;
            }
            if (hoveredTrans.parent == transform)
            {
                return true;
            }
            if (hoveredTrans.parent.parent == transform)
            {
                return true;
            }
            if (hoveredTrans == BY_AlertPanel.m_instance.alert_confirm_btn.transform
                || hoveredTrans == BY_AlertPanel.m_instance.mask.transform
                || hoveredTrans == BY_AlertPanel.m_instance.alert_cancel_btn.transform
                || hoveredTrans == BY_AlertPanel.m_instance.alert_cancel2_btn.transform
                || hoveredTrans == BY_AlertPanel.m_instance.noTipAgain_box_spr.transform
                || hoveredTrans == BY_AlertPanel.m_instance.noTipAgain_click_spr.transform)
            {
                return true;
            }
            return false;
        }
        
        public void saveHintOldFishes ()
        {
            // Joins the ids with commas, so [12, 7, 30] gives "12,7,30", the format SetHintFishes
            // splits again.
            StringBuilder sb = new StringBuilder (string.Empty);
            for (int i=0;i<hasHintFishIdList.Count;i++)
            {
                if (i > 0)
                {
                    sb.Append (",");
                }
                sb.Append (hasHintFishIdList [i]);
            }
            PlayerPrefs.SetString ("OLD_FISH_NOTICE_RECORD" + BY_GlobalData.m_iUserId, sb.ToString ());
        }
        
        public static void SetHintFishes (List<AQ_Fish> fishList)
        {
            hasHintFishIds.Clear ();
            if (PlayerPrefs.HasKey ("OLD_FISH_NOTICE_RECORD" + BY_GlobalData.m_iUserId))
            {
                int[] fishIds = Tools.splitStrToIntArr (PlayerPrefs.GetString ("OLD_FISH_NOTICE_RECORD" + BY_GlobalData.m_iUserId), ",", false);
                int index = 0;
                for (int i=0;i<fishIds.Length;i++)
                {
                    // Ids repeated in the saved string are added once each, with positions counted
                    // up from 0.
                    if (!hasHintFishIds.ContainsKey (fishIds [i]))
                    {
                        hasHintFishIdList.Add (fishIds [i]);
                        hasHintFishIds.Add (fishIds [i], index);
                        index++;
                    }
                }
            }
            hintFishes.Clear ();
            for (int i=0;i<fishList.Count;i++)
            {
                // Stops after five picks, so further phase-5 fish are left for a later call.
                if (hintFishes.Count >= 5)
                {
                    break;
                }
                // Picks only fish in grow phase 5 whose id has not been hinted before, in the
                // order of fishList.
                if (fishList [i].fishCof.growPhase == 5 && !hasHintFishIds.ContainsKey (fishList [i].id))
                {
                    hintFishes.Add (fishList [i]);
                }
            }
        }
        public static void removeHintFish (AQ_Fish fish)
        {
            if (fish.fishCof.growPhase == 5 && hasHintFishIds.ContainsKey (fish.id))
            {
                // RemoveAt shifts later list entries down, so their stored indexes in the
                // Hashtable are shifted down with them.
                int index = (int)hasHintFishIds [fish.id];
                hasHintFishIds.Remove (fish.id);
                hasHintFishIdList.RemoveAt (index);
                foreach (object key in new ArrayList (hasHintFishIds.Keys))
                {
                    int storedIndex = (int)hasHintFishIds [key];
                    if (storedIndex > index)
                    {
                        hasHintFishIds [key] = storedIndex - 1;
                    }
                }
            }
        }
        
        /**
        * 是否有需要提示的老年鱼
        */
        public static bool IsHintOldFish ()
        {
            if (hintFishes.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
