/*
 * Bootstraps the tutorial scene root and keeps a static reference to it. Init fetches and
 * activates the tutorial root prefab only while no instance has registered, then opens the
 * tutorial UI on every call. Awake registers the instance as self and moves ten named child
 * objects to the scene root.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using PokerCommon;
using PokerCommon.Util;


namespace Happy_BuYu.NewComerTeach
{
    public class BY_NewComerTeachMain : MonoBehaviour
    {
        private const string TAG = "BY_NewComerTeachMain ";
        public static BY_NewComerTeachMain self;

        public static void Init()
        {
            if (null == self)
            {
                GameObject rootNewPlayerTeach = AssetUtil.GetAsset(0, "UIPrefab/NewPlayerTeach/Root_NewPlayerTeach", true) as GameObject;
                rootNewPlayerTeach.SetActive(true);
            }
            UIManager.OpenUI(UI_Id.UIId_NewPlayerTeach, null);
        }

        private void Awake()
        {
            self = this;

            //拔下子节点摄像头，防止终止游戏时节点被销毁
            this.gameObject.transform.FindChild("FishBossCamera").parent = null;
            // Each named child must exist under this object, because FindChild returns null for a
            // missing name and the parent assignment would then throw.
            this.gameObject.transform.FindChild("FishFiveCamera").parent = null;
            this.gameObject.transform.FindChild("MouseIcon").parent = null;
            this.gameObject.transform.FindChild("FishThreeCamera").parent = null;
            this.gameObject.transform.FindChild("FishMainCamera").parent = null;
            this.gameObject.transform.FindChild("FishGunCamera").parent = null;
            this.gameObject.transform.FindChild("FishFourCamera").parent = null;
            this.gameObject.transform.FindChild("NewLoad").parent = null;
            this.gameObject.transform.FindChild("FishOneCamera").parent = null;
            this.gameObject.transform.FindChild("FishTwoCamera").parent = null;
        }

        void Start()
        {

        }
        void DestroyUI()
        {
        }
    }
}
