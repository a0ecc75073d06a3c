/********************************************************************
	创建日期:	2013年4月12日
	文件名称:	BY_UIReflection.cs
*********************************************************************/
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.UITool
{
    /// <summary>
    /// UI反射工具
    /// </summary>
    public class BY_UIReflection
    {
        /// <summary>
        /// 类名标题
        /// </summary>
        private const string TAG = "BY_UIReflection ";
        /// <summary>
        /// 给UI挂上对应的脚本(批量)
        /// </summary>
        /// <param name="strScanningScriptNameSpace">命名空间</param>
        /// <returns>脚步列表</returns>
        public static List<Component> UIViewAddScript(UIPanel[] arrPanels, string strScanningScriptNameSpace)
        {
            // Each panel's GameObject name, prefixed with the namespace and a dot when one is
            // given, is resolved with Type.GetType; e.g. Happy_BuYu.View and ShopPanel give
            // Happy_BuYu.View.ShopPanel. Without an assembly-qualified name GetType only searches
            // the calling assembly and mscorlib.
            List<Component> arrScrips = new List<Component>();
            for (int i = 0; i < arrPanels.Length; i++)
            {
                string strTypeName = arrPanels[i].name;
                if (!string.IsNullOrEmpty(strScanningScriptNameSpace))
                {
                    strTypeName = strScanningScriptNameSpace + "." + arrPanels[i].name;
                }
                Type type = Type.GetType(strTypeName);
                if (type == null)
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(TAG + strTypeName + " is not exists,无法用反射机制自动加脚本");
                    }
                    continue;
                }
                // Only direct subclasses of BY_BasePanel pass; a class two levels down is skipped
                // with a warning.
                if (type.BaseType != typeof(BY_BasePanel))
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(TAG + strTypeName + "is not extends BasePanel");
                    }
                    continue;
                }
                // An existing component is reused so repeated calls do not stack duplicate
                // scripts; panels that fail either check are left out, so list positions can
                // differ from those in arrPanels.
                if (arrPanels[i].gameObject.GetComponent(type) != null)
                {
                    arrScrips.Add(arrPanels[i].gameObject.GetComponent(type));
                }
                else
                {
                    arrScrips.Add(arrPanels[i].gameObject.AddComponent(type));
                }
            }
            return arrScrips;
        }
        /// <summary>
        /// 给UI挂上对应的脚本(单个)
        /// </summary>
        /// <param name="strScriptName">脚本类名</param>
        /// <returns>脚步</returns>
        public static Component UIViewAddScript(UIPanel panel, string strScriptName)
        {      
            // The name is used as given, with no namespace prefix; null is returned when it cannot
            // be resolved or does not derive from BY_BasePanel.
            Type type = Type.GetType(strScriptName);
            if (type == null)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + strScriptName + "is not exists,无法用反射机制自动加脚本(2)");
                }
                return null;
            }
            // Accepts a direct subclass of BY_BasePanel or a subclass of one, two levels at most.
            if (type.BaseType != typeof(BY_BasePanel) && type.BaseType.BaseType != typeof(BY_BasePanel))
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + strScriptName + "is not extends BasePanel");
                }
                return null;
            }

            Component component = panel.gameObject.GetComponent(type);
            if (component == null)
            {
                component = panel.gameObject.AddComponent(type);
            }

            return component;
        }
    }

}
