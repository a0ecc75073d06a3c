/*
 * Reads a scene's asset path list from an XML text asset in Resources. The root "documents"
 * element holds one child per scene. The first child whose name attribute equals the scene name is
 * used, and the path attribute of each of its children is collected. ScanningAssert loads and
 * parses in one call, and IsDone becomes true only if the file was found.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using PokerCommon.Util;
namespace PokerCommon.Resource
{
    /// <summary>
    /// 根据资源文件来读取加载文件
    /// </summary>
    public class AssetScanResourceXmlMode : IAssetScanMode
    {
        private string m_strFileName;
        private string m_strSceneName;
        private bool m_bDone = false;
        private List<string> m_lisLoadAssetPath = new List<string>();
        private string xmlContent = string.Empty;
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="strFileName">讀取的文件</param>
        /// <param name="strSceneName">场景名称</param>
        public AssetScanResourceXmlMode(string strFileName, string strSceneName)
        {
            m_strFileName = AssetUtil.resRelativeDir + strFileName;
            m_strSceneName = strSceneName;
        }
        public void ScanningAssert()
        {
            TextAsset content = Resources.Load(m_strFileName, typeof(TextAsset)) as TextAsset;
            if (content == null)
            {
                // With a missing file the method returns and IsDone stays false, so a loader that
                // polls IsDone keeps waiting.
                Debug.Log("this " + m_strFileName + " not exists");
                return;
            }
            this.xmlContent = content.text;
            this.readConfInfo();
            m_bDone = true;
        }

        /// <summary>
        /// 获取加载资源的路径
        /// </summary>
        /// <returns></returns>
        public List<string> GetAssertPath()
        {
            return m_lisLoadAssetPath;
        }

        /// <summary>
        /// 资源是否解析完成
        /// </summary>
        /// <returns></returns>
        public bool IsDone()
        {
            return m_bDone;
        }

        #region -- readConfInfo 解析xml数据
        /// <summary>
        /// 解析xml数据
        /// </summary>
        private void readConfInfo()
        {
            XmlDocument xml = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            xml.XmlResolver = null;
            xml.LoadXml(xmlContent);
            XmlNodeList nodList = xml.SelectSingleNode("documents").ChildNodes;
            XmlElement sceneInfo = null;
            foreach (XmlNode item in nodList)
            {
                // Every child of "documents" must be an element; a comment or text node would make
                // this cast throw.
                XmlElement xn = (XmlElement)item;
                if (xn.GetAttribute("name") == m_strSceneName)
                {
                    sceneInfo = xn;
                    break;
                }
            }
            // If no scene matches, the list stays empty but the mode still counts as done.
            if (sceneInfo == null)
            {
                return;
            }
            XmlNodeList pathLst = sceneInfo.ChildNodes;
            foreach (XmlNode item in pathLst)
            {
                XmlElement xn = (XmlElement)item;
                // A child without a path attribute adds an empty string, since GetAttribute
                // returns "" for a missing attribute.
                m_lisLoadAssetPath.Add(xn.GetAttribute("path"));
            }
        }
        #endregion
    }
}
