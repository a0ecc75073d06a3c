/*
 * Shows one timed wheel popup after a catch. The static Init registers a template for the local
 * player, one for others, and four seat positions. Each instance clones a template, fills in the
 * fish icon and either a payout amount or a prop name. Its owner then calls Update each frame,
 * which moves it from status 0 (waiting) to 1 (visible) to 2 (ended, clone destroyed). bEnd
 * reports status 2, and DelayDestroy cuts the lifetime short. All timing uses wall-clock
 * milliseconds.
 */
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.NewComerTeach
{
    public class PlayZhangPan
    {

        /// <summary>
        /// Shared by all instances; Init must run before any constructor, which clones these
        /// templates and reads the positions.
        /// </summary>
        static Vector3[] m_pos = new Vector3[4];
        static GameObject m_zhuangPan;
        static GameObject m_zhuangPanSelf;
        long m_lTime;
        long m_lDestroyTime;
        int m_iStatus;
        GameObject m_go;
        /// <summary>
        /// Each Init call appends the templates it receives.
        /// </summary>
        static List<GameObject> m_lisZhuangPan = new List<GameObject>();
        static List<GameObject> m_lisZhuangPanSelf = new List<GameObject>();
        bool m_bSelf;
        /// <summary>
        /// Display times in milliseconds; the constructor overwrites them for both modes.
        /// </summary>
        private int m_self_display = 3300;
        private int m_other_display = 3300;
        private int m_delay_dispaly;

        public PlayZhangPan(int iDisplayPos, bool bSelf, int iGoldNum, int iGunBaseID,int gunBaseFishNum=-1)
        {
            m_iStatus = 0;
            // Ticks divided by 10000 gives milliseconds. The forced end is 10 seconds after
            // creation.
            m_lTime = DateTime.UtcNow.Ticks / 10000L;
            m_lDestroyTime = m_lTime + 10000L;
            m_go = GetGameObject(bSelf);
            m_go.transform.localPosition = m_pos[iDisplayPos];
            m_bSelf = bSelf;
            UILabel moneyNumLab = PokerUtil.TransforUtil.GetBone("moneyNum", m_go.transform).GetComponent<UILabel>();
            UITexture zp = PokerUtil.TransforUtil.GetBone("zp", m_go.transform).GetComponent<UITexture>();
            GameObject gunBase = PokerUtil.TransforUtil.GetBone("gunBase", m_go.transform).gameObject;
            UISprite gunBase_spr = PokerUtil.TransforUtil.GetBone("gunBase_spr", gunBase.transform).GetComponent<UISprite>();
            UILabel gunBaseLab = PokerUtil.TransforUtil.GetBone("gunBaseLabel_lab", gunBase.transform).GetComponent<UILabel>();
            UISprite spr_icon = PokerUtil.TransforUtil.GetBone("spr_icon", m_go.transform).GetComponent<UISprite>();
            gunBaseLab.gameObject.SetActive(false);
            moneyNumLab.gameObject.SetActive(false);
            spr_icon.gameObject.SetActive(true);

            GameTools.SetPicUISprite(spr_icon, BY_FishProfiles.GetFishHeadCodeByFishType_zhuanpan(iGunBaseID), true);
            // A nonzero amount selects payout mode; zero selects prop mode, where -iGunBaseID is
            // the prop id.
            if (iGoldNum != 0)
            {

                moneyNumLab.gameObject.SetActive(true);
                zp.transform.localScale = new Vector3(0.88F, 0.88F, 0.88F);
                if (!(PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_bIsFastMatchRoom)
                {
                    if (BY_GameGlobalParam.IsRedPacketFish(iGunBaseID))
                    {
                        // Multiplying before dividing keeps rounding to the end. A normal fish
                        // shows 90%, so 1000 becomes 900. A red-packet fish also loses its tax
                        // percent: a tax of 5 would give 1000*85/100 = 850.
                        moneyNumLab.text = (iGoldNum * (90 - BY_FishProfiles.GetRedFishTaxPercentNum(BY_FishProfiles.GetFishGoldNumWithoutTax(iGunBaseID))) / 100).ToString();
                    }
                    else
                    {
                        moneyNumLab.text = (iGoldNum * 90 / 100).ToString();
                    }
                }
                else
                {
                    moneyNumLab.text = iGoldNum.ToString();
                }
                gunBase.SetActive(true);
                // Payout mode appears at once and stays for 3000 ms; prop mode waits 1000 ms and
                // then stays for 2300 ms.
                m_delay_dispaly = 0;
                m_self_display = 3000;
                m_other_display = 3000;
                gunBaseLab.text = BY_FishProfiles.GetFishName(iGunBaseID);
            }
            else
            {
                gunBaseLab.gameObject.SetActive(true);
                zp.transform.localScale = new Vector3(1f, 1f, 1f);
                moneyNumLab.gameObject.SetActive(false);

                // For example, an id of -3 uses sprite "gunBg_3" and prop 3.
                GameTools.SetPicUISprite(gunBase_spr, "gunBg_" + (-iGunBaseID), false);
                PropDescription prop = BY_PropManage.GetPropDes(-iGunBaseID);
                if (prop != null)
                {
                    gunBaseLab.text = prop.GetPropName();
                }
                m_delay_dispaly = 1000;
                m_self_display = 2300;
                m_other_display = 2300;
            }
        }

        public bool bEnd()
        {
            if (m_iStatus == 2)
                return true;
            return false;
        }

        public bool bSelf()
        {
            return m_bSelf;
        }

        public void Update()
        {
            long lNewTime = DateTime.UtcNow.Ticks / 10000L;
            // Ends once the time passes the destroy time plus the delay minus 50 ms. With the
            // default 10-second limit the normal path finishes first; after DelayDestroy, a payout
            // popup with delay 0 ends on the next call.
            if (lNewTime - m_lDestroyTime > (m_delay_dispaly - 50))
            {
                m_iStatus = 2;
                if (m_go.gameObject.activeSelf) m_go.SetActive(false);
                ReturnGameObject(m_bSelf, m_go);
                return;
            }
            switch (m_iStatus)
            {
                case 0:
                    if (lNewTime - m_lTime > m_delay_dispaly)
                    {
                        // m_lTime is reset so the display time counts from when the popup appears.
                        m_iStatus = 1;
                        m_lTime = lNewTime;
                        if (!m_go.gameObject.activeSelf)
                            m_go.SetActive(true);
                        MusicManage.PlayMusicByNum("CoinLightMove", -1);
                    }
                    break;
                case 1:
                    int displayTime = 0;
                    if (m_bSelf)
                    {
                        displayTime = m_self_display;
                    }
                    else
                    {
                        displayTime = m_other_display;
                    }
                    if (lNewTime - m_lTime > displayTime)
                    {
                        m_iStatus = 2;
                        if (m_go.gameObject.activeSelf) m_go.SetActive(false);
                        ReturnGameObject(m_bSelf, m_go);
                    }
                    break;
            }
        }
        /// <summary>
        /// Copies pos into a fixed four-slot array, so pos must hold at most four entries.
        /// Templates are hidden so only the clones are seen.
        /// </summary>
        public static void Init(GameObject zhuangPan, GameObject zhuangPanSelf, Vector3[] pos)
        {
            m_zhuangPan = zhuangPan;
            m_zhuangPanSelf = zhuangPanSelf;
            for (int i = 0; i < pos.Length; i++)
            {
                m_pos[i] = pos[i];
            }
            m_lisZhuangPan.Add(zhuangPan);
            m_lisZhuangPanSelf.Add(zhuangPanSelf);
            m_zhuangPan.SetActive(false);
            m_zhuangPanSelf.SetActive(false);
        }
        static GameObject GetGameObject(bool bSelf)
        {
            GameObject go = null;

            if (bSelf)
            {
                go = CopyGameObject(m_zhuangPanSelf);
                return go;
            }
            go = CopyGameObject(m_zhuangPan);

            return go;
        }
        /// <summary>
        /// Only ever moves the destroy time earlier, never later.
        /// </summary>
        public void DelayDestroy()
        {
            long t = DateTime.UtcNow.Ticks / 10000L;
            if (m_lDestroyTime > t)
            {
                m_lDestroyTime = t;
            }
        }
        static void ReturnGameObject(bool bSelf, GameObject go)
        {
            // Destroys the clone; bSelf is not consulted.
            UnityEngine.Object.Destroy(go);
        }

        /// <summary>
        /// Clones under the same parent with the same local scale and rotation, and starts inactive
        /// until the waiting delay in Update ends.
        /// </summary>
        static GameObject CopyGameObject(GameObject go)
        {
            GameObject ret = UnityEngine.Object.Instantiate(go);
            ret.transform.parent = go.transform.parent;
            ret.transform.localScale = go.transform.localScale;
            ret.transform.localRotation = go.transform.localRotation;
            ret.SetActive(false);
            return ret;
        }
    }
}
