/*
 * Scrolls an NGUI scroll view so that a clicked item lies fully inside the panel's clip area.
 * Start measures the item from its BoxCollider plus a margin and works out the band of world
 * positions its center may occupy. OnClick, or SelectItem from code, measures how far the item
 * sits outside that band and sets a target panel position and clip offset. LateUpdate then eases
 * both toward their targets each frame and clears the pending offsets once the panel is within 0.1
 * units of its target.
 */
using UnityEngine;
using DG.Tweening;


public class ScrollviewItemFit: MonoBehaviour {

    public UIScrollView ScrollView;

    private float delta = 0.21f;

    private float leftX;
    private float rightX;
    private float topY;
    private float bottomY;

    private float offsetX = 0;
    private float offsetY = 0;
    private float itemW;
    private float itemH;

    private Vector3 center;

    private Transform panelTrans;

    Vector3 targetPos;
    Vector2 tartgetOffset;


    void Start() {

        ScrollView = this.GetComponentInParent<UIScrollView>();

        itemW = GetComponent<BoxCollider>().bounds.size.x + delta;
        itemH = GetComponent<BoxCollider>().bounds.size.y + delta;


        Vector3[] corners= ScrollView.panel.worldCorners;

        // corners[0] and corners[2] are used as opposite corners; for example, a left edge at x =
        // -1 and an item 0.5 wide after the margin keep the item center at or right of -0.75.
        leftX = corners[0].x+ itemW/2;
        bottomY = corners[0].y + itemH/2;

        rightX = corners[2].x - itemW/2;
        topY = corners[2].y - itemH/2;

        center = (corners[0] + corners[2]) / 2f;
    }


   

    void LateUpdate()
    {

        // A nonzero offset marks a move in progress; lerping by 5 * deltaTime closes a fixed share
        // of the remaining gap each frame.
        if (offsetX != 0 || offsetY != 0)
        {
            panelTrans.position = Vector3.Lerp(panelTrans.position, targetPos, 5f * Time.deltaTime);
            ScrollView.panel.clipOffset = Vector2.Lerp(ScrollView.panel.clipOffset, tartgetOffset, 5f * Time.deltaTime);

            if ((targetPos - panelTrans.position).sqrMagnitude < 0.01f)
            {
                offsetX = 0;
                offsetY = 0;
            }
        }
    }

   

    void OnClick()
    {
        if (ScrollView != null && ScrollView.panel != null)
        {
            // Stored for LateUpdate, which only reads it after this method has set a nonzero
            // offset.
            panelTrans = ScrollView.panel.cachedTransform;



            if (ScrollView.canMoveHorizontally)
            {
                if (this.transform.position.x < leftX)
                {
                    // Example: an item at x = -1.2 with leftX = -1 gives offsetX = 0.2, so the
                    // target panel position is 0.2 further right.
                    offsetX = leftX - this.transform.position.x;
                }
                else if (this.transform.position.x > rightX)
                {
                    offsetX = rightX - this.transform.position.x;
                }
                else
                {
                    return;
                }

                targetPos = panelTrans.position + new Vector3(offsetX, 0,0);
                tartgetOffset = ScrollView.panel.clipOffset-new Vector2(360f * offsetX,0);

            }

            if (ScrollView.canMoveVertically)
            {


                if (this.transform.position.y < bottomY)
                {
                    offsetY = bottomY - this.transform.position.y;
                }
                else if (this.transform.position.y > topY)
                {
                    offsetY = topY - this.transform.position.y;
                }
                else
                {
                    return;
                }

                targetPos = panelTrans.position + new Vector3(0, offsetY);
                tartgetOffset = ScrollView.panel.clipOffset - new Vector2(0, 360f * offsetY);               
            }
        }
    }

    public void SelectItem()
    {
        OnClick();
    }
}
