/*
 * Drops a prop as a cluster: besides the main drop object handled by BY_Item, SetDropPropInfo
 * pulls extra copies from the BY_GameContain pool, scatters them around the appear position and
 * keeps them hidden. Update shows them once the status reaches PROP_GET_READY. MoveTarget passes
 * each copy and then the main object to the SubMoveTarget hook. Destroy only marks SOON_DESTROY,
 * so Update counts frames before RealyDestroy returns the copies and light effects to the pool.
 * Subclasses set placement through SubPropInit and flight through SubMoveTarget.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYus.Util;
using DG.Tweening;
namespace Happy_BuYu.Game
{
    /// <summary>
    /// 国炮道具基类
    /// </summary>
    public class BY_MultiItem : BY_Item
    {
        /// <summary>
        /// Extra copies made by SetDropPropInfo; the list is cleared there and again in
        /// RealyDestroy after each copy has been returned to the pool.
        /// </summary>
        private List<GameObject> m_lisDropPropObjects = new List<GameObject>();

        /// <summary>
        /// Half-width of the random scatter: with 100, each copy is offset by a whole number from
        /// -100 to 99 on x and y, because integer Random.Range excludes its maximum.
        /// </summary>
        protected int m_iRangeRadius = 100;
        protected int m_iMaxShowItem = 5;
        protected int m_iDelayDestroyTime = 7;//延时删除的帧数
        private int m_iCurSoonDestroyIndex;//目前削弱的步骤
        /// <summary>
        /// 新的设置,是为了显示底下的灯光，操作方式有所不同
        /// </summary>
        private List<GameObject> m_lisLight = new List<GameObject>();

        /// <summary>
        /// Reset to false by SetDropPropInfo; Update shows the copies only while it is false.
        /// </summary>
        private bool m_bAlreadyActive = false;


        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.MULTI_ITEM_FLAY;
            m_bAlreadyActive = false;//原始的
            m_lisDropPropObjects.Clear();//清除以前的记录
            m_iCurSoonDestroyIndex = 0;//现在延时的索引
            // The main object stands for one unit and copies cover the rest, up to the cap:
            // iPropNum 8 gives 7, clipped to 5; iPropNum 1 or less gives none, and the loop is
            // skipped.
            int iShowNum = generalInfo.iPropNum - 1;
            if (iShowNum > m_iMaxShowItem)
                iShowNum = m_iMaxShowItem;
            for (int i = 0; i < iShowNum; i++)
            {
                int iXOffset = UnityEngine.Random.Range(-m_iRangeRadius, m_iRangeRadius);
                int iYOffset = UnityEngine.Random.Range(-m_iRangeRadius, m_iRangeRadius);
                //再次重建这次显示的物品，使用新的界面元素
                GameObject uiItemSpr = BY_GameContain.Instance().GetGameObject(m_key);
                // Each copy shares the main object's parent, so the local positions set below are
                // in the same space.
                uiItemSpr.transform.parent = m_parent.transform;
                UISprite itemSprite = uiItemSpr.GetComponent<UISprite>();
                // A prefab may carry the sprite on its root or on a child named "prop"; the second
                // lookup expects that child to exist.
                if (itemSprite == null)
                {
                    itemSprite = uiItemSpr.transform.Find("prop").GetComponent<UISprite>();
                }
                PicLib.SetUISpriteByNum(itemSprite, GetSpriteName(), false, 90, 90);
                //国炮图片处理_非拖动的国炮需要隐藏阴影
                Transform bgSprite = PokerUtil.TransforUtil.GetBone("spr_Bg", uiItemSpr.transform);
                if (bgSprite != null)
                {
                    UISprite bgSpr = bgSprite.GetComponent<UISprite>();
                    if (bgSpr != null)
                    {
                        // The shadow is switched both ways, so only the subclass decides it:
                        // BY_RedGem hides it and every other subclass shows it.
                        if (this is BY_RedGem)
                        {
                            //红钻不显示阴影
                            bgSpr.gameObject.SetActive(false);
                        }
                        else
                        {
                            bgSpr.gameObject.SetActive(true);
                        }
                    }
                }
                //设置位置
                uiItemSpr.transform.localPosition = m_vAppearPos;
                uiItemSpr.transform.localScale = Vector3.one;
                itemSprite.alpha = 1.0f;
                uiItemSpr.SetActive(true);
                // The random offset is added after placing the copy at m_vAppearPos. SubPropInit
                // runs afterwards, so a subclass can overwrite this scatter.
                uiItemSpr.transform.localPosition += new Vector3(iXOffset, iYOffset);
                SubPropInit(uiItemSpr);

                //显示光//新添加
                if (m_bSelf)
                {
                    // The light effect is made only for the local player's drop. It is parented to
                    // the copy so it moves with it, and it is tracked in m_lisLight so
                    // RealyDestroy can return it.
                    GameObject effectObj = BY_GameContain.Instance().GetGameObject(GetEffectKey());
                    effectObj.transform.parent = uiItemSpr.transform;
                    effectObj.transform.localPosition = Vector3.zero;
                    effectObj.transform.localScale = m_goLightScale;
                    effectObj.SetActive(true);
                    m_lisLight.Add(effectObj);//添加对灯光的进行
                }

                m_lisDropPropObjects.Add(uiItemSpr);
                // Copies are active during setup and then hidden; Update reveals them at
                // PROP_GET_READY.
                uiItemSpr.SetActive(false);
            }
        }
        /// <summary>
        /// Hook called once per copy, in creation order, after its position is set; empty here.
        /// </summary>
        protected virtual void SubPropInit(GameObject subDropPropObj)
        { }
        /// <summary>
        /// Left empty so this class adds no show tween of its own; subclasses supply one.
        /// </summary>
        protected override void AddShowTween()
        {
        }


        public override void Update()
        {
            base.Update();

            if (m_iDropPropStatus == PROP_STATUS.PROP_GET_READY && !m_bAlreadyActive)
            {
                for (int i = 0; i < m_lisDropPropObjects.Count; i++)
                {
                    m_lisDropPropObjects[i].SetActive(true);
                }
            }
            if (m_iDropPropStatus == PROP_STATUS.SOON_DESTROY)
            {
                // Delayed destruction counts Update calls: Destroy resets the counter to 0, and
                // with m_iDelayDestroyTime at 7, RealyDestroy runs on the seventh Update after
                // that.
                m_iCurSoonDestroyIndex++;
                if (m_iCurSoonDestroyIndex >= m_iDelayDestroyTime)
                {
                    RealyDestroy();
                }
            }
        }
        public override void MoveTarget(float fAddDelay)
        {
            // The status is set before the hooks run; copies get SubMoveTarget first and the main
            // object last, all with the same extra delay.
            m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
            for (int i = 0; i < m_lisDropPropObjects.Count; i++)
            {
                SubMoveTarget(fAddDelay, m_lisDropPropObjects[i]);
            }
            SubMoveTarget(fAddDelay, m_dropPropObj);
        }
        protected virtual void SubMoveTarget(float fAddDelay, GameObject subDropPropObj)
        {
        }
        /// <summary>
        /// Only starts the countdown in Update; every object is handed back later in RealyDestroy,
        /// which then calls base.Destroy.
        /// </summary>
        public override void Destroy()//进行缓存处理
        {
            m_iDropPropStatus = PROP_STATUS.SOON_DESTROY;
            m_iCurSoonDestroyIndex = 0;
        }
        private void RealyDestroy()
        {
            for (int i = 0; i < m_lisDropPropObjects.Count; i++)
            {
                // Each copy is reset, hidden and returned to the pool under GetKey().
                RestItem(m_lisDropPropObjects[i]);
                m_lisDropPropObjects[i].SetActive(false);
                BY_GameContain.Instance().ReturnGameObject(GetKey(), m_lisDropPropObjects[i], true);
            }
            m_lisDropPropObjects.Clear();
            //回收特效
            if (m_bSelf)
            {
                for (int i = 0; i < m_lisLight.Count; i++)
                {
                    // Lights are moved from under the copies onto the main object's parent before
                    // they go back to the pool.
                    m_lisLight[i].transform.parent = m_dropPropObj.transform.parent;
                    BY_GameContain.Instance().ReturnGameObject(this.GetEffectKey(), m_lisLight[i], true);
                }
                m_lisLight.Clear();
            }
            // base.Destroy runs last, after all copies and lights have been handed back.
            base.Destroy();
        }
    }
}
