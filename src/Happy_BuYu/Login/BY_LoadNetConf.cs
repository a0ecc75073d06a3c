/*
 * Runs once when its object starts. It loads the center server file, builds the table data only
 * while confData is still null, and lets LoadConfig parse that data, logging any exception from
 * that step instead of stopping. It then shows startGo, asks the login panel for the newcomer
 * prompt and removes only this component. LoadTables hands one shared ConfFileReader and one
 * BY_ConfGameData to every loader in array order.
 */
using System;
using System.IO;
using Fishery;
using Happy_BuYu.CustomActivity;
using Happy_BuYu.Daily;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.GrandPrix;
using Happy_BuYu.Miner;
using Happy_BuYu.NewComerTeach;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.Login
{
    /// <summary>
    /// 加载游戏配置: added to the login panel, it reads the server settings (centerManager) and the
    /// game's tables (the XML files under Games_Resource/BY/Common/config) into
    /// BY_CenterServerManage.confData, lets every profile parse them, then shows startGo (the
    /// login waits for it) and goes on with the login steps.
    /// </summary>
    public class BY_LoadNetConf : MonoBehaviour
    {
        /// <summary>
        /// Prefix for the log lines written here.
        /// </summary>
        private const string TAG = "BY_LoadNetConf ";

        /// <summary>
        /// 配置加载完成后激活的对象
        /// </summary>
        public GameObject startGo;

        void Start()
        {
            BY_CenterServerManage.LoadFile();
            // A confData that is already set is kept, so the tables are read only the first time.
            if (BY_CenterServerManage.confData == null)
            {
                BY_CenterServerManage.confData = LoadTables();
            }
            // Any exception from LoadConfig is only logged, so the steps below still run and the
            // login still goes on.
            try
            {
                BY_CenterServerManage.LoadConfig();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            if (startGo != null)
            {
                startGo.SetActive(true);
            }
            if (UI_LoginBase.self != null)
            {
                UI_LoginBase.self.AlertNewPlayerTeach();
            }
            // Only this component is removed; the GameObject and startGo stay.
            Destroy(this);
        }

        /// <summary>
        /// Every table of the game, each read by its own loader with one reader.
        /// </summary>
        static BY_ConfGameData LoadTables()
        {
            // The data is a ScriptableObject made in memory, which Unity creates through
            // CreateInstance rather than new.
            BY_ConfGameData data = ScriptableObject.CreateInstance<BY_ConfGameData>();
            ConfFileReader reader = new ConfFileReader();
            // The loaders run in this order and all write into the same data object. Types with
            // several entries, such as FactionData, BY_GoldenMinerData and BY_MinerDoubleData, run
            // each of their methods as its own step.
            Action<ConfFileReader, BY_ConfGameData>[] loaders =
            {
                UIManager.LoadConfig,
                TextLib.LoadConfig,
                MusicLib.LoadConfig,
                BundleResManage.LoadConfig,
                BY_LoadTipsProfiles.LoadConfig,
                BY_NewComerTeachData.LoadConfig,
                BY_FishProfiles.LoadConfig,
                BY_RoomProfiles.LoadConfig,
                BY_SpecialGunProfiles.LoadConfig,
                BY_SpecialGroundProfiles.LoadConfig,
                BY_PropManage.LoadConfig,
                BY_ShopProfiles.LoadConfig,
                BY_VipProfiles.LoadConfig,
                BY_OperationProfiles.LoadConfig,
                BY_GameLevelProfiles.LoadConfig,
                BY_LotteryProfiles.LoadConfig,
                BY_ExchangeProfiles.LoadConfig,
                Conf_Money.LoadConfig,
                NiudanData.LoadConfig,
                Bag_BagGiftData.LoadConfig,
                GameDataCof.LoadConfig,
                GameSet.LoadConfig,
                AntiAdditionCof.LoadConfig,
                BY_MatchProfiles.LoadConfig,
                FactionData.LoadConfig,
                FactionData.LoadConfig2,
                ShareData.LoadConfig,
                ShareDataCof.LoadConfig,
                MaskWordNew.LoadConfig,
                Task.LoadTaskData,
                EverydayLoginGiftData.LoadConfig,
                BY_CustomizeActivityData.LoadConfig,
                AO_Data.LoadConfig,
                AQ_Data.LoadConfig,
                DailyData.LoadConfig,
                DailyMatchTimeData.LoadConfig,
                GrandPrixData.LoadConfig,
                VIPSupplementGoldData.LoadConfig,
                BY_SpeedMatchProfile.LoadConfig,
                BY_GoldenMinerData.LoadConfig,
                BY_GoldenMinerData.LoadConfig2,
                BY_GoldenMinerData.LoadConfig3,
                BY_GoldenMinerData.LoadConfig4,
                BY_GoldenMinerData.LoadConfig5,
                BY_MinerDoubleData.LoadConfig,
                BY_MinerDoubleData.LoadConfig1,
                BY_MinerDoubleData.LoadConfig2,
                BY_MinerDoubleData.LoadConfig3,
                BY_MinerDoubleData.LoadConfig4,
                BY_MinerDoubleData.LoadConfig5,
                UI_SeekTreasure.LoadConfig,
            };
            for (int i = 0; i < loaders.Length; i++)
            {
                // Only a missing file is absorbed for each loader; any other exception ends the
                // loop and leaves LoadTables.
                try
                {
                    loaders[i](reader, data);
                }
                catch (FileNotFoundException e)
                {
                    // A table that is not shipped stays empty; the others still load.
                    Debug.LogWarning(TAG + "缺少配置表 " + e.FileName);
                }
            }
            // The data is returned even when some tables were missing.
            return data;
        }
    }
}
