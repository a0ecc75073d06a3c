/*
 * Three IAssetScanMode implementations build the asset path lists for the game, lobby and login
 * stages. ScanningAssert rebuilds the list, and GetAssertPath returns that same list. IsDone is
 * always true, so the list can be read as soon as ScanningAssert returns. Game holds common panels
 * plus HappyUI_li and its sub-panels, lobby holds common panels only, and login holds none.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Resource;

namespace Happy_BuYu.UITool
{
    /// <summary>
    /// 资源下载任务,游戏初始化
    /// </summary>
    public class BY_AssetGameUIResourceMode : IAssetScanMode
    {
        private List<string> m_lisPath = new List<string>();

        public BY_AssetGameUIResourceMode()
        {
        }

        public void ScanningAssert()
        {
            // Clearing first keeps repeated scans from duplicating paths.
            m_lisPath.Clear();
            m_lisPath.AddRange(BY_GlobalUIConfInfo.GetCommonPathPanel());
            m_lisPath.Add("Common/uiRoot/prefab/HappyUI_li");
            m_lisPath.AddRange(BY_GlobalUIConfInfo.GetSonPathPanel("Common/uiRoot/prefab/HappyUI_li"));
        }

        public bool IsDone()
        {
            return true;
        }

        public List<string> GetAssertPath()
        {
            // Returns the internal list itself, so a later ScanningAssert changes what an earlier
            // caller holds.
            return m_lisPath;
        }
    }

    /// <summary>
    /// 资源下载任务,大厅初始化
    /// </summary>
    public class BY_AssetLobbyUIResourceMode : IAssetScanMode
    {
        private List<string> m_lisPath = new List<string>();

        public BY_AssetLobbyUIResourceMode()
        {
        }

        public void ScanningAssert()
        {
            m_lisPath.Clear();
            m_lisPath.AddRange(BY_GlobalUIConfInfo.GetCommonPathPanel());
        }

        public bool IsDone()
        {
            return true;
        }

        public List<string> GetAssertPath()
        {
            return m_lisPath;
        }
    }

    /// <summary>
    /// 资源下载任务,登录初始化
    /// </summary>
    public class BY_AssetLoginUIResourceMode : IAssetScanMode
    {
        private List<string> m_lisPath = new List<string>();

        public BY_AssetLoginUIResourceMode()
        {
        }

        public void ScanningAssert()
        {
            m_lisPath.Clear();
        }

        public bool IsDone()
        {
            return true;
        }

        public List<string> GetAssertPath()
        {
            return m_lisPath;
        }
    }
}
