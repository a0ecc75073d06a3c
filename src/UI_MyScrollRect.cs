/*
 * Hides the contents of scroll view rows that lie outside the panel's visible vertical band and
 * shows them again when they scroll back in. Awake reads the clip region once and stores its top
 * and bottom edges relative to the first child, the row container. Each LateUpdate checks every
 * row that has a UIWidget against that band and switches each child recorded for that row on or
 * off. Each row remembers every child that was ever seen active, so children hidden here are still
 * managed later; children moved to another parent are dropped from the record.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_MyScrollRect : MonoBehaviour
{
    private const string TAG = "UI_MyScrollRect ";
    UIScrollView scrollView;
    float upY = 0; //可见区域的上界
    float downY = 0;//可见区域的下界

    Transform tm_scrollView = null;
    Transform tm_scrollView_child = null;
    Dictionary<Transform, List<GameObject>> showGoArr = new Dictionary<Transform, List<GameObject>>();
    void Awake()
    {
        scrollView = gameObject.GetComponent<UIScrollView>();
        tm_scrollView = gameObject.transform;

        UIPanel UP_Panel_Clone = gameObject.GetComponent<UIPanel>();
        tm_scrollView_child = scrollView.transform.GetChild(0);
        float halfHight = UP_Panel_Clone.baseClipRegion.w / 2;
        // Example: a clip region centered at y = 0 and 400 high, with the container at y = 50,
        // gives upY = 150 and downY = -250.
        upY = UP_Panel_Clone.baseClipRegion.y + halfHight - tm_scrollView_child.localPosition.y;
        downY = UP_Panel_Clone.baseClipRegion.y - halfHight - tm_scrollView_child.localPosition.y;
    }

    void LateUpdate()
    {
        if (scrollView == null || tm_scrollView_child == null)
            return;

        //遍历每个子对象
        for (int temp_i = 0; temp_i < tm_scrollView_child.childCount; temp_i++)
        {
            Transform temp_child_tm = tm_scrollView_child.GetChild(temp_i);
            UIWidget temp_child_Widget = temp_child_tm.GetComponent<UIWidget>();
            if (temp_child_Widget == null)
                continue;

            // Integer division: a row 101 high uses 50 for each half.
            int temp_child_hight = temp_child_Widget.height / 2;
            // Adding this object's own local y makes a shift of this transform move the rows
            // against the fixed band.
            float child_up = temp_child_tm.transform.localPosition.y + temp_child_hight + tm_scrollView.localPosition.y;
            float child_down = temp_child_tm.transform.localPosition.y - temp_child_hight + tm_scrollView.localPosition.y;

            //是否看见
            bool isActive = !(child_down > upY || child_up < downY);

            if (!showGoArr.ContainsKey(temp_child_tm))
                showGoArr[temp_child_tm] = new List<GameObject>();

            for (int temp_i_2 = 0; temp_i_2 < temp_child_tm.childCount; temp_i_2++)
            {
                GameObject temp_go = temp_child_tm.GetChild(temp_i_2).gameObject;
                // Only active children are added, but they stay recorded after this script hides
                // them, which is how they get shown again.
                if (temp_go.activeSelf)
                {
                    if (!showGoArr.ContainsKey(temp_child_tm) || !showGoArr[temp_child_tm].Contains(temp_go))
                        showGoArr[temp_child_tm].Add(temp_go);
                }
            }

            for (int temp_i_2 = 0; temp_i_2 < showGoArr[temp_child_tm].Count; temp_i_2++)
            {
                if (showGoArr[temp_child_tm][temp_i_2] != null)
                {
                    // A child moved to another parent is dropped, and the index steps back so the
                    // element that slid into this slot is not skipped.
                    if (showGoArr[temp_child_tm][temp_i_2].transform.parent != temp_child_tm)
                    {
                        showGoArr[temp_child_tm].RemoveAt(temp_i_2);
                        temp_i_2--;
                    }
                    else
                    {
                        showGoArr[temp_child_tm][temp_i_2].SetActive(isActive);

                        // On hiding, an alpha tween on the head texture is stopped and its alpha
                        // set to 1, so the texture is fully opaque when the row returns.
                        if (isActive == false)
                        {
                            Transform tm_head_tex = showGoArr[temp_child_tm][temp_i_2].transform.FindChild("head_sprBg/head_tex");
                            if (tm_head_tex != null)
                            {
                                TweenAlpha head_tex_Alpha = tm_head_tex.GetComponent<TweenAlpha>();
                                UITexture head_tex = tm_head_tex.GetComponent<UITexture>();

                                if (head_tex_Alpha != null)
                                    head_tex_Alpha.enabled = false;

                                if (head_tex != null)
                                    head_tex.alpha = 1;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判断两个矩形是否在有交叉区域
    /// </summary>
    public static bool CheckBoxInter(float x1, float y1, float w1, float h1,
                           float x2, float y2, float w2, float h2)
    {
        // Treats (x, y) as a rectangle's top-left corner with y growing upward; true only when the
        // ranges overlap strictly on both axes, so rectangles that merely touch do not count.
        if (x2 < x1 + w1 &&
               y2 > y1 - h1 &&
               x2 + w2 > x1 &&
               y2 - h2 < y1)
        {
            return true;
        }
        return false;
    }

}
