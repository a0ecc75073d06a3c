/*
 * Static helpers that locate and read game files and apply startup display settings.
 * GetLoadFileFullPath picks a Resources-relative path or a full asset path depending on
 * IfResourcesLoad, which returns true, so callers get the short Resources form. GetFileContent
 * reads a TextAsset through Unity's Resources and copies its bytes before unloading it.
 * GetFileContentNoResource reads a file straight from disk instead. SetDesignInfo fixes the frame
 * rate, lighting and platform quality.
 */
using System;
using System.IO;
using Happy_BuYus.Util;
using PokerCommon.MsgIntercept;
using PokerCommon.MsgIntercept.Interface;
using UnityEngine;
using UserFobidden;
using PokerCommon.Util;

namespace Happy_BuYu.GlobalVO
{
    public class BY_GlobalMethod
    {
        private const String TAG = "Happy_BuYu.GlobalVO.BY_GlobalMethod ";

        public BY_GlobalMethod()
        {
        }

        /// <summary>
        /// Returns true unconditionally, so GetLoadFileFullPath and the lobby's loader setup both
        /// take their Resources branch.
        /// </summary>
        public static bool IfResourcesLoad()
        {
            return true;
        }

        public static string GetLoadFileFullPath(string sSamplePath)
        {
            if (IfResourcesLoad())
            {
                return AssetUtil.resRelativeDir + sSamplePath;
            }
            // Reached only when IfResourcesLoad is false; the asset root and the "Resources/"
            // folder are then prefixed to the same relative path.
            return AssetUtil.GetAssetPath() + "Resources/" + AssetUtil.resRelativeDir + sSamplePath;
        }

        public static void SetDesignInfo()
        {
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "设置游戏设计信息");
			}
            // Unity ignores targetFrameRate while vSync is on, which is why vSyncCount is set to 0
            // together with the 30 fps cap.
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 0;

            RenderSettings.ambientLight = Color.white;

            PlatformAPI_IOS.SetGameQuality();
        }

        public static byte[] GetFileContent(string strFilePath) 
        {
            byte[] arrReadData = null;

            TextAsset textFile = Resources.Load(strFilePath, typeof(TextAsset)) as TextAsset;

            if (textFile != null)
            {
                if (textFile.bytes.Length > 0)
                {
                    arrReadData = new byte[textFile.bytes.Length];
                    // The bytes go into a fresh array owned by the caller before the asset is
                    // unloaded below.
                    Array.Copy(textFile.bytes, arrReadData, arrReadData.Length);
                }
                Resources.UnloadAsset(textFile);
            }
            // Null means either a missing asset or one with zero bytes; both cases are logged the
            // same way and return null.
            if (arrReadData == null)
            {
                Debug.LogError(TAG + string.Format("{0}---read fail", strFilePath));
            }

            return arrReadData;
        }

        public static byte[] GetFileContentNoResource(string strFilePath)
        {
            byte[] arrReadData = null;

            using (FileStream fileReadData = File.Open(strFilePath, FileMode.Open, FileAccess.Read))
            {
                // An empty file returns null; File.Open throws if the path does not exist.
                if (fileReadData.Length > 0)
                {
                    arrReadData = new byte[fileReadData.Length];
                    fileReadData.Read(arrReadData, 0, arrReadData.Length);
                }
                fileReadData.Close();
            }

            return arrReadData;

        }
    }

    
}
