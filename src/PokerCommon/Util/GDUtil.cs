/*
 * Holds one table item, one global-params object and one player node for each scene, in
 * dictionaries keyed by Unity's loaded level name. Each accessor looks up the current scene when
 * it is read, so the same code sees different objects after a scene change. init must run in a
 * scene before the accessors return anything; it also records the concrete types that the Reset
 * methods instantiate later. For the player node only, the scene "BY_AOSGame" is redirected to
 * another scene name, and a node implementing ISyncData receives the scene name stored by the
 * previous init.
 */
using PokerCommon.Model.GlobalData;
using System;
using UnityEngine;
using System.Collections.Generic;
namespace PokerCommon.Util
{
    public class GDUtil
    {
        private static Dictionary<string, FactoryTableItem> _dicTableItem = new Dictionary<string, FactoryTableItem>();
        private static Dictionary<string, FactoryGlobalParams> _dicGlobalParams = new Dictionary<string, FactoryGlobalParams>();
        private static Dictionary<string, FactoryPlayerNode> _dicPlayerNode = new Dictionary<string, FactoryPlayerNode>();

        /// <summary>
        /// Set by init only when it creates a new instance; stays null until then.
        /// </summary>
        private static Type playerClass = null;
        private static Type tableItemClass = null;
        private static Type globalParamsClass = null;
        /// <summary>
        /// The scene name saved at the end of the previous init, passed to SyncData.
        /// </summary>
        private static string _strLastSceneName = string.Empty;
        /// <summary>
        /// Returns null when init has not run for the current scene.
        /// </summary>
        public static FactoryTableItem tableItem
        {
            get
            {
                string strSceneName = Application.loadedLevelName;
                if (_dicTableItem.ContainsKey(strSceneName))
                {
                    return _dicTableItem[strSceneName];
                }
                return null;
            }
        }
        public static Dictionary<string, FactoryTableItem> tableItemAll
        {
            get
            {
                return _dicTableItem;
            }
        }
        public static FactoryGlobalParams globalParams
        {
            get
            {
                string strSceneName = Application.loadedLevelName;
                if (_dicGlobalParams.ContainsKey(strSceneName))
                {
                    return _dicGlobalParams[strSceneName];
                }
                return null;
            }
        }
        public static Dictionary<string, FactoryGlobalParams> globalParamsAll
        {
            get { return _dicGlobalParams; }
        }

        /// <summary>
        /// Unlike tableItem, the player node is read through the indexer, so it throws
        /// KeyNotFoundException when no node exists for the scene; "BY_AOSGame" shares the node of
        /// unitySceneNameArr[1].
        /// </summary>
        public static FactoryPlayerNode myPlay
        {
            get
            {
                string strSceneName = Application.loadedLevelName;
                //牛牛大厅的场景名与公用的场景名不一致,设置下
                if (strSceneName.Equals("BY_AOSGame"))
                {
                    strSceneName = Happy_BuYu.GlobalVO.BY_GlobalData.unitySceneNameArr[1];
                }
                return _dicPlayerNode[strSceneName];
            }
            set
            {
                string strSceneName = Application.loadedLevelName;
                if (strSceneName.Equals("BY_AOSGame"))
                {
                    strSceneName = Happy_BuYu.GlobalVO.BY_GlobalData.unitySceneNameArr[1];
                }
                _dicPlayerNode[strSceneName] = value;
            }
        }

        public static Dictionary<string, FactoryPlayerNode> myPlayAll
        {
            get { return _dicPlayerNode; }
        }

        /// <summary>
        /// Returns the type stored by the last init that created a player node.
        /// </summary>
        public static Type getPlayerType()
        {
            return playerClass;
        }

        /// <summary>
        /// 重置开桌数据
        /// </summary>
        public static void ResetTableItem()
        {
            string strSceneName = Application.loadedLevelName;
            // Uses the type recorded by init; if init never ran, tableItemClass is null and
            // CreateInstance throws.
            _dicTableItem[strSceneName] = Activator.CreateInstance(tableItemClass) as FactoryTableItem;
        }

        /// <summary>
        /// 重置玩家数据
        /// </summary>
        public static void ResetMyPlay()
        {
            string strSceneName = Application.loadedLevelName;
            if (strSceneName.Equals("BY_AOSGame"))
            {
                strSceneName = Happy_BuYu.GlobalVO.BY_GlobalData.unitySceneNameArr[1];
            }
            // Applies the same "BY_AOSGame" redirect as myPlay, then creates a fresh node of the
            // type recorded by init.
            _dicPlayerNode[strSceneName] = Activator.CreateInstance(playerClass) as FactoryPlayerNode;
        }

        /// <summary>
        /// 初始化方法
        /// 
        /// </summary>
        /// <param name="playerClass"></param>
        /// <param name="tableItemClass"></param>
        /// <param name="globalParamsClass"></param>
        /// <param name="bSaveOtherScreen">是否在其他场景中保留此type与旧的type不一致</param>
        public static void init(Type playerClass, Type tableItemClass, Type globalParamsClass, bool bSaveOtherScreen = false)
        {
            //[key:场景名称,value:type]            
            string strSceneName = Application.loadedLevelName;
            Type tableItemType = null;
            // A null argument falls back to the base Factory type; the as cast stores null when a
            // given type does not derive from that base.
            if (tableItemClass == null)
            {
                tableItemType = typeof(FactoryTableItem);
            }
            else
            {
                tableItemType = tableItemClass;
            }
            // With bSaveOtherScreen, an existing object of exactly the same type is kept with its
            // state and is replaced only when it is missing or of another type; without it, a
            // fresh object always replaces the old one.
            if (bSaveOtherScreen)
            {
                //比较不同[场景]与默认type是否一致,如不同需要替换此场景,避免type不一致导致的错乱
                if (!_dicTableItem.ContainsKey(strSceneName) || tableItemType != _dicTableItem[strSceneName].GetType())
                {
                    _dicTableItem[strSceneName] = Activator.CreateInstance(tableItemType) as FactoryTableItem;
                    GDUtil.tableItemClass = tableItemType;
                }
            }
            else
            {
                _dicTableItem[strSceneName] = Activator.CreateInstance(tableItemType) as FactoryTableItem;
                GDUtil.tableItemClass = tableItemType;
            }

            Type gpType = null;
            if (globalParamsClass == null)
            {
                gpType = typeof(FactoryGlobalParams);
            }
            else
            {
                gpType = globalParamsClass;
            }
            if (bSaveOtherScreen)
            {
                if (!_dicGlobalParams.ContainsKey(strSceneName) || gpType != _dicGlobalParams[strSceneName].GetType())
                {
                    _dicGlobalParams[strSceneName] = Activator.CreateInstance(gpType) as FactoryGlobalParams;
                    GDUtil.globalParamsClass = gpType;
                }
            }
            else
            {
                _dicGlobalParams[strSceneName] = Activator.CreateInstance(gpType) as FactoryGlobalParams;
                GDUtil.globalParamsClass = gpType;
            }

            Type pdType = null;
            if (playerClass == null)
            {
                pdType = typeof(FactoryPlayerNode);
            }
            else
            {
                pdType = playerClass;
            }
            if (bSaveOtherScreen)
            {
                if (!_dicPlayerNode.ContainsKey(strSceneName) || pdType != _dicPlayerNode[strSceneName].GetType())
                {
                    _dicPlayerNode[strSceneName] = Activator.CreateInstance(pdType) as FactoryPlayerNode;
                    GDUtil.playerClass = pdType;
                }
            }
            else
            {
                _dicPlayerNode[strSceneName] = Activator.CreateInstance(pdType) as FactoryPlayerNode;
                GDUtil.playerClass = pdType;
            }
            // The interface is matched by its simple name, and SyncData runs on every init, even
            // when the existing node was kept.
            if (pdType.GetInterface("ISyncData") != null)
            {
                (_dicPlayerNode[strSceneName] as ISyncData).SyncData(_strLastSceneName);
            }
           // Saved for the next init, which passes it to SyncData.
           _strLastSceneName = Application.loadedLevelName;

        }
    }
}
