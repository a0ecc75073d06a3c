/*
 * Collects the full file paths of ".unity3d" files under a folder of Application.dataPath. It
 * walks subfolders depth-first before each folder's own files. ScanningAssert does the whole walk
 * synchronously and then marks the mode done, so IsDone is true as soon as it returns.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
namespace PokerCommon.Resource
{
    /// <summary>
    /// 根据目录扫描资源
    /// </summary>
    public class AssetScanPathMode : IAssetScanMode
    {
        private bool m_bDone = false;
        private string m_strPath = string.Empty;
        private string[] m_strArrNotLoadAssetPath = new string[] { };
        public AssetScanPathMode(string strPath, string[] strArrNotLoadAssetPath)
        {
            // The given path is appended to Application.dataPath, so it is relative to the data
            // folder.
            m_strPath = Application.dataPath + "/" + strPath;
            this.m_strArrNotLoadAssetPath = strArrNotLoadAssetPath;
        }
        private List<string> m_lisLoadAssetPath = new List<string>();
        public void ScanningAssert()
        {
            scanning(m_strPath, this.m_strArrNotLoadAssetPath);
            m_bDone = true;
        }

        /// <summary>
        /// 资源是否解析完成
        /// </summary>
        /// <returns></returns>
        public bool IsDone()
        {
            return m_bDone;
        }

        /// <summary>
        /// 获取加载资源的路径
        /// </summary>
        /// <returns></returns>
        public List<string> GetAssertPath()
        {
            return m_lisLoadAssetPath;
        }

        private void scanning(string strPath, string[] strArrNotLoadAssetPath)
        {
            foreach (string dir in Directory.GetDirectories(strPath))
            {
                scanning(dir + "/", strArrNotLoadAssetPath);
            }

            bool isNotPath = false;
            foreach (string file in Directory.GetFiles(strPath))
            {
                if (file.Contains(".unity3d") == false)//限定3d文件
                {
                    continue;
                }
                // Drops companion files such as "x.unity3d.meta", whose names still contain
                // ".unity3d".
                if (file.Contains(".unity3d."))//meta文件不要
                {
                    continue;
                }
                isNotPath = false;
                for (int i = 0; i < strArrNotLoadAssetPath.Length; i++)
                {
                    // This is a plain substring match on the full path: an entry "ui" excludes any
                    // path that contains "ui", folder names included.
                    if (file.Contains(strArrNotLoadAssetPath[i]) == true)
                    {
                        isNotPath = true;
                        break;
                    }
                }
                if (isNotPath)
                {
                    continue;
                }

                m_lisLoadAssetPath.Add(file);
            }
        }

    }
}
