using Happy_BuYu.BaseLogic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using Lobby.Net;
using PokerCommon.Net.HttpImpl;
using PokerCommon.Resource;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Login
{
    /// <summary>
    /// 登录场景: the game's first scene. It reads the local settings, shows the logo, builds the
    /// lobby's root (cameras, alert panel) and opens the login panel; the panel loads the game
    /// config (BY_LoadNetConf), checks the version and logs in, and the replies go to
    /// BY_LoginCommand and BY_LoginMainMediator.
    /// </summary>
    public class BY_LoginMain : BY_SceneMainScript
    {
        private const string TAG = "BY_LoginMain ";

        public static BY_LoginMain self;

        /// <summary>
        /// 调试: 强制显示的鱼类型 (above 0, every fish the room creates takes this type)
        /// </summary>
        public static int fishNum_ForcedDisplay2 = 0;

        protected override void AwakeInitInfo()
        {
            self = this;
            base.AwakeInitInfo();

            AssetUtil.resRelativeDir = "BY/";
            GameSet.CreateResPath();
            BY_CenterServerManage.LoadFile();
        }

        protected override void InitBefore()
        {
            GDUtil.init(typeof(BY_LbPlayerNode), typeof(BY_LbTableItem), typeof(BY_LBGlobalParam), true);

            GDUtil.globalParams.m_iGameId = 249;
            GDUtil.globalParams.m_iServerId = 0;
            GDUtil.globalParams.SetGameInfo(BY_CenterServerManage.GetWebUrl(), BY_CenterServerManage.GetWebBackUrl());
            GDUtil.globalParams.m_strVersionNum = BY_CenterServerManage.m_szLobbyVersion;
        }

        protected override SceneMainInitInfo GetMainInitInfo()
        {
            SceneMainInitInfo sceneMainInitInfo = new SceneMainInitInfo();

            // The login scene preloads nothing; the empty load registers the common asset type.
            sceneMainInitInfo.m_bLoadAsset = true;
            GameObject wearhouses = new GameObject("wearseHouse");
            ResourceDataInfo resourceDataInfo = new ResourceDataInfo();
            resourceDataInfo.assetScanMode = new BY_AssetLoginUIResourceMode();
            resourceDataInfo.assetLoad = wearhouses.AddComponent<AssetResourceLoad>();
            resourceDataInfo.iType = 0;
            resourceDataInfo.wearhouses = wearhouses;
            sceneMainInitInfo.m_lisResourceDataInfos.Add(resourceDataInfo);

            // The version check goes to the lobby's HTTP address.
            sceneMainInitInfo.dispatcherInitInfo.m_type = DispatcherInitInfo.DispathcerType.HTTP;
            sceneMainInitInfo.dispatcherInitInfo.m_dispatcherKey = GDUtil.globalParams.m_strKey;
            sceneMainInitInfo.dispatcherInitInfo.m_aesDec = new BY_HttpAesDecMd5();
            sceneMainInitInfo.dispatcherInitInfo.m_logicDataBale = new HttpLogicDataPackDefault(0, string.Empty);
            sceneMainInitInfo.dispatcherInitInfo.m_httpDataPack = new HttpDataPackDefault();
            sceneMainInitInfo.dispatcherInitInfo.m_strURL = GDUtil.globalParams.m_strUrl;
            sceneMainInitInfo.dispatcherInitInfo.m_strBakURL = GDUtil.globalParams.m_strBakUrl;

            sceneMainInitInfo.m_lisGameLogicCommand.Add(BY_LoginCommand.self);
            sceneMainInitInfo.m_lisGameLogicMediator.Add(BY_LoginMainMediator.getInstance());

            return sceneMainInitInfo;
        }

        protected override void InitFinal()
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "InitFinal() 打开登录界面");
            }
            MyRoot.LoadRoot();
            UI_LoginNotice.SendInfoReq();
            UI_LoginBase.OpenUI();
        }
    }
}
