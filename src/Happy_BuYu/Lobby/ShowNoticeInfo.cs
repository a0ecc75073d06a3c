/*
 * Binds one notice row's labels and separator to a cloned GameObject and lays them out. Init fills
 * the public fields whose type name starts with "UI" by reflection, matching each one to a child
 * component with the same name and exact type. SetNoticeInfo then sets the texts and stacks the
 * content below the title and the time below the content, using their heights. RealeaseAllObjInfo
 * destroys the row's GameObject.
 */
using System;
using UnityEngine;
using ProtoBuf;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 广播数据实体
    /// </summary>
    public class ShowNoticeInfo
    {
        public GameObject ObjNoticeInfo;  //整个GameObject
        public UILabel title_lab;
        public UILabel content_lab;
        public UILabel time_lab;
        public UISprite split_spr;

        private int m_iIndex;

        public void RealeaseAllObjInfo()
        {
            if (ObjNoticeInfo != null)
            {
                UnityEngine.Object.Destroy(ObjNoticeInfo);
                ObjNoticeInfo = null;
            }
        }

        public void Init(GameObject go, int iIndex)
        {
            ObjNoticeInfo = go;

            // 取得所有子控件，并用反射赋值成员变量
            Component[] components = go.gameObject.GetComponentsInChildren<Component>(true);
            System.Reflection.FieldInfo[] fInfo = this.GetType().GetFields();
            for (int i = 0; i < fInfo.Length; i++)
            {
                // 类型必须以 UI 开头
                if (fInfo[i].FieldType.Name.Substring(0, 2) != "UI")
                    continue;
                for (int j = 0; j < components.Length; j++)
                {
                    // 名字必须相同，类型必须相同
                    if ((fInfo[i].Name == components[j].name) &&
                        (fInfo[i].FieldType == components[j].GetType()))
                    {
                        fInfo[i].SetValue(this, components[j]);
                        break;
                    }
                }
            }
        }

        //设置广播内容
        public void SetNoticeInfo(string szTitle, string szContent, string szTime)
        {
            title_lab.text = szTitle;
            content_lab.text = szContent;
            // Content y equals title y minus title height minus 18; a title at y 0 with height 30
            // puts the content at -48.
            content_lab.transform.localPosition = new Vector3(content_lab.transform.localPosition.x, title_lab.transform.localPosition.y - title_lab.height - 18);

            time_lab.text = szTime;
            // Time goes below the content, with a gap of the content's line spacing.
            time_lab.transform.localPosition = new Vector3(time_lab.transform.localPosition.x, content_lab.transform.localPosition.y - content_lab.height - content_lab.spacingY);

            CPrint.printString(BY_LbNoticePanel.TAG + "content_lab.height=" + content_lab.height);
        }

        public void HideSplit()
        {
            split_spr.alpha = 0.0f;
        }
    }
}
