/*
 * Opens, reuses, hides and destroys UI panels keyed by string id. LoadConfig parses uiInfo.xml
 * rows into UIInfo records, and ParseConfig makes them the lookup table. OpenUI takes an id and
 * its row's prefab path, script class, parent node and layer. It either reuses the panel cached in
 * uiArr or instantiates the prefab, attaches the named script by reflection and caches the result.
 * Every opened or reused panel goes through SetUIPanelDepth before ShowUI, so it lands above the
 * other active panels near its anchor, while special ids get fixed depths. The scene-change
 * helpers hide cached panels with positive ids, each sparing its own exceptions.
 */
using Happy_BuYu.Data;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;
using PokerCommon.Util;
using Sdk;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// 管理BY_BasePanel类的UI界面的打开、隐藏、销毁
    /// </summary>
    public class UIManager
    {
        private const string TAG = "UIManager ";
        /// <summary>
        /// Config rows from uiInfo.xml. The list starts empty and ParseConfig replaces it with the
        /// game-data list, so GetUIInfoByNum and InitUIPanelInfo find nothing before that call.
        /// </summary>
        private static List<UIInfo> m_UIConfData = new List<UIInfo>();
        /// <summary>
        /// Cache of live panels keyed by id. OpenUI adds an entry when it instantiates a panel, and
        /// FindUI drops entries whose panel is gone and re-keys pay panels. DestroyUI removes
        /// entries, while HideUI leaves them in place, so a later open reuses the same object.
        /// </summary>
        private static Dictionary<string, BY_BasePanel> uiArr = new Dictionary<string, BY_BasePanel>();
        public static float closeUITime = 0.3f;

        /// <summary>
        /// Both OpenUI overloads set this to true on entry, before any of their checks run.
        /// </summary>
        public static bool isOpenIng;
        public static bool isAllowClickOpenUI;
        /// <summary>
        /// 将层级设置为最小，防止有覆盖
        /// </summary>
        private static string[] num_ExcludeSpecialUI = new string[] { UI_Id.UIId_DebugInfo, UI_Id.UIId_Lb_Tips, UI_Id.UIId_Alert, UI_Id.UIId_ScreenCollider, UI_Id.UIId_AQ_FishGuideUI, UI_Id.UIId_Dianjing };
        /// <summary>
        /// 解析UI配置信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_UIConfData = data.m_UIConfData;
            return true;
        }
        /// <summary>
        /// 配置表中打开UI
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static BY_BasePanel OpenUI(string num, object objEx = null, float x = 0, float y = 0)
        {
            isOpenIng = true;
            // An id with no config row returns null without building anything.
            UIInfo uiInfo = GetUIInfoByNum(num);
            if (uiInfo == null)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError(TAG + "OpenUI() uiInfo=" + uiInfo + ",num=" + num);
                }
                isOpenIng = false;
                return null;
            }

            string uiPfbPath = uiInfo.uiPath;
            string uiClassName = uiInfo.uiClassName;
            string parentNodePath = uiInfo.name_ParentNode;
            string layerName = uiInfo.layerName;
            // The config row supplies the prefab, class, parent and layer arguments; the scale
            // stays at its default of 1.
            return OpenUI(num, uiPfbPath, uiClassName, parentNodePath, layerName, objEx, x, y);
        }

        /// <summary>
        /// 打开UI
        /// </summary>
        /// <param name="num">103(金币界面)</param>
        /// <param name="uiPfbPath"> Prefab/UI/Lb/UI_Lb_Gold</param>
        /// <param name="uiClassName"> StoreUIView</param>
        /// <param name="parentNodePath">UI_Root/Camera_UI_Info/CenterAnchor/OtherNode/ExchangePanel</param>
        /// <returns></returns>
        public static BY_BasePanel OpenUI(string num, string uiPfbPath, string uiClassName, string parentNodePath = null, 
            string layerName = null, object objEx = null, float x = 0, float y = 0, float scl = 1)
        {
            isOpenIng = true;
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "OpenUI() 将打开UI " + num);
            }
            // Without the root object no parent path can be resolved, so nothing is opened.
            if ((null == MyRoot.self) || (null == MyRoot.self.transform))
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError(TAG + "OpenUI() MyRoot = null");
                }
                return null;
            }
            
            // A cached panel, or for the pay ids a cached sibling that FindUI re-keys, skips the
            // whole build block below. In that case x, y and scl have no effect; they only apply
            // when the prefab is freshly instantiated.
            var ui = FindUI(num);//检查输入参数所需UI,有则返回

            if (ui == null)//无则加载
            {
                //0:表示该条UI信息属于消息驱动界面，uiClassName等界面信息暂时无用
                if (string.IsNullOrEmpty(uiClassName) || "0".Equals(uiClassName))
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(TAG + "OpenUI() uiClassName=" + uiClassName + ",num=" + num);
                    }
                    isOpenIng = false;
                    return null;
                }

                // A missing or "0" parent path falls back to the center anchor node.
                if (string.IsNullOrEmpty(parentNodePath) || "0".Equals(parentNodePath))
                {
                    parentNodePath = "UI_Root/Camera_UI_Info/CenterAnchor";
                }

                // The path is first tried relative to the root object's transform and then as a
                // scene-wide GameObject.Find path. If both fail, parent stays null.
                var parent = MyRoot.self.transform.Find(parentNodePath);
                if (parent == null)
                {
                    GameObject go = GameObject.Find(parentNodePath);
                    if (go != null)
                    {
                        parent = go.transform;
                    }
                }

                Vector3 pos = Tools.GetVector3(x, y, 0);
                Vector3 scale = Tools.GetVector3(scl, scl, 1);
                if (num == UI_Id.UIId_Lb_Bottom2)
                {
                    uiPfbPath = AssetUtil.resRelativeDir + uiPfbPath;
                }
                else
                {
                    uiPfbPath = AssetUtil.resRelativeDir + uiPfbPath;
                }
                //加载
                GameObject obj = Tools.makeInstance(uiPfbPath, parent, pos, Quaternion.identity, scale);

                if (obj == null)
                {
                    return null;
                }

                obj.SetActive(true);
                // The new object is named after the last path segment; for example, a path ending
                // in "/UI_Lb_Gold" gives the name "UI_Lb_Gold".
                obj.name = uiPfbPath.Substring(uiPfbPath.LastIndexOf("/") + 1);

                // Rows with no layer name put the panel on layer "UI_Info".
                if (string.IsNullOrEmpty(layerName))
                {
                    layerName = "UI_Info";
                }
                BY_GameObjectUtil.SetLayer(obj.transform, layerName);

                // The prefab root must carry a UIPanel. It becomes ui.Panel, which is what
                // SetUIPanelDepth adjusts.
                UIPanel panel = obj.GetComponent<UIPanel>();

                if (panel == null)
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(TAG + "OpenUI() 无UIPanel，num=" + num);
                    }
                    isOpenIng = false;
                    return null;
                }

                // 挂到具体的UI脚本;这里即：根据xml读出来的uiName对象中，设计好的UI界面类，以及进行了相关初始化操作
                Component c = BY_UIReflection.UIViewAddScript(panel, uiClassName);
                // The script is added by the class name from the config row; a null result ends
                // the open with null.
                if (c == null)
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(TAG + "OpenUI() com=null" + c + ",num=" + num);
                    }
                    isOpenIng = false;
                    return null;
                }

                // The added component must derive from BY_BasePanel, or this cast throws
                // InvalidCastException.
                ui = (BY_BasePanel)c;

                ui.Num = num;
                ui.Panel = panel;
                // Anchor is the UIAnchor on the parent node. SetUIPanelDepth scans from that
                // anchor's parent to rank this panel against its neighbours.
                ui.Anchor = parent.GetComponent<UIAnchor>();

                //加载新UI时，若有重复就会出异常，解决方案1:换字典;解决方案2,订单处先Remove再Add
                uiArr.Add(num, ui);
            }
            // Reached for both fresh and cached panels. The depth is recomputed before every
            // ShowUI, so a reopened panel is lifted above anything opened since it was last shown.
            if (ui != null)
            {
                SetUIPanelDepth(ui);
                ui.ShowUI(objEx);
            }
            isOpenIng = false;
            return ui;
        }

        /// <summary>
        /// Returns the cached panel for an id and cleans up stale entries along the way. A stored
        /// panel that compares equal to null, as a destroyed Unity object does under Unity's ==
        /// operator, is treated as missing and its key is removed.
        /// </summary>
        public static BY_BasePanel FindUI(string num)
        {
            string siblingNum = string.Empty;
            BY_BasePanel ui = null;
            if (uiArr.ContainsKey(num))
            {
                ui = uiArr[num];
            }
            if (ui == null)
            {
                uiArr.Remove(num);
                // The three pay ids share one panel. When the requested pay id is not cached,
                // another cached pay panel is tried: diamond tries gold then coupon, gold tries
                // diamond then coupon, and coupon tries diamond then gold. For any other id, no
                // sibling is tried.
                if (num == UI_Id.UIId_PayDiamond)
                {
                    siblingNum = UI_Id.UIId_PayGold;
                    if (!uiArr.ContainsKey(siblingNum))
                    {
                        siblingNum = UI_Id.UIId_PayCoupon;
                    }
                }
                else if (num == UI_Id.UIId_PayGold)
                {
                    siblingNum = UI_Id.UIId_PayDiamond;
                    if (!uiArr.ContainsKey(siblingNum))
                    {
                        siblingNum = UI_Id.UIId_PayCoupon;
                    }
                }
                else if (num == UI_Id.UIId_PayCoupon)
                {
                    siblingNum = UI_Id.UIId_PayDiamond;
                    if (!uiArr.ContainsKey(siblingNum))
                    {
                        siblingNum = UI_Id.UIId_PayGold;
                    }
                }
                // If no sibling is open, siblingNum is the last fallback tried, ContainsKey is
                // false, and ui stays null.
                if (uiArr.ContainsKey(siblingNum))
                {
                    // The sibling panel is moved under the requested id and its Num changed.
                    // Example: with only "101" (gold) cached, FindUI("102") returns that panel,
                    // now keyed and numbered "102", and "101" is gone. OpenUI then shows it as the
                    // diamond page instead of building a new panel.
                    ui = uiArr[siblingNum];
                    ui.Num = num;
                    uiArr.Remove(siblingNum);
                    uiArr.Add(num, ui);
                }
            }
            // Nothing was found, so both keys are dropped and no stale entry survives.
            if (ui == null)
            {
                uiArr.Remove(num);
                uiArr.Remove(siblingNum);
            }
            return ui;
        }

        /// <summary>
        /// UI销毁  
        /// </summary>
        /// <param name="num"></param>
        public static void DestroyUI(string num)
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "销毁UI " + num);
            }
            BY_BasePanel ui = null;
            if (uiArr.ContainsKey(num))
            {
                ui = uiArr[num];
            }
            // The entry is removed before the panel's own DestroyUI runs, and then unused
            // resources are unloaded. An id that is not cached does nothing.
            if (ui != null)
            {
                uiArr.Remove(num);
                ui.DestroyUI();
                ui = null;
                Tools.ResUnload(false);
            }
        }

        /// <summary>
        /// UI隐藏  
        /// </summary>
        /// <param name="num"></param>
        public static void HideUI(string num)
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "隐藏UI " + num);
            }
            BY_BasePanel ui = null;
            if (uiArr.ContainsKey(num))
            {
                ui = uiArr[num];
            }

            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "隐藏UI ui=" + ui);
            }

            // Only the panel's HideUI is called and its uiArr entry stays. An unknown id is a
            // no-op apart from the log lines.
            if (ui != null)
            {
                ui.HideUI();
            }
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static bool UiIsShow(string num)
        {
            // Goes through FindUI, so asking about a pay id can re-key a cached sibling pay panel
            // as a side effect. The result is the panel's own activeSelf, which ignores whether
            // its parents are active.
            BY_BasePanel ui = FindUI(num);
            if (ui != null)
            {
                return ui.gameObject.activeSelf;
            }
            return false;
        }

        /// <summary>
        /// 设置UI的Panel的depth，保持子UI都比父亲节点depth大，即保证父节点都比子节点在更下方
        /// </summary>
        /// <param name="ui"></param>
        public static void SetUIPanelDepth(BY_BasePanel ui)
        {
            // The old root depth is kept so that the same shift can be applied to the child panels
            // once the root has moved.
            int depth_Ui = ui.Panel.depth;
            // Special ids get fixed depths regardless of what else is open: Dianjing 900, Lb_Tips
            // 901, Alert 902, ScreenCollider 903 and DebugInfo 1000. UIId_AQ_FishGuideUI is in the
            // list but has no branch here, so it keeps its prefab depth and its shift is 0.
            if (Tools.intArrContain(num_ExcludeSpecialUI, ui.Num))
            {
                if (ui.Num == UI_Id.UIId_DebugInfo)
                {
                    ui.Panel.depth = 1000;
                }
                else if (ui.Num == UI_Id.UIId_Dianjing)
                {
                    ui.Panel.depth = 900;
                }
                else if (ui.Num == UI_Id.UIId_Lb_Tips)
                {
                    ui.Panel.depth = 901;
                }
                else if (ui.Num == UI_Id.UIId_Alert)
                {
                    ui.Panel.depth = 902;
                }
                else if (ui.Num == UI_Id.UIId_ScreenCollider)
                {
                    ui.Panel.depth = 903;
                }
            }
            else
            {
                // Any other panel goes one above the highest depth among the active panels under
                // every anchor beside its own. This panel's own tree and any open special-id panel
                // are left out of that count. With nothing else open the maximum is 0 and the
                // depth becomes 1.
                int depth_Parent = GetUiPanelMaxDepth(ui.Anchor.transform.parent, false, ui.gameObject, true);
                ui.Panel.depth = depth_Parent + 1;
            }

            // depth_Ui now holds the shift. Example: the prefab root is at 5 and the highest other
            // panel is at 40, so the root becomes 41 and the shift is 36. Child panels at 6 and 8
            // then become 42 and 44, keeping their order above the root.
            depth_Ui = ui.Panel.depth - depth_Ui;

            // Inactive children are included, so panels that are hidden now still move with the
            // root and keep their place once they are shown.
            UIPanel[] panChildrens = ui.gameObject.GetComponentsInChildren<UIPanel>(true);
            if (panChildrens == null)
            {
                return;
            }

            for (int i = 0; i < panChildrens.Length; i++)
            {
                // GetComponentsInChildren also returns the root's own UIPanel, which was already
                // set above, so it is skipped here.
                if (panChildrens[i].gameObject != ui.gameObject)
                {
                    panChildrens[i].depth += depth_Ui;
                }
            }
        }

        /// <summary>
        /// 获取指定根节点下，UI的最大层级
        /// 例：若所有界面的整体UI层级处于100-200，则界面的层级深度都在此区间内。
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="includeInactive"></param>
        /// <param name="go_SelfPan"></param>
        /// <param name="isExcludeSelfPan"></param>
        /// <returns></returns>
        private static int GetUiPanelMaxDepth(Transform parent, bool includeInactive = true, GameObject go_SelfPan = null, bool isExcludeSelfPan = true)
        {
            // Starts at 0, so the result is never negative, and panels with negative depth cannot
            // lower it.
            int depth = 0;

            // Each anchor's panels are scanned separately. With nested anchors a panel can be
            // visited more than once, which cannot change the maximum.
            UIAnchor[] temp_Anchors = parent.GetComponentsInChildren<UIAnchor>(includeInactive);
            if (temp_Anchors == null)
            {
                return depth;
            }

            for (int i = 0; i < temp_Anchors.Length; i++)
            {
                UIPanel[] temp_Uipans = temp_Anchors[i].GetComponentsInChildren<UIPanel>(includeInactive);
                if (temp_Uipans == null)
                {
                    continue;
                }
                for (int j = 0; j < temp_Uipans.Length; j++)
                {
                    UIPanel temp_Uipan = temp_Uipans[j];
                    // Transform.IsChildOf is also true for the transform itself, so this skips
                    // every panel inside the UI being placed. Without this check, a reopened panel
                    // would count its own previous depth and climb by one on each open.
                    if (isExcludeSelfPan && (temp_Uipan == go_SelfPan || temp_Uipan.transform.IsChildOf(go_SelfPan.transform)))//判断当前pan自己以及子pan不参与比较
                    {
                        continue;
                    }
                    // Panels that belong to an open special-id UI are skipped, so their fixed 900+
                    // depths do not push ordinary panels above them.
                    if (IsExcludeSpecialUI(temp_Uipan))//输入的参数排除的pan已经打开显示在界面上，则不参与比较
                    {
                        continue;
                    }
                    if (temp_Uipan.depth > depth)
                    {
                        depth = temp_Uipan.depth;//获取该UI节点下所有界面中最大的UI层级
                    }
                }
            }
            return depth;
        }

        /// <summary>
        /// 检查（同时激活）传入的界面是否处于同时激活的状态
        /// </summary>
        /// <param name="pan"></param>
        /// <returns></returns>
        private static bool IsExcludeSpecialUI(UIPanel pan)
        {
            BY_BasePanel ui = null;
            // Calls FindUI for each special id on every panel checked, so it can also drop stale
            // cache entries for those ids. Returns true when pan sits on a special panel's
            // GameObject or anywhere inside its transform.
            for (int i = 0; i < num_ExcludeSpecialUI.Length; i++)
            {
                ui = FindUI(num_ExcludeSpecialUI[i]);
                if ((ui != null) && (ui.gameObject != null))
                {
                    if ((pan == ui.gameObject) || (pan.transform.IsChildOf(ui.transform)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 清理
        /// </summary>
        public static void Clear()
        {
            // Only forgets the references: the panel GameObjects are neither destroyed nor hidden,
            // and later OpenUI calls build new instances.
            uiArr.Clear();
        }

        /// <summary>
        /// 获取大厅所有可能发生界面激活的UI面板信息
        /// </summary>
        /// <param name="list_ComPanel">输出参数，在大厅逻辑中，比如点击界面的返回按钮回到大厅时会调用此方法.
        ///                             列表存储所有未激活的父节点界面，用于第三方点击返回大厅后，检查这些面板某些子节点是否发生激活，有发生激活则激活父节点</param>
        /// <param name="list_SonPanel"></param>
        public static void InitUIPanelInfo(List<BY_SonPanelInfo> list_ComPanel, List<BY_SonPanelInfo> list_SonPanel)
        {
            if ((m_UIConfData == null) || (list_ComPanel == null) || (list_SonPanel == null))
            {
                return;
            }
            for (int i = 0; i < m_UIConfData.Count; i++)
            {
                UIInfo obj = m_UIConfData[i];
                // Only rows whose class name is "0" are collected; these are the message-driven
                // entries that OpenUI refuses to open. Rows with a real class are skipped.
                if (!obj.uiClassName.Equals("0"))//根据 界面的配置信息类 中所描述的信息判断某个界面是否存在
                {
                    continue;
                }
                // Type 1 rows go to list_ComPanel and type 2 rows to list_SonPanel; rows of any
                // other type are ignored.
                if (obj.type == 1)
                {
                    list_ComPanel.Add(new BY_SonPanelInfo(
                        obj.uiRootPath,
                        obj.name_ParentNode,
                        obj.uiPath,
                        string.Empty,
                        obj));
                }
                else if (obj.type == 2)
                {
                    list_SonPanel.Add(new BY_SonPanelInfo(
                        obj.uiRootPath,
                        obj.name_ParentNode,
                        obj.uiPath,
                        string.Empty,
                        obj));
                }
            }
        }

        /// <summary>根据编号，返回相应的UIInfo</summary>
        /// <param name="num">编号</param>
        /// <returns></returns>
        public static UIInfo GetUIInfoByNum(string num)
        {
            // Linear search in file order. If two rows share a num the first one wins, and an
            // unknown num gives null.
            for (int i = 0; i < m_UIConfData.Count; i++)
            {
                UIInfo info = m_UIConfData[i];
                if (info.num == num)
                {
                    return info;
                }
            }
            return null;
        }

        #region 特殊含义的UI处理
        /// <summary>
        /// 进入捕鱼场景隐藏UI
        /// </summary>
        public static void EnterFishSceneHideUI()
        {
            foreach (KeyValuePair<string, BY_BasePanel> kvp in uiArr)
            {
                // Only active panels with an id above zero are hidden. Negative-id lobby frame,
                // tips and alert panels stay open, as does Dianjing, and every entry stays in
                // uiArr. A Num that is not an integer makes int.Parse throw, which stops the loop.
                if (kvp.Value != null && kvp.Value.gameObject.activeSelf && int.Parse(kvp.Value.Num) > 0 && kvp.Value.Num != UI_Id.UIId_Dianjing)
                {
                    kvp.Value.HideUI();
                }
            }
        }
        /// <summary>
        /// 捕鱼场景返回大厅关闭UI
        /// </summary>
        public static void FishSceneBackLobbyHideUI()
        {
            foreach (KeyValuePair<string, BY_BasePanel> kvp in uiArr)
            {
                // Same rule as EnterFishSceneHideUI, but it also spares the enter-aquarium panel.
                if (kvp.Value != null && kvp.Value.gameObject.activeSelf && int.Parse(kvp.Value.Num) > 0 && kvp.Value.Num != UI_Id.UIId_ShowEnterAquariumUI && kvp.Value.Num != UI_Id.UIId_Dianjing)
                {
                    kvp.Value.HideUI();
                }
            }
        }

        /// <summary>
        /// 捕鱼场景返回大厅关闭UI
        /// </summary>
        public static void FishSceneBackLobbyHideUI_GameFriendUI()
        {
            foreach (KeyValuePair<string, BY_BasePanel> kvp in uiArr)
            {
                // Same positive-id rule, but it spares the friend invite and ranking panels as
                // well as Dianjing.
                if (kvp.Value != null && kvp.Value.gameObject.activeSelf && int.Parse(kvp.Value.Num) > 0 && kvp.Value.Num != UI_Id.UIId_GameFriendBeInvite && kvp.Value.Num != UI_Id.UIId_Lb_RankingPanel && kvp.Value.Num != UI_Id.UIId_Dianjing)
                {
                    kvp.Value.HideUI();
                }
            }
        }

        /// <summary>
        /// 返回选场景关闭UI
        /// </summary>
        public static void BackSelectUISceneHideUI()
        {
            foreach (KeyValuePair<string, BY_BasePanel> kvp in uiArr)
            {
                // Same positive-id rule, but it spares the enter-aquarium, friend invite and
                // Dianjing panels.
                if (kvp.Value != null && kvp.Value.gameObject.activeSelf && int.Parse(kvp.Value.Num) > 0 && kvp.Value.Num != UI_Id.UIId_ShowEnterAquariumUI && kvp.Value.Num != UI_Id.UIId_GameFriendBeInvite && kvp.Value.Num != UI_Id.UIId_Dianjing)
                {
                    kvp.Value.HideUI();
                }
            }
        }

        /// <summary>
        /// 判断是否有UI正在显示 
        /// </summary>
        /// <returns></returns>
        public static bool CheckIsHaveUIOpen()
        {
            foreach (KeyValuePair<string, BY_BasePanel> kvp in uiArr)
            {
                // Counts only active panels with positive ids, ignoring the ranking panel and
                // UIId_RunningPackLlight. It returns true at the first match after logging that
                // panel's id.
                if (kvp.Value != null && int.Parse(kvp.Value.Num) > 0 && kvp.Value.gameObject.activeSelf && kvp.Value.Num != UI_Id.UIId_Lb_RankingPanel && kvp.Value.Num != UI_Id.UIId_RunningPackLlight)
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(TAG + " 打开界面的编号ui.Value.Num=" + kvp.Value.Num);
                    }
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>加载UIInfo.xml配置表</summary>
        /// <param name="m_pConfReader">读取器</param>
        /// <param name="m_ConfGameData">返回读取数据</param>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string xmlContent = string.Empty;
            //读取信息基类
            {
                xmlContent = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/uiInfo.xml");
                m_pConfReader.LoadStr(xmlContent);
                int i = 0;
                // Reads keys ui_1 through ui_200 of section "uiInfo". i is raised before the read,
                // so ui_0 is never read and ui_201 onward are ignored. Empty or missing keys are
                // skipped, so the numbering may have gaps.
                while (i < 200)
                {
                    //N行
                    i++;
                    string temp = m_pConfReader.GetString("uiInfo", string.Format("ui_{0}", i), string.Empty);
                    if (string.IsNullOrEmpty(temp))
                    {

                    }
                    else
                    {
                        // Each row is tab-separated. Rows are appended to m_UIConfData, so a
                        // second call adds duplicates, and GetUIInfoByNum would still return the
                        // first of them.
                        List<string> list = Tools.SplitToStrArr(temp, '\t');
                        if (list == null) { continue; }
                        UIInfo param = new UIInfo();
                        param.Init(list);
                        m_ConfGameData.m_UIConfData.Add(param);
                    }
                }
            }
        }
    }
    /// <summary>
    /// One uiInfo.xml row. A uiClassName of "0" marks a message-driven entry, and type 1 or 2 sorts
    /// those entries in InitUIPanelInfo. A name_ParentNode of "0" makes OpenUI use the center
    /// anchor.
    /// </summary>
    [System.Serializable]
    public class UIInfo
    {
        public string num;
        public string name;
        public string name_Pfb;
        public byte type;
        /// <summary>控制面板类型的根节点</summary>
        public string uiRootPath;
        /// <summary>挂载UI的根节点</summary>
        public string name_ParentNode;
        public string uiPath;
        public string layerName;
        public string uiClassName;
        public UIInfo() { }
        /// <summary>解析当前UI的UI配置信息</summary>
        /// <param name="list_Info">界面的配置信息</param>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }
            // Columns in order are num, name, type, uiRootPath, name_ParentNode, uiPath, layerName
            // and uiClassName. A row with fewer than eight columns throws from the list indexer,
            // and type must parse as a byte (0 to 255).
            num = list_Info[0];
            name = list_Info[1];
            type = byte.Parse(list_Info[2]);
            uiRootPath = list_Info[3];
            // A "0" root path is stored as empty, whereas name_ParentNode and uiClassName keep
            // their "0", which OpenUI and InitUIPanelInfo test for.
            if (uiRootPath == "0")
            {
                uiRootPath = string.Empty;
            }
            name_ParentNode = list_Info[4];
            uiPath = list_Info[5];
            layerName = list_Info[6];
            uiClassName = list_Info[7];
            // The prefab name is the text after the last slash, so "Prefab/UI/Lb/UI_Lb_Gold" gives
            // "UI_Lb_Gold". With no slash, LastIndexOf returns -1 and the whole path is kept.
            name_Pfb = uiPath.Substring(uiPath.LastIndexOf("/") + 1);
        }
    }
    /// <summary>
    /// Ids are strings: they serve as uiArr keys and are matched against the num column of
    /// uiInfo.xml. The sign matters because the scene-change helpers and CheckIsHaveUIOpen parse
    /// the id and act only on values above zero, so negative ids are never hidden or counted by
    /// them.
    /// </summary>
    public class UI_Id
    {
        public const string UIId_Login = "-101";
        public const string UIId_Download = "-102";
        public const string UIId_Alert = "-103";
        public const string UIId_ScreenCollider = "-104";
        public const string UIId_LbBg = "-105";
        public const string UIId_LanguageSelect = "-106";

        /// <summary>
        /// Gets fixed depth 1000 in SetUIPanelDepth, the highest of the special ids.
        /// </summary>
        public const string UIId_DebugInfo = "-126";

        public const string UIId_Lb_ModeSelect = "-201";
        public const string UIId_Lb_Top = "-202";
        public const string UIId_Lb_Bottom = "-203";
        public const string UIId_Lb_Left = "-204";
        public const string UIId_Lb_Right = "-205";
        public const string UIId_Lb_Tips = "-206";
        public const string UIId_Lb_ChooseScene = "-207";

        /// <summary>
        /// The three pay ids share a single panel instance through FindUI's re-keying.
        /// </summary>
        public const string UIId_PayGold = "101";
        public const string UIId_PayDiamond = "102";
        public const string UIId_PayCoupon = "103";

        public const string UIId_PayWait = "301";

        public const string UIId_Bag = "113";

        public const string UIId_SailPlayEffectPanel = "119";

        public const string UIId_SailShowAward = "120";

        public const string UIId_GamePause = "125";

        public const string UIId_Lb_Top2 = "127";

        public const string UIId_Lb_Bottom2 = "128";

        public const string UIId_Lb_Feedback = "126";

        public const string UIId_Lb_Eff_EnterFishSceneByIsland = "201";
        public const string UIId_Lb_Notice = "202";

        public const string UIId_Lb_IslandInfo = "203";

        public const string UIId_Lb_FirstRecharge = "129";

        public const string UIId_Lb_MonthCard = "130";

        public const string UIId_Lb_Forge = "131";

        public const string UIId_Lb_Vip = "132";

        public const string UIId_Lb_MGMessage = "133";

        public const string UIId_Lb_Lottery = "134";

        public const string UIId_Lb_AwardFishPanel = "135";

        public const string UIId_Lb_EverydayLoginGift = "136";

        public const string UIId_Lb_ShowAwardUI = "137";

        public const string UIId_Lb_ActivityAdvertisement = "138";

        public const string UIId_Lb_ChooseLotteryPanel = "139";

        public const string UIId_Bag_SecondInfoUI = "140";

        public const string UIId_Bag_SecondGiveUI = "141";

        public const string UIId_BrokeAlert = "142";

        public const string UIId_Lb_RankingPanel = "143";

        public const string UIId_Lb_CopyMap = "144";

        public const string UIId_RunningPackLlight = "145";

        public const string UIId_ReceiveGiftPanel = "146";

        public const string UIId_ShowQingTongPaoZuo = "147";

        public const string UIId_LoginNotice = "148";

        public const string UIId_ExchangeCode = "149";

        public const string UIId_Lb_ShowAwardUI02 = "150";

        public const string UIId_Lb_ContinueGift = "151";

        public const string UIId_Lb_EnterGameSpecialAlert = "152";
        //兑换商城
        public const string UIId_Lb_ExchangeShop = "153";

        public const string UIId_Lb_ExchangeShopInfo = "154";

        public const string UIId_Lb_ShareMain = "155";

        public const string UIId_Lb_ShareCode = "156";

        public const string UIId_Lb_ShareAward = "157";

        //渔场决斗场快速匹配
        public const string UIId_Lb_FastMatchSignUp = "158";

        public const string UIId_FastMatchWait = "159";

        public const string UIId_FastMatchResult = "160";

        public const string UIId_FastMatchNotQualify = "161";

        public const string UIId_DayTask = "162";

        public const string UIId_FastMatchStartEff = "163";

        public const string UIId_FastMatchRule = "164";

        //新鱼界面
        public const string UIId_AO_Strengthen = "165";

        public const string UIId_AO_Skill = "166";
        //房间选择界面
        public const string UIId_ChooseRoomPanel = "167";

        //新任务
        public const string UIId_NewTask = "168";

        public const string UIId_GoldenMiner = "169";
        //好友界面
        public const string UIId_Friend = "170";

        public const string UIId_FriendSearch = "171";

        public const string UIId_Rank = "172";

        public const string UIId_FriendYZ = "173";
        //公会
        public const string UIId_Faction = "174";

        public const string UIId_FactionList = "175";

        public const string UIId_FactionMember = "176";

        public const string UIId_FactionRank = "177";

        public const string UIId_FactionCreat = "178";

        public const string UIId_FactionAudit = "179";
        //私聊界面
        public const string UIId_FriendChat = "180";


        //水族馆打开界面
        public const string UIId_AQ_Friend = "181";

        public const string UIId_AQ_Shop = "182";

        public const string UIId_AQ_Bottom = "183";
        //包系统提示界面
        public const string UIId_FirstKillRedPacketFish = "184";

        public const string UIId_Bag_RedPacketUI = "185";

        public const string UIId_FactionRedPacket = "186";

        public const string UIId_FactionRankGS = "187";

        public const string UIId_Lb_ShowAwardUI03 = "188";

        public const string UIId_FactionSetting = "189";

        public const string UIId_Lb_ShowAwardUI04 = "190";

        public const string UIId_EnergyExchange = "191";

        public const string UIId_AQ_Storage = "192";

        public const string UIId_MinerEntryAlert = "193";

        public const string UIId_MinerChoiceProp = "194";

        public const string UIId_FactionChat = "195";

        public const string UIId_CustomizeActivity = "196";

        public const string UIId_AQ_FishTopUi = "197";
        //金矿活动界面
        public const string UIId_MinerMapAward = "198";
        //鱼图鉴
        public const string UIId_AQ_FishInfo = "199";
        //图鉴鱼信息
        public const string UIId_AQ_FishInfo_Storage = "200";
        //四倍弹出
        public const string UIId_MinerStarAlert = "204";
        //领取奖励
        public const string UIId_Lb_ShowAwardUI06 = "205";
        //大厅信使界面
        public const string UIId_Lb_Assistant = "206";
        //好友排行榜
        public const string UIId_MinerFriendRank = "207";
        //角色界面
        public const string UIId_RoleInfo = "208";
        //水族馆打开界面二级
        public const string UIId_AQ_Top = "209";
        //金矿教学提示
        public const string UIId_MinerTeach = "210";
        //关于
        public const string UIId_AQ_NewHelp = "211";
        //游戏里的跑马系统
        public const string UIId_RunningPackLlight_Game = "212";
        //水族馆指引
        public const string UIId_AQ_FishGuideUI = "213";
        //宠物升级
        public const string UIId_UI_SZX_LVUP = "214";
        //新手指引
        public const string UIId_NewPlayerTeach = "215";
        //水族馆右侧
        public const string UIId_AQ_Right = "216";
        //牛蛋派对
        public const string UIId_MinerDouble = "217";
        //牛蛋排行
        public const string UIId_NiudanRank = "218";
        //金矿模式选择界面
        public const string UIId_MinerModeSelect = "219";
        //金矿匹配
        public const string UIId_MinerMatching = "220";

        public const string UIId_Lb_ShowAwardUI07 = "221";
        //游戏任务
        public const string UIId_Lb_ShowGameTask = "222";
        //捕鱼助手
        public const string UIId_AQ_HelperUI = "223";

        public const string UIId_AQ_FishRename = "224";

        public const string UIId_AQ_Funiture_Option = "225";
        //牛蛋奇遇赛报名
        public const string UIId_MinerDoubleMatchSignUp = "226";
        //扩建水槽
        public const string UIId_AQ_ExpandTank = "227";
        //羁绊
        public const string UIId_AQ_Fetter = "228";

        public const string UIId_Lb_ShowAwardUI_More = "229";
        //分享提示界面
        public const string UIId_AQ_Share = "230";
        //鱼券兑换界面
        public const string UIId_AQ_BuyItemUI = "231";
        //邀请好友界面
        public const string UIId_AQ_InviteFriend = "232";
        //包裹数量提示界面
        public const string UIId_AQ_NumUI = "233";
        //赋予实物和优惠券的界面
        public const string UIId_ActivityCallExchangeInfo = "234";
        //升级界面
        public const string UIId_AQ_TankUp = "235";
        //多端登陆
        public const string UIId_AQ_MultLogin = "236";
        //特殊捕鱼消息界面
        public const string UIId_ShowSpecialInfo = "237";
        //进入水族馆界面
        public const string UIId_ShowEnterAquariumUI = "238";
        //显示右下角按键提示界面
        public const string UIId_ShowLeftDownBtnAlertUI = "239";
        //游戏场中好友界面
        public const string UIId_GameFriendUI = "240";
        //好友邀请
        public const string UIId_GameFriendBeInvite = "241";
        //点击鱼出现的pan
        public const string UIId_AQ_FishInfoList = "242";

        public const string UIId_AQ_ObtainInfo = "243";
        //VIP补充奖励
        public const string UIId_VIPSupplementGoldTips = "244";
        //联机副本
        public const string UIId_MinerMultiplayer = "245";
        //金矿中的特权界面
        public const string UIId_TeQuan = "246";
        //公会boss中的邀请界面
        public const string UIId_FactionDice = "247";
        //金矿的教学界面
        public const string UIId_ClassicMinerTeach = "248";
        //开通QQ会员的窗口
        public const string UIId_OpenQQVip = "249";
        //回流礼券兑换界面
        public const string UIId_GiveNew = "250";
        //会员一：船头摆设
        public const string UIId_Fishery_Mourre = "251";
        //会员一：船底
        public const string UIId_Fishery_Treasure = "252";
        //竞技场模式选择
        public const string UIId_AthleticsModeSelect = "253";

        //***********************系统ID*****************
        //排行榜
        public const string UIId_PrizeRank = "254";

        public const string UIId_BigPrizeMainUI = "255";
        //(游戏分享界面)
        public const string UIId_GameShare = "256";
        //并WIFI成功界面
        public const string UIId_FreeWifi = "257";

        //访问好友
        public const string UIId_AQ_Visit_Friend = "258";
        //添加好友
        public const string UIId_UI_AQ_AddFriend = "259";

        public const string UIId_QGameKitWait = "260";
        //邮件添加方式
        public const string UIId_Fishery_UI_MailAddType = "261";
        //报名结算界面
        public const string UIId_DailyMatch_Result = "262";
        //每日赛报错和每日赛龙帝战公告
        public const string UIId_DailyMatchNotice = "266";

        //大奖赛规则UI
        public const string UIId_UI_DailyMatchHelp = "267";

        //每日赛、巨齿鲨锦标赛排行榜
        public const string UIId_UI_DailyMatchRank = "264";
        public const string UIId_BigPrize_UI_DailyChoiceRoom2 = "265";
        //老鱼新换公告
        public const string UIId_AQ_OldFish_Notice = "263";
        //新手指引
        public const string UIId_AQ_OldFish_Guide = "268";
        //二次确认分享
        public const string UIId_ConfirmShare = "269";

        public const string UIId_ActivityHQDTD = "270";

        public const string UIId_MinerMapTop = "271";

        public const string UIId_BottomSettings = "272";

        //大奖赛
        public const string UIId_GrandPrix_Rule = "273";

        public const string UIId_GrandPrix_ConChallenge = "274";

        public const string UIId_GrandPrix_ReceiveAward = "275";

        public const string UIId_GrandPrix_WindUp = "276";

        //扩展地图
        public const string UIId_ClubExtend_List = "277";
        //微信红包入口
        public const string UIId_WeiXinRedPacket = "278";

        public const string UIId_ForgeLobbyTeach = "279";

        public const string UIId_SendFriendMsg = "280";

        public const string UIId_FriendRecruit = "281";
        //大厅推荐
        public const string UIId_Tuijian = "282";
        #region 赛制
        //赛程选择
        public const string UIId_MatchSelect = "1101";
        //赛程进度
        public const string UIId_MatchStart = "1102";
        //赛程结算
        public const string UIId_MatchResult = "1103";
        //赛程规则
        public const string UIId_MatchRule = "1104";
        #endregion

        #region 捕鱼场景内的UI ID
        /// <summary>
        /// Fish-scene ids sit in the 5000 range. Being positive, they are hidden by the
        /// scene-change helpers just like lobby pop-ups, except for Dianjing.
        /// </summary>
        public const string UIId_FishScene_BossFishCome = "5001";

        public const string UIId_FishScene_FishSchool = "5002";

        public const string UIId_FishScene_LvUp = "5003";

        public const string UIId_FishScene_NbombAim = "5004";

        public const string UIId_FishScene_BaoFu = "5005";

        public const string UIId_FishScene_EquipmentGunSkinPanel = "5006";

        public const string UIId_FishScene_Chat = "5007";

        public const string UIId_FishScene_EnterAnim = "5008";

        public const string UIId_AutoSendFireAlert = "5009";

        /// <summary>
        /// Spared by every scene-change hide helper, and given fixed depth 900 in SetUIPanelDepth.
        /// </summary>
        public const string UIId_Dianjing = "5010";
        //点晶系统锻造新手引导界面
        public const string UIId_ForgeFishSceneTeach = "5011";

        #endregion
    }
}
