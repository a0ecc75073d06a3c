/*
 * Builds and drives the novice activity task list. The static ShowUI instantiates the prefab once
 * and defers ActiveGameObject, which aims the shared UI_CustomizeActivity note and background at
 * this list and then runs InitListView. InitListView reuses or clones one row per sorted task.
 * SetQuota binds each row to its task through Link, fills in progress and reward icons, and gives
 * the row's buttons to the task so SetState can choose among them. Button clicks find the task
 * again through the row's link.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu;
using PokerCommon.Music;
using Sdk;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.CustomActivity
{
    public class UI_NoviceActivity : MonoBehaviour
    {
        private const string TAG = "UI_NoviceActivity ";
        public static UI_NoviceActivity self;
        //_start
        public UIScrollView scroll_List;
        public UITable table;
        private List<GameObject> list_Quota;
        public GameObject obj_Clone;
        //_end

        public static void ShowUI(Transform parent)
        {
            // The first call instantiates the prefab 130 units to the right of the parent's origin
            // and hides it. The self check that follows relies on Awake having assigned self
            // during that instantiation.
            if (self == null)
            {
                string path = "BY/UIPrefab/CustomizeActivity/";
                Vector3 offest = Vector3.zero;
                offest.x = 130;
  
                GameObject go = Sdk.Tools.makeInstance(path + "UI_NoviceActivity", parent, offest, Quaternion.identity, Vector3.one);
                go.name = "UI_NoviceActivity";
                go.SetActive(false);
            }

            // A list that is already visible is left as it is, so repeated calls do not rebuild
            // the rows.
            if (self.gameObject.activeSelf == true)
            {
                return;
            }

            // ActiveGameObject is named here only as a string, so renaming that method breaks this
            // call without any compile error.
            self.Invoke("ActiveGameObject", 0.0f);
        }


        void Awake()
        {
            self = this;
            //_start
            Tools.SetUIFieldValue(gameObject, this);
            //_end
            list_Quota = new List<GameObject>();
            // The template row comes from the prefab's Clone/Quota child; InitListView copies it
            // for each row beyond those already built.
            obj_Clone = transform.FindChild("Clone/Quota").gameObject;

            // Springs the scroll view's panel toward the fixed list position with strength 100.
            SpringPanel.Begin(scroll_List.gameObject, Tools.GetVector3(-298, 261, 0), 100);
        }

        public static void Destroy()
        {
            if (self == null)
            {
                return;
            }

            // Setting self to null afterwards makes the next ShowUI instantiate a fresh prefab.
            self.list_Quota.Clear();
            Destroy(self.gameObject);
            self = null;
        }

        public void OnClick(GameObject go)
        {
            CPrint.printError("UI_NoviceActivity  , " + go.name);
            if (go.name.StartsWith("btn_Get"))
            {
                CustomizeActivity activityInfo = CustomizeActivityManage.self.GetActivityByType(BY_CustomizeActivityData.ActivityType.CA_NoviceActivity);

                // 活动时间未到，或者活动已经过期了，不能领取奖励
                if (BY_GlobalData.GetServerTime() < activityInfo.mStartTime || activityInfo.mEndTime < BY_GlobalData.GetServerTime())
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_852"), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
                   
                    return;
                }

                // SetQuota links each row to its task with Link.SetLinkObj. The button is a direct
                // child of the row, so its parent gives back that task.
                Task task = (Task)Link.GetLinkObj(go.transform.parent.gameObject);
                if (task != null)
                {
                    MusicManage.PlayMusicByNum("se_str_001");
                    Happy_BuYu.Lobby.UI_DayTask.SendMsg_GainTaskAward(task);
                }
            }
            else if (go.name.StartsWith("btn_Go"))
            {

                UIManager.HideUI(UI_Id.UIId_CustomizeActivity);

                Task task = (Task)Link.GetLinkObj(go.transform.parent.gameObject);
                if (task != null)
                {
                    task.GoToTask();
                }
            }
        }

        public static void HideUI()
        {
            if (self == null)
            {
                return;
            }

            self.gameObject.SetActive(false);
        }

        public void ActiveGameObject()
        {
            gameObject.SetActive(true);
            Task.sub_type = 04;
            Vector3 parentVec = Vector3.zero;
            parentVec.x =298.5f;
            parentVec.y = -150;
            // The note anchor, its position and the background click target on
            // UI_CustomizeActivity.self are set before any rows are built. That panel must already
            // exist, or these calls fail on null.
            UI_CustomizeActivity.self.SetNoteParent(table.transform, "Quota_00");
            UI_CustomizeActivity.self.SetNoteVec(parentVec);
            UI_CustomizeActivity.self.SetBgClick(scroll_List);

            InitListView();
        }

        public void InitListView()
        {
            // Sorting runs first so that row i shows the i-th task in sorted order.
            Task.GetSortTaskList();
            int count = Task.GetTaskListCount();
            
            CPrint.printString("新手活动数量：" + NewActivity.m_listNewActivity.Count);

            if (count > 0)
            {
                // With more tasks than rows, existing rows are refreshed and new ones cloned.
                // Otherwise the first count rows are refreshed and the surplus rows are hidden and
                // kept for reuse.
                if (count > list_Quota.Count)
                {
                    for (int i = 0; i < count; ++i)
                    {
                        Task task = Task.GetTaskByIndex(i);
                        if (i < list_Quota.Count)
                        {
                            list_Quota[i].SetActive(true);
                            SetQuota(list_Quota[i], task);
                            continue;
                        }

                        GameObject cloneObj = Tools.Instantiate(obj_Clone, table.transform, Vector3.zero, Vector3.one);
                        // Names are padded to two digits: i = 8 gives Quota_09 and i = 9 gives
                        // Quota_10. Cloned rows start at Quota_01, so no cloned row is named
                        // Quota_00.
                        if (i < 9)
                        {
                            cloneObj.name = "Quota_0" + (i + 1);
                        }
                        else
                        {
                            cloneObj.name = "Quota_" + (i + 1);
                        }


                        list_Quota.Add(cloneObj);
                        // list_Quota[i] is the clone just added, because once i reaches
                        // list_Quota.Count the list grows by one on each pass.
                        SetQuota(list_Quota[i], task);
                    }
                }
                else
                {
                    for (int j = 0; j < list_Quota.Count; ++j)
                    {
                        if (j < count)
                        {
                            // Rows hidden earlier are reactivated here; SetQuota does not call
                            // SetActive on the row.
                            list_Quota[j].SetActive(true);
                            SetQuota(list_Quota[j], Task.GetTaskByIndex(j));
                        }
                        else
                        {
                            list_Quota[j].SetActive(false);
                        }
                    }
                }
            }

            scroll_List.ResetPosition();
        }

        public void SetQuota(GameObject go, Task task)
        {
            Link.SetLinkObj(go, task);
            Transform progressTransform = go.transform.FindChild("spr_BarBg").transform;
            UILabel progressLabel = progressTransform.FindChild("lb_Progress").GetComponent<UILabel>();
            UISprite progressBarSprite = progressTransform.FindChild("spr_ProgressBar").GetComponent<UISprite>();
            UILabel progressNoteLabel = progressTransform.FindChild("lb_ProgressNote").GetComponent<UILabel>();
            Transform Goods = go.transform.FindChild("list_Goods");
            // task.index is read as one-based: index 1 picks element 0 of multipleAwardArr. The
            // cast throws if the task is not an NActivity.
            string goodStr = ((NActivity)task).multipleAwardArr[task.index - 1];
            

            // For type 20, both current and maximum progress go through
            // Tools.TranslateValueToStr02. Other types show the raw numbers, e.g. 3/10.
            if (task.type == 20)
            {
                progressLabel.text = Tools.TranslateValueToStr02(task.progress) + "/" + Tools.TranslateValueToStr02(task.GetMaxProgress());
            }
            else
            {
                progressLabel.text = task.progress + "/" + task.GetMaxProgress();
            }

            // Both values are cast to float so the ratio keeps its fraction: 3 of 10 fills 0.3,
            // where integer division would give 0.
            progressBarSprite.fillAmount = (float)task.progress / (float)task.GetMaxProgress(); ;
            progressNoteLabel.text = task.GetInfo();

            // Old reward icons are removed first because rows are reused across refreshes.
            Tools.DestroyChild(Goods);
            SetGoodsAward(Goods, goodStr);
            GameObject btn_Get = go.transform.FindChild("btn_Get").gameObject;
            GameObject btn_Go = go.transform.FindChild("btn_Go").gameObject;
            GameObject spr_Tick = go.transform.FindChild("spr_Tick").gameObject;
            // AddClick replaces the handler instead of adding one, so refreshing a reused row
            // still leaves one handler per button.
            AddClick(btn_Get, OnClick);
            AddClick(btn_Go, OnClick);
            // The row's buttons and tick are stored on the task before SetState runs, so it can
            // switch them.
            task.btn_go = btn_Go;
            task.btn_gain = btn_Get;
            task.spr_havegain = spr_Tick;
            task.SetState();
        }


        public void SetGoodsAward(Transform parent, string goodsStr)
        {
            // goodsStr separates items with | and fields with ,; each item is read as [id, count].
            int[][] goods = Tools.splitStrToIntArr2(goodsStr, "|", ",", false);
            for (int i = 0; i < goods.Length; ++i)
            {
                GameObject goods_Clone = Tools.Instantiate(UI_CustomizeActivity.self.clone_Goods, parent, Vector3.zero, Vector3.one);
                Vector3 pos = Vector3.zero;
                // Items are centred on 0 with 90 units between them: three items land at -90, 0
                // and 90, and a single item lands at 0.
                pos.x = (goods.Length - 1) * -45 + i * 90;
                goods_Clone.transform.localPosition = pos;

                UILabel label_GoodsCount = goods_Clone.transform.FindChild("lb_Count").GetComponent<UILabel>();
                UISprite icon_Goods = goods_Clone.transform.FindChild("spr_Icon").GetComponent<UISprite>();
                GameObject plus = goods_Clone.transform.FindChild("spr_Plus").gameObject;
                GameObject spr_FishFragment = goods_Clone.transform.FindChild("spr_FishFragment").gameObject;



                //[0]物品ID [1]数量
                int goods_Id = goods[i][0];
                //物品个数
                label_GoodsCount.text = goods[i][1].ToString();
                string[] goods_InfoArr = GameTools.GetGoodsInfoStrArrByNumId(goods_Id);
                label_GoodsCount.gameObject.SetActive(true);


                // && binds tighter than ||, so this tests two separate ranges: 1000 to 1699 and
                // 2000 to 2099.
                if ((goods_Id >= 1000) && (goods_Id < 1700) || (goods_Id >= 2000) && (goods_Id < 2100))
                {
                    label_GoodsCount.gameObject.SetActive(false);
                }

                if (BY_PropManage.GetPropType(goods_Id) == 5)
                {
                    spr_FishFragment.gameObject.SetActive(true);
                }
                else
                {
                    spr_FishFragment.gameObject.SetActive(false);
                }


                // The icon name is the second field of the goods info for this id, drawn at 88 by
                // 88 and then scaled to 0.7.
                PicLib.SetUISpriteByNum(icon_Goods, goods_InfoArr[1], true, 88, 88);
                icon_Goods.transform.localScale = Vector3.one * 0.7f;

                // A plus sign follows every item except the last one.
                if ((i + 1) == goods.Length)
                {
                    plus.SetActive(false);
                }
                else
                {
                    plus.SetActive(true);
                }
                goods_Clone.SetActive(true);
            }
        }

        public static void AddClick(GameObject gameObject, UIEventListener.VoidDelegate onClick)
        {
            // The listener is added only when missing; UIEventListener.Get then returns the one on
            // the object.
            if (gameObject.GetComponent<UIEventListener>() == null)
            {
                gameObject.AddComponent<UIEventListener>();
            }
            UIEventListener.Get(gameObject).onClick = onClick;
        }
    }
}
