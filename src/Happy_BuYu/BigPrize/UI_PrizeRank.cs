/*
 * Builds a horizontally paged list of eight prize-rank entries and lets the player page through it
 * three entries at a time with the left and right buttons. Awake finds the entry template, the
 * grid and the grid's TweenPosition, and hides the left button because paging starts on the first
 * page. Start then clones the entries into the grid. Each page click shifts the grid through the
 * tween and ignores further clicks until the tween's duration has passed.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
namespace Happy_BuYu.BigPrize
{
    public class UI_PrizeRank : BY_BasePanel
    {

        const string TAG = "UI_PrizeRank ";
        protected static UI_PrizeRank self;

        public UIButton btn_Close;
        public UIButton btn_Left;
        public UIButton btn_Right;
      

        Transform trans_Parent;

        GameObject obj_Clone;

        GameObject[] rankObjArr;
        TweenPosition gridPosition;
        /// <summary>
        /// Page offset: 0 on the first page and one lower for each right click. It never goes above
        /// 0, because the left button is only shown while it is below 0.
        /// </summary>
        int curIndex;
        /// <summary>
        /// True from the start of a page shift until MoveFinish runs. OnClick drops every click
        /// while it is set, the close button included.
        /// </summary>
        bool isMove;

        public UI_PrizeRank()
        {

        }

        public static UI_PrizeRank GetInstance()
        {
            return self;
        }

        public override void Awake()
        {
            base.Awake();
            obj_Clone = transform.FindChild("Obj_Clone/spr_Clone").gameObject;
            trans_Parent = transform.FindChild("listView/Grid");
            gridPosition = trans_Parent.GetComponent<TweenPosition>();
            btn_Left.gameObject.SetActive(false);
        }
        public override void Start()
        {
            InitList();
        }
        protected override void OnClick(GameObject go)
        {
            
            Debug.Log(TAG + "OnClick() go = " + go.name);

            if (isMove)
            {
                return;
            }
            if (go == this.btn_Close.gameObject)
            {
                UIManager.DestroyUI(UIPanelExBLLayer.panelStr_254);
            }
              else if (go == this.btn_Left.gameObject)
            {
                MoveRank(0);
              }
            else if (go == this.btn_Right.gameObject)
            {
                MoveRank(1);
            }
        }

        void InitList()
        {
            for (int i = 0; i < 8; i++)
            {
                // Entries are spaced 170 units apart starting at x = -170, so i = 0..7 lands at
                // -170, 0, 170 and so on up to 1020.
                GameObject rank = Sdk.Tools.Instantiate(obj_Clone, trans_Parent,new Vector3((i - 1) * 170, 0, 0),Vector3.one);
                UILabel lb = rank.transform.FindChild("lab_Title").GetComponent<UILabel>();
                lb.text = "标题 - " + (i + 1);
                rankObjArr = Sdk.Tools.addToObjArr(rankObjArr, rank);
            }
        }

        //0左移， 1右移
        void MoveRank(int type)
        {
            isMove = true;

           
            Vector3 fromPos = trans_Parent.localPosition;
            Vector3 toPos = fromPos;
            if (type == 0)
            {
                // 510 is three 170-unit entry widths, so one click moves the grid by exactly one
                // page of three entries.
                fromPos.x = 510 + fromPos.x;
                toPos.x += 510;
                curIndex++;
            }
            else
            {
                fromPos.x = -510 + fromPos.x;
                toPos.x -= 510;
                curIndex--;
            }
            gridPosition.from = fromPos;
            gridPosition.to = toPos;
            gridPosition.ResetToBeginning();
            // Timed to the tween's duration, so the next click is accepted only after the shift is
            // over.
            Invoke("MoveFinish", gridPosition.duration);

            btn_Left.gameObject.SetActive(curIndex<0);
            // The page count is rounded up. With 8 entries, 8/3 = 2, plus 1 for the remainder,
            // gives 3 pages, so the right button stays visible while curIndex > -2.
            int max = rankObjArr.Length / 3 + (rankObjArr.Length % 3 == 0 ? 0 : 1);
            btn_Right.gameObject.SetActive(curIndex > -(max - 1));
        }

        void MoveFinish()
        {
            isMove = false;
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
        }
   


    }
}
