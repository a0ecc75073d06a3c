/*
 * Turns one dropped item into a scattered burst of extra copies. SetDropPropInfo takes up to
 * m_iMaxShowItem extra objects from the Teach_GameContain pool, places each near the appear
 * position and keeps it hidden. Update shows them once the status reaches PROP_WAIT_CLICK.
 * MoveTarget sends every extra and then the main object through SubMoveTarget. Destroy only marks
 * SOON_DESTROY; Update then counts frames until RealyDestroy returns extras and lights to the pool
 * and hands over to base.Destroy. Subclasses supply the per-object animation through SubPropInit
 * and SubMoveTarget.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Game;
namespace Happy_BuYu.NewComerTeach
{
    public class Teach_MultiItem : Teach_Item
    {

        //是否已经第一次激活
        private bool m_bAlreadyActive;
        //立即销毁标记
        private int m_iCurSoonDestroyIndex;

        //最大延迟销毁时间
        protected int m_iDelayDestroyTime = 7;

        //添加掉落道具对象集合，除开第一个
        private List<GameObject> m_lisDropPropObjects = new List<GameObject>();
        //添加道具似群爆放的范围半径
        protected int m_iRangeRadius = 100;
        //最大道具出现数量
        protected int m_iMaxShowItem = 5;
        //添加光效集合
        private List<GameObject> m_lisLight = new List<GameObject>();
        /// <summary>
        /// Runs the base setup first so m_key, m_parent, m_vAppearPos and m_bSelf are set before
        /// the extras are built from them; the extra list and destroy counter are reset here
        /// because pooled instances are reused.
        /// </summary>
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos,GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
                m_propFlayType = BY_GameGlobalParam.PropFlayClassType.MULTI_ITEM_FLAY;
            this.m_bAlreadyActive = false;

            m_lisDropPropObjects.Clear();
            m_iCurSoonDestroyIndex = 0;
            //原道具个数-1
            int iPropNum = generalInfo.iPropNum - 1;
            // The main object already stands for one item, so iPropNum 10 gives 9 extras, capped
            // to 5; iPropNum 1 or 0 gives 0 or -1 and the loop is skipped.
            if (iPropNum > m_iMaxShowItem) iPropNum = m_iMaxShowItem;
            for (int i = 0; i < iPropNum; i++)
            {
                // The integer Random.Range excludes its upper bound, so with radius 100 each
                // offset lies in -100..99.
                int x = UnityEngine.Random.Range(-m_iRangeRadius, m_iRangeRadius);
                int y = UnityEngine.Random.Range(-m_iRangeRadius, m_iRangeRadius);

                GameObject dropPropObj = Teach_GameContain.Instance().GetGameObject(m_key);

                dropPropObj.transform.parent = m_parent.transform;


                UISprite itemSprite = dropPropObj.GetComponent<UISprite>();
                // Some pooled prefabs carry the sprite on a child named "prop" instead of the
                // root.
                if (itemSprite == null)
                {
                    itemSprite = dropPropObj.transform.Find("prop").GetComponent<UISprite>();
                }
                PicLib.SetUISpriteByNum(itemSprite, GetSpriteName(), true,0,0);

                Transform bgTs = TransforUtil.GetBone("spr_Bg", dropPropObj.transform);
                if (null != bgTs)
                {
                    UISprite spriteBg = bgTs.GetComponent<UISprite>();
                    if (null != spriteBg)
                    {
                        // Red gems show no background plate behind the icon; every other multi
                        // item does.
                        if (this is Teach_RedGem)
                        {
                            spriteBg.gameObject.SetActive(false);
                        }
                        else
                        {
                            spriteBg.gameObject.SetActive(true);
                        }
                    }

                }

                // The position is reset to the appear point and then shifted by the random offset;
                // SubPropInit runs afterwards and may overwrite it.
                dropPropObj.transform.localPosition = m_vAppearPos;
                dropPropObj.transform.localScale = Vector3.one;
                itemSprite.alpha = 1;
                dropPropObj.SetActive(true);
                
                dropPropObj.transform.localPosition += new Vector3(x, y, 0);

                SubPropInit(dropPropObj);
                // Light effects are attached as children of each extra, and only when m_bSelf is
                // set.
                if (m_bSelf)
                {
                    GameObject lightObj = Teach_GameContain.Instance().GetGameObject(GetEffectKey());
                    lightObj.transform.parent = dropPropObj.transform;

                    lightObj.transform.localPosition = Vector3.zero;
                    lightObj.transform.localScale = m_goLightScale;
                    lightObj.SetActive(true);
                    m_lisLight.Add(lightObj);
                }
                m_lisDropPropObjects.Add(dropPropObj);
                // Extras stay hidden until Update sees PROP_WAIT_CLICK.
                dropPropObj.SetActive(false);
            }

        }

        protected virtual void SubPropInit(GameObject subDropPropObj)
        {

        }

        protected override void AddShowTween()
        {
        }



        public override void Update()
        {

            base.Update();
            if (this.m_iDropPropStatus == PROP_STATUS.PROP_WAIT_CLICK && !m_bAlreadyActive)
            {
                for (int i = 0; i < m_lisDropPropObjects.Count; i++)
                {
                    m_lisDropPropObjects[i].SetActive(true);
                }
            }

            // The counter advances once per Update call, so with m_iDelayDestroyTime 7 the real
            // teardown happens on the seventh frame after Destroy.
            if (m_iDropPropStatus == PROP_STATUS.SOON_DESTROY)
            {
                m_iCurSoonDestroyIndex++;
                if (m_iCurSoonDestroyIndex >= m_iDelayDestroyTime)
                {

                    //立即销毁
                    this.RealyDestroy();
                }
            }
        }


        public override void MoveTarget(float fAddDelay)
        {
            m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
            for (int i = 0; i < m_lisDropPropObjects.Count; i++)
            {
                this.SubMoveTarget(fAddDelay, m_lisDropPropObjects[i]);
            }
            // The main object is animated after the extras; subclasses attach the completion
            // callback only to it.
            this.SubMoveTarget(fAddDelay, m_dropPropObj);
        }

        /// <summary>
        /// 动画
        /// </summary>
        protected virtual void SubMoveTarget(float fAddDelay, GameObject subDropPropObj)
        {

        }

        public override void Destroy()
        {

            // Teardown is deferred to Update; resetting the counter restarts the seven-frame wait
            // even if Destroy is called again.
            this.m_iDropPropStatus = PROP_STATUS.SOON_DESTROY;
            m_iCurSoonDestroyIndex = 0;

        }

        private void RealyDestroy()
        {
            for (int i = 0; i < m_lisDropPropObjects.Count; i++)
            {
                this.RestItem(m_lisDropPropObjects[i]);
                m_lisDropPropObjects[i].SetActive(false);
                Teach_GameContain.Instance().ReturnGameObject(this.GetKey(), m_lisDropPropObjects[i], true);
            }
            m_lisDropPropObjects.Clear();
            if (m_bSelf)
            {
                for (int i = 0; i < m_lisLight.Count; i++)
                {
                    // Lights are children of the extras, so they are moved under the main object's
                    // parent before being returned to the pool.
                    m_lisLight[i].transform.parent = this.m_dropPropObj.transform.parent;
                    Teach_GameContain.Instance().ReturnGameObject(this.GetEffectKey(), m_lisLight[i], true);
                }
                m_lisLight.Clear();

            }
            // The base teardown runs only after the extras and lights are back in the pool.
            base.Destroy();
        }
    }
}
