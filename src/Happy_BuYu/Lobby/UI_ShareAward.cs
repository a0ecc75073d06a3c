using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 邀请回报: the players this one invited whose reward can be claimed (ShareNetSender 73),
    /// one row each with a claim button (74). Opened from the share main panel over the friend
    /// panel; the Lb_Right recommend red point follows whether rows remain.
    /// </summary>
    public class UI_ShareAward : MonoBehaviour
    {
        private const string TAG = "UI_ShareAward";

        public static UI_ShareAward self;

        public List<ShareNetSender.InviteAwardDef> awardList = new List<ShareNetSender.InviteAwardDef>();

        private Transform tm_table;
        private GameObject clone_item;
        private UILabel lab_empty;
        private readonly List<GameObject> items = new List<GameObject>();

        /// <summary>
        /// Builds the panel under tm on first use, then (re)asks for the rewards.
        /// </summary>
        public static void LoadUI(Transform tm, Vector3 pos)
        {
            if (self == null)
            {
                GameObject go = Tools.makeInstance("BY/UIPrefab/Share/UI_ShareAward", tm, pos);
                go.name = TAG;
                go.AddComponent<UI_ShareAward>();
            }
            self.gameObject.SetActive(true);
            ShareNetSender.Send_GetInviteAwardList();
        }

        private void Awake()
        {
            self = this;
            tm_table = transform.FindChild("sw_award/table");
            clone_item = transform.FindChild("clone_item").gameObject;
            clone_item.SetActive(false);
            lab_empty = transform.FindChild("lab_empty").GetComponent<UILabel>();
        }

        public static void HideUI()
        {
            if (self != null)
            {
                self.gameObject.SetActive(false);
            }
        }

        public static void DestroyUI()
        {
            if (self != null)
            {
                Object.DestroyImmediate(self.gameObject);
                self = null;
            }
        }

        /// <summary>
        /// One row a reward: the invited player's name, the reward and its claim button.
        /// </summary>
        public void Refresh()
        {
            for (int i = 0; i < items.Count; i++)
            {
                Object.DestroyImmediate(items[i]);
            }
            items.Clear();
            lab_empty.gameObject.SetActive(awardList.Count <= 0);
            for (int i = 0; i < awardList.Count; i++)
            {
                ShareNetSender.InviteAwardDef award = awardList[i];
                GameObject go = Tools.Instantiate(clone_item, tm_table, new Vector3(0, -80 * i, 0), Vector3.one);
                go.name = "item_" + award.iUserId;
                go.transform.FindChild("lab_name").GetComponent<UILabel>().text = MaskWordNew.MaskWork(award.szNickName);
                go.transform.FindChild("lab_award").GetComponent<UILabel>().text = BY_PropManage.GetPropName(award.iPropId) + "*" + award.iPropNum;
                int userId = award.iUserId;
                UIEventListener.Get(go.transform.FindChild("btn_gain").gameObject).onClick = delegate { ShareNetSender.Send_GetInviteAward(userId); };
                items.Add(go);
            }
            if (UI_Lb_Right.self != null)
            {
                UI_Lb_Right.self.SetTuiJiamTag(awardList.Count > 0);
            }
        }
    }
}
