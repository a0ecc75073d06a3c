/*
 * Reads a scene's asset path list from an XML file packed as an AssetBundle on disk, using the
 * same "documents", scene and path layout as the Resources-based XML mode. Init has to run first,
 * because it builds the bundle file path. ScanningAssert then opens the bundle, parses its main
 * asset's text, unloads the bundle and marks the mode done, all in one call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using PokerCommon.Util;
namespace PokerCommon.Resource
{
    /// <summary>
    /// 根据xml来读取加载文件
    /// </summary>
    public class AssetScanXmlMode : MonoBehaviour,IAssetScanMode
    {
        private string m_strAssetBundlePath;
        private string m_strFileName;
        private string m_strSceneName;
        private bool m_bDone = false;
        private List<string> m_lisLoadAssetPath = new List<string>();
        private string xmlContent = string.Empty;
        public void Init(string strFileName, string strSceneName)
        {
            // For example, an asset root R and the name "conf" give R + "Resources/" +
            // resRelativeDir + "conf.dat".
            this.m_strFileName = AssetUtil.GetAssetPath() + "Resources/" + AssetUtil.resRelativeDir + strFileName + ".dat";
            this.m_strSceneName = strSceneName;
            this.m_strFileName = this.m_strFileName.Replace("/", System.IO.Path.DirectorySeparatorChar.ToString());
            this.m_strFileName = this.m_strFileName.Replace("file:\\\\", "file://");
        }
        public void ScanningAssert()
        {
            AssetBundle assetBundle = null;

            assetBundle = AssetBundle.CreateFromFile(m_strFileName);
            Object asset;
            asset = assetBundle.mainAsset;

            // The main asset's ToString result is taken as the XML text to parse.
            xmlContent = asset.ToString();

            this.readConfInfo();


            // Unload(true) also frees the objects loaded from the bundle; the text is already
            // copied into xmlContent by this point.
            assetBundle.Unload(true);//加载完后回收内存

            // Set last, so IsDone is true only once the paths are in the list.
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



        #region -- readConfInfo 解析xml数据
        /// <summary>
        /// 解析xml数据
        /// </summary>
        private void readConfInfo()
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(xmlContent);
            XmlNodeList nodList = xml.SelectSingleNode("documents").ChildNodes;
            XmlElement sceneInfo = null;
            foreach (XmlNode item in nodList)
            {
                XmlElement xn = (XmlElement)item;
                if (xn.GetAttribute("name") == m_strSceneName)
                {
                    sceneInfo = xn;
                    break;
                }
            }
            if (sceneInfo == null)
            {
                return;
            }
            XmlNodeList pathLst = sceneInfo.ChildNodes;
            foreach (XmlNode item in pathLst)
            {
                XmlElement xn = (XmlElement)item;
                m_lisLoadAssetPath.Add(xn.GetAttribute("path"));
            }
        }
        #endregion
    }
}
