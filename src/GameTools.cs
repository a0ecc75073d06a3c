/*
 * Static helpers for NGUI widgets and game items. Label helpers measure printed width with the
 * label's local scale and trim text to a width. Anchor and iPad helpers move or scale transforms
 * by canvas scale or global offsets. The item helpers map an item number through fixed id ranges
 * to the matching config table for its icon, name and description. Other helpers grey out buttons,
 * toggle scroll views, lay out a count label beside a unit sprite, pin a close button to the
 * top-right corner, and compute camera frustum corners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameTools
{
    private const string TAG = "GameTools ";

    /// <summary>
    /// 获得文本 宽高，考虑到本地缩放
    /// </summary>
    public static Vector2 GetUILabelWH(UILabel label)
    {
        if (label == null)
        {
            return new Vector2(0, 0);
        }
        // Only the label's own localScale is applied; scales of its parents are not included.
        Vector2 vec = label.printedSize;
        float _width = vec.x * label.transform.localScale.x;
        float _height = vec.y * label.transform.localScale.y;
        return new Vector2(_width, _height);
    }

    /// <summary>
    /// UILabel文本长度优化，超出长度，添加 ...
    /// </summary>
    /// <param name="lab"></param>
    /// <param name="limitW"></param>
    public static void SetLabText_LimitW(UILabel lab,float limitW, float limitW_RemoveDot)
    {
        string str = lab.text;
        int removeCount = 0;
        float _width = GetUILabelWH(lab).x;
        if (_width <= limitW)
        {
            return;
        }
        while (true)
        {
            _width = GetUILabelWH(lab).x;
            if (_width <= limitW_RemoveDot)
            {
                break;
            }
            removeCount++;
            str = str.Remove(str.Length - 1);
            // Each shortened string is written back to the label so that the next printedSize
            // measures it.
            lab.text = str;
        }
        if (removeCount > 0)
        {
            str += "...";
        }
        lab.text = str;
    }

    public static void SetLabText_LimitW02(UILabel lab, float limitW)
    {
        // The 15-unit gap leaves room for the appended "..." under limitW.
        SetLabText_LimitW(lab, limitW, limitW-15);
    }


    /// <summary>
    /// 物体 PosAdjust 位置调整 跟随canvas缩放后的 左锚点
    /// </summary>
    /// <param name="parent_LeftAnchor">父物体，因缩放形成的左锚点</param>
    /// <param name="go"></param>
    public static void PosAdjust_LeftAnchor(Transform parent_LeftAnchor,GameObject go)
    {
        // Example: parent x = -640 and scale 0.8 give off = -640 × 0.2 = -128, so go moves 128
        // left. z is reset to 0.
        float off = parent_LeftAnchor.localPosition.x *(1-parent_LeftAnchor.localScale.x) ;
        float x = go.transform.localPosition.x + off;
        go.transform.localPosition = new Vector3(x, go.transform.localPosition.y, 0);
    }

    /// <summary>
    /// 物体 PosAdjust 位置调整 跟随canvas缩放后的 右锚点
    /// </summary>
    /// <param name="parent_RightAnchor"></param>
    /// <param name="go"></param>
    public static void PosAdjust_RightAnchor(Transform parent_RightAnchor, GameObject go)
    {
        float off = parent_RightAnchor.localPosition.x * (1 - parent_RightAnchor.localScale.x);
        // The offset is subtracted here: parent x = 640 and scale 0.8 give off = 128, so go moves
        // 128 left. z is reset to 0.
        float x = go.transform.localPosition.x - off;
        go.transform.localPosition = new Vector3(x, go.transform.localPosition.y, 0);
    }

    /// <summary>
    /// 物体 PosAdjust 位置调整 跟随canvas缩放后的 中锚点
    /// </summary>
    /// <param name="parent_CenterAnchor"></param>
    /// <param name="go"></param>
    public static void PosAdjust_CenterAnchor(Transform parent_CenterAnchor, GameObject go)
    {
        // Example: x = 100 under a scale of 0.8 becomes 125.
        float x = go.transform.localPosition.x / parent_CenterAnchor.localScale.x;
        go.transform.localPosition = new Vector3(x, go.transform.localPosition.y, 0);
    }

    /// <summary>
    /// 获得字符串 最后一个单词 tag以后的 Int数值
    /// </summary>
    /// <param name="str"></param>
    /// <param name="tag"></param>
    /// <returns></returns>
    public static int GetSubStringIntByEndTag(string str, string tag)
    {
        try
        {
            // The number is taken after the last underscore: "item_12" gives 12. With no
            // underscore, LastIndexOf returns -1 and the whole string is parsed, so "42" gives 42.
            // Text that does not parse is logged and gives 0.
            int i = str.LastIndexOf("_");
            string str_Sub = str.Substring(i + 1, str.Length - i - 1);
            return int.Parse(str_Sub);
        }
        catch (Exception e)
        {
            CPrint.printError("Error:e=" + e);
        }

        return 0;
    }

    /// <summary>
    /// 设置物品 icon图片
    /// </summary>
    /// <param name="propId"></param>
    public static void SetGoodsIconUISprite(UISprite spr, int propId, bool isMakePixelPerfect = true)
    {
        if (spr == null || propId < 0)
        {
            return;
        }
        string str_IconName = string.Empty;

        // The checks run from the highest threshold down, so each id falls into one range: above
        // 3000 gift bag, 2201–3000 item, 2101–2200 furniture, 2001–2100 ground, 1000–2000 gun,
        // 901–999 miner prop, and anything lower goes to BY_PropManage. Example: 2150 is
        // furniture. GetGoodsInfoStrArrByNumId uses the same ranges, so the two must change
        // together.
        if (propId > 3000)
        {
            Bag_BagGiftData.Bag_BagGift bagGift = Bag_BagGiftData.GetBagGiftByNum(propId);
            if (bagGift != null)
            {
                str_IconName = bagGift.sprName;
            }
        }
        else if (propId > 2200)
        {
            Happy_BuYu.GlobalVO.AQ_ItemCof item = Happy_BuYu.GlobalVO.AQ_ItemData.getItemCof(propId);
            if (item != null)
            {
                str_IconName = item.icon;
            }
        }
        else if (propId > 2100)
        {
            Happy_BuYu.GlobalVO.AQ_FunitureCof furItem = Happy_BuYu.GlobalVO.AQ_FunitureData.getFunitureCof(propId);
            if (furItem != null)
            {
                str_IconName = furItem.icon;
            }
        }
        else if (propId > 2000)
        {
            Happy_BuYu.GlobalVO.SpecialGroundAttribute groundAtt00 = Happy_BuYu.GlobalVO.BY_SpecialGroundProfiles.GetGroundBaseAtt(propId);
            if (groundAtt00 != null)
            {
                str_IconName = groundAtt00.iconName;
            }
        }
        else if (propId >= 1000)
        {
            Happy_BuYu.GlobalVO.SpecialGunAttribute gunAtt00 = Happy_BuYu.GlobalVO.BY_SpecialGunProfiles.GetEquipmentBaseAtt(propId);
            if (gunAtt00 != null)
            {
                str_IconName = gunAtt00.iconName;
            }
        }
        else if (propId > 900)
        {
            Happy_BuYu.Miner.MinerPropData minerProp = Happy_BuYu.Miner.BY_GoldenMinerData.GetPropDataByNum(propId);
            if (minerProp != null)
            {
                str_IconName = minerProp.icon;
            }
        }
        else
        {
            //未定Id的配置
            str_IconName = Happy_BuYu.GlobalVO.BY_PropManage.GetPropIconName(propId);
        }

        // An id that no table finds still reaches here, with an empty icon name.
        PicLib.SetUISpriteByNum(spr, str_IconName, isMakePixelPerfect, 0, 0);

    }

    public static void SetPicUISprite(UISprite spr, string picNum, bool isMakePixelPerfect = true)
    {
        if (spr == null)
        {
            return;
        }

        PicLib.SetUISpriteByNum(spr, picNum, isMakePixelPerfect, 0, 0);
    }

    /// <summary>
    /// 获取物品 信息
    /// </summary>
    /// <param name="numId"></param>
    /// <returns></returns>
    public static string[] GetGoodsInfoStrArrByNumId(int numId)
    {
        string str_Name = string.Empty;
        string str_Icon = string.Empty;
        string str_Info = string.Empty;

        // Returns {name, icon, info}, with empty strings when the lookup fails. Unlike
        // SetGoodsIconUISprite there is no negative-id guard, so negative ids go to
        // BY_PropManage.GetPropDes.
        if (numId > 3000)
        {
            Bag_BagGiftData.Bag_BagGift bagGift = Bag_BagGiftData.GetBagGiftByNum(numId);
            if (bagGift != null)
            {
                str_Name = bagGift.GetName();
                str_Icon = bagGift.sprName;
                str_Info = bagGift.GetInfo();
            }

        }
        else if (numId > 2200)
        {//item道具

            Happy_BuYu.GlobalVO.AQ_ItemCof item = Happy_BuYu.GlobalVO.AQ_ItemData.getItemCof(numId);
            if (item != null)
            {
                str_Name = item.name;
                str_Icon = item.icon;
                str_Info = item.desc;
            }
        }
        else if (numId > 2100)
        {
            Happy_BuYu.GlobalVO.AQ_FunitureCof furItem = Happy_BuYu.GlobalVO.AQ_FunitureData.getFunitureCof(numId);
            if (furItem != null)
            {
                str_Name = furItem.name;
                str_Icon = furItem.icon;
                str_Info = furItem.desc;
            }
        }
        else if (numId > 2000)
        {
            Happy_BuYu.GlobalVO.SpecialGroundAttribute groundAtt00 = Happy_BuYu.GlobalVO.BY_SpecialGroundProfiles.GetGroundBaseAtt(numId);
            if (groundAtt00 != null)
            {
                str_Name = groundAtt00.GetName();
                str_Icon = groundAtt00.iconName;
                str_Info = groundAtt00.GetInfo();
            }
        }
        else if (numId >= 1000)
        {
            Happy_BuYu.GlobalVO.SpecialGunAttribute gunAtt00 = Happy_BuYu.GlobalVO.BY_SpecialGunProfiles.GetEquipmentBaseAtt(numId);
            if (gunAtt00 != null)
            {
                str_Name = gunAtt00.GetName();
                str_Icon = gunAtt00.iconName;
                str_Info = gunAtt00.GetInfo();
            }
        }
        else if (numId > 900)
        {
            Happy_BuYu.Miner.MinerPropData minerProp = Happy_BuYu.Miner.BY_GoldenMinerData.GetPropDataByNum(numId);
            if (minerProp != null)
            {
                str_Name = minerProp.name;
                str_Icon = minerProp.icon;
                str_Info = minerProp.note;
            }
        }
        else
        {
            Happy_BuYu.GlobalVO.PropDescription prop = Happy_BuYu.GlobalVO.BY_PropManage.GetPropDes(numId);
            if (prop != null)
            {
                str_Name = prop.GetPropName();
                str_Icon = prop.iconName;
                str_Info = prop.GetNoteByIndex(1);
            }
        }


        return new string[] { str_Name, str_Icon, str_Info };

    }

    /// <summary>
    /// 设置Li列表，显示最多项
    /// </summary>
    public static void SetUIScrollViewScroll(UIScrollView listView, Transform tm_table, int maxCount = 4)
    {
        int hasActiveCount = 0;
        for (int i = 0; i < tm_table.childCount; i++)
        {
            Transform star_Tm = tm_table.GetChild(i);
            // Counts by activeSelf, so a child that is active itself but sits under an inactive
            // parent still counts.
            if (star_Tm.gameObject.activeSelf)
            {
                hasActiveCount++;
            }
        }
        // With the default maxCount of 4, four active rows turn scrolling off and five turn it on.
        if (hasActiveCount <= maxCount)
        {
            listView.enabled = false;
        }
        else
        {
            listView.enabled = true;
        }
    }

    /// <summary>
    /// 设置按钮是否 可用
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="disable"></param>
    public static void ButtonIsDisable(UIButton btn, bool disable, string[] excludeName)
    {
        Color disVec = disable ? new Color(0.5f, 0.5f, 0.5f, 1) : Color.white;
        // The true argument includes inactive children. Tints are set to white when enabling, not
        // restored to any earlier color.
        UISprite[] sprArr = btn.GetComponentsInChildren<UISprite>(true);
        if (sprArr != null)
        {
            for (int i = 0; i < sprArr.Length; i++)
            {
                bool hasExclude = false;
                for (int j = 0; excludeName != null && j < excludeName.Length; j++)
                {
                    // Names must match exactly; excluded widgets keep their current color.
                    if (sprArr[i].name.Equals(excludeName[j]))
                    {
                        hasExclude = true;
                        break;
                    }
                }
                if (hasExclude) { continue; }
                sprArr[i].color = disVec;
            }
        }
        UITexture[] texArr = btn.GetComponentsInChildren<UITexture>(true);
        if (texArr != null)
        {
            for (int i = 0; i < texArr.Length; i++)
            {
                bool hasExclude = false;
                for (int j = 0; excludeName != null && j < excludeName.Length; j++)
                {
                    if (texArr[i].name.Equals(excludeName[j]))
                    {
                        hasExclude = true;
                        break;
                    }
                }
                if (hasExclude) { continue; }

                texArr[i].color = disVec;
            }
        }

        // Disabling the UIButton component stops its input handling, while the tint is applied
        // separately above.
        btn.enabled = !disable;
    }
    /// <summary> IPAD适配Y轴方向移动 </summary>
    /// <param name="tm">对象Transform</param>
    /// <param name="offY">额外偏移量Y轴</param>
    /// <param name="type">0:屏幕移动一半,1:移动整个上下Y轴</param>
    public static void SetIPadPosY(Transform tm, float offY = 0, int type = 0)
    {
        if (tm == null) { return; }
        float tempY = tm.localPosition.y;
        // A y of exactly 0 is left unchanged, because it cannot be pushed toward either edge.
        if (tempY == 0) { return; }
        Vector3 _v3;
        _v3.y = 0;
        float ipadY_half_off = Happy_BuYu.GlobalVO.BY_GlobalData.ipadY_half_off;
        if (type == 0)
        {
            //适配两端
            if (tempY > 0)
            {
                // Positions move away from 0 by the offset, and offY is added on both sides.
                // Example with ipadY_half_off 30 and offY 10, type 0: y 200 becomes 240 and y -200
                // becomes -220. Type 1 doubles the offset to 60.
                _v3.y = tempY + ipadY_half_off + offY;
            }
            else if (tempY < 0)
            {
                _v3.y = tempY - ipadY_half_off + offY;
            }
        }else if(type == 1)
        {
            //适配Y轴
            ipadY_half_off = ipadY_half_off * 2;
            if (tempY > 0)
            {
                _v3.y = tempY + ipadY_half_off + offY;
            }
            else if (tempY < 0)
            {
                _v3.y = tempY - ipadY_half_off + offY;
            }

        }
        _v3.x = tm.localPosition.x;
        _v3.z = tm.localPosition.z;
        tm.localPosition = _v3;
    }

    public static void SetIPadScaleY(Transform tm)
    {
        if (tm == null) { return; }
        float ipadScale = Happy_BuYu.GlobalVO.BY_GlobalData.ipad_scaleY;
        if (ipadScale == 0)
        {
            return;
        }
        Vector3 _v3;
        _v3.x = tm.localScale.x;
        // The current y scale is replaced, not multiplied: an ipad_scaleY of 1.25 gives 0.8.
        _v3.y = 1f/ipadScale;
        _v3.z = tm.localScale.z;
        tm.localScale = _v3;
    }

    /// <summary>
    /// 根据物品编号 走相应的数值显示 标签
    /// </summary>
    public static void ShowGoodsCountAndTime(int goodsNum, int goodsCount, UILabel lab, UISprite spr_timeUnit, UILabel lab_time,UISprite spr_fishFragment)
    {
        // Every widget is hidden first, so exactly the widgets of the chosen branch end up
        // visible.
        lab.gameObject.SetActive(false);
        spr_timeUnit.gameObject.SetActive(false);
        lab_time.gameObject.SetActive(false);
        if (spr_fishFragment != null)
        {
            //碎片
            spr_fishFragment.gameObject.SetActive(false);
        }

        // The prop-type check comes first, so fragments win over the id-based cases below.
        if (Happy_BuYu.GlobalVO.BY_PropManage.GetPropType(goodsNum) == 5)//碎片
        {
            if (spr_fishFragment != null)
            {
                //碎片
                spr_fishFragment.gameObject.SetActive(true);
            }
            lab.text = goodsCount.ToString();
            lab.gameObject.SetActive(true);
        }
        else if (goodsNum == 55)//张天师替身
        {
            SetPicUISprite(spr_timeUnit, "by_qd_fnt_rank1_tian", true);
            lab_time.text = goodsCount.ToString();
            spr_timeUnit.gameObject.SetActive(true);
            lab_time.gameObject.SetActive(true);

            SetUISpriteAndUILabelCenterX(spr_timeUnit, lab_time);
            
        }//临时道具 -  小时
        else if (Happy_BuYu.GlobalVO.BY_SpecialGunProfiles.GetEquipmentBaseAtt(goodsNum) != null || (goodsNum > 2000 && goodsNum < 2100))
        {
            if (goodsCount == 0)
            {
                lab_time.text = string.Empty;
            }
            else if (goodsCount < 24)
            {
                lab_time.text = goodsCount.ToString();
                SetPicUISprite(spr_timeUnit, "by_qd_fnt_rank1_xiaoshi", true);
                spr_timeUnit.gameObject.SetActive(true);
                lab_time.gameObject.SetActive(true);
                SetUISpriteAndUILabelCenterX(spr_timeUnit, lab_time);
            }
            else if (goodsCount >= 24)
            {
                lab_time.text = (goodsCount / 24).ToString();
                SetPicUISprite(spr_timeUnit, "by_qd_fnt_rank1_tian", true);
                spr_timeUnit.gameObject.SetActive(true);
                lab_time.gameObject.SetActive(true);
                SetUISpriteAndUILabelCenterX(spr_timeUnit, lab_time);
            }
        }
        else
        {
            lab.text = Sdk.Tools.TranslateValueToStr02(goodsCount);
            lab.gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// 设置，标签，标签边界图的位置，中心点相对自己的底部 中锚点
    /// </summary>
    public static void SetUISpriteAndUILabelCenterX(UISprite spr_timeUnit, UILabel lab_time)
    {
        int w_spr = spr_timeUnit.width;//图片宽
        int w_lab = Sdk.Tools.GetUILabelW(lab_time);//标签 宽

        // Centers label plus sprite around x 0. Example: sprite 30 wide and label 50 wide give
        // half = -40, so the label goes to -40 and the sprite to -40 + 50 + 1 = 11. Integer
        // division truncates odd totals: 81 gives -40.
        int half = -(w_spr + w_lab) / 2;

        lab_time.transform.localPosition = new Vector3(half, lab_time.transform.localPosition.y, lab_time.transform.localPosition.z);

        spr_timeUnit.transform.localPosition = new Vector3(half + w_lab+1, spr_timeUnit.transform.localPosition.y, spr_timeUnit.transform.localPosition.z);

    }

    /// <summary>
    /// 设置面板的关闭按钮 在右上角
    /// </summary>
    /// <param name="transform">createPanel</param>
    /// <param name="btn">关闭按钮</param>
    /// <param name="leftIndex">从左到右 顺序偏移量（按钮间距 90 左） 从 0开始</param>
    public static void SetRightCloseBtnPos(Transform transform, UIButton btn, int leftIndex = 0)
    {
        if (transform == null || btn == null)
        {
            return;
        }
        //目标锚点 到最右上边的 距离
        float pos_X_RightTop = 600;
        float pos_Y_RightTop = 360;

        //相对focus状态下的，canvas的位置坐标
        Transform tram_Canvas = transform.parent;

        if (tram_Canvas == null)
        {
            return;
        }

        float canvacs_ScaleX = tram_Canvas.localScale.x;
        float canvacs_ScaleY = tram_Canvas.localScale.y;

        // The canvas offset is negated and added back in both scaled and unscaled form, so the
        // result allows for where the canvas has been moved.
        float noFocus_posX = -tram_Canvas.localPosition.x;
        float noFocus_posY = -tram_Canvas.localPosition.y;

        //按钮位置
        Vector3 btn_WidgetScreenPos = Sdk.Tools.GetWidgetScreenPos02(btn.transform);
        //目标锚点
        Vector3 vec_TargetAnchor = Vector3.zero;
        vec_TargetAnchor.x = pos_X_RightTop;
        vec_TargetAnchor.y = pos_Y_RightTop;

        vec_TargetAnchor = new Vector3(vec_TargetAnchor.x / canvacs_ScaleX, vec_TargetAnchor.y / canvacs_ScaleY, 0);//相对缩放后位置
        Vector3 vec_BtnAnchor = new Vector3(btn_WidgetScreenPos.x / canvacs_ScaleX, btn_WidgetScreenPos.y / canvacs_ScaleY, 0);//相对缩放后位置
        //按钮位置
        Vector3 vec_BtnLoc = btn.transform.localPosition;
        // Example with canvas scale 1 at the origin: a button whose screen x is 500 gets x += 600
        // - 500 - 48 = 52, and leftIndex 1 takes off another 90.
        vec_BtnLoc.x += vec_TargetAnchor.x - btn_WidgetScreenPos.x + noFocus_posX / canvacs_ScaleX - noFocus_posX - 48;
        vec_BtnLoc.y += vec_TargetAnchor.y - btn_WidgetScreenPos.y + noFocus_posY / canvacs_ScaleY - noFocus_posY - 46;


        //顺序偏移设置
        vec_BtnLoc.x -= 90 * leftIndex;

        btn.transform.localPosition = vec_BtnLoc;
    }

    /// <summary>
    /// 获得相机 视野 在指定距离处的 边界 四点
    /// </summary>
    /// <param name="theCamera"></param>
    /// <param name="distance"></param>
    /// <returns></returns>
    public static Vector3[] GetCorners(Camera theCamera, float distance)
    {
        Transform transform = theCamera.transform;

        Vector3[] corners = new Vector3[4];

        // fieldOfView is the vertical angle. Example: 60° at distance 10 gives height 10 × tan 30°
        // ≈ 5.77, and aspect 16/9 gives width ≈ 10.26. Only perspective is handled;
        // orthographicSize is ignored.
        float halfFOV = 0.5f * theCamera.fieldOfView * Mathf.Deg2Rad;
        float aspect = theCamera.aspect;

        float height = distance * Mathf.Tan(halfFOV);
        float width = height * aspect;

        //Top left corner
        corners[0] = transform.position - (transform.right * width);
        corners[0] += transform.up * height;
        corners[0] += transform.forward * distance;

        //Top right corner
        corners[1] = transform.position + transform.right * width;
        corners[1] += transform.up * height;
        corners[1] += transform.forward * distance;

        //Bottom left corner
        corners[2] = transform.position - transform.right * width;
        corners[2] -= transform.up * height;
        corners[2] += transform.forward * distance;

        //Bottom right corner
        corners[3] = transform.position + transform.right * width;
        corners[3] -= transform.up * height;
        corners[3] += transform.forward * distance; 

        // Corners come in the order top-left, top-right, bottom-left, bottom-right.
        return corners;
    }
}
