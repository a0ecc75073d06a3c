/*
 * Shows a timed wheel popup for a reward at one of four screen positions. Init stores two hidden
 * templates (one for the local player, one for others) and the positions. Each instance clones a
 * template, fills in its icon and reward label, and then an Update loop runs a three-state timer:
 * hidden wait, visible, ended. DelayDestroy pulls the end forward, and the clone is destroyed when
 * the timer runs out. Init must run before any instance is built, and the caller polls Update
 * until bEnd reports true.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon;
using PokerCommon.Music;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using PokerUtil;

namespace Happy_BuYu.Game
{
    public class PlayZhangPan
    {
        static private GameObject m_zhuangPan;
        static private GameObject m_zhuangPanSelf;
        /// <summary>
        /// Init copies positions into this fixed array, so it accepts at most four entries.
        /// </summary>
        static private Vector3[] m_pos = new Vector3[4];

        private static List<GameObject> m_lisZhuangPan = new List<GameObject>();
        private static List<GameObject> m_lisZhuangPanSelf = new List<GameObject>();

        /// <summary>
        /// Milliseconds since the epoch at the start of the current state; it is reset when the
        /// popup becomes visible.
        /// </summary>
        private long m_lTime;
        /// <summary>
        /// Hard cutoff in milliseconds; Update ends the popup once now minus this passes
        /// m_delay_dispaly minus 50.
        /// </summary>
        private long m_lDestroyTime;
        /// <summary>
        /// Visible durations in milliseconds; the constructor sets both to 3300 or 4500.
        /// </summary>
        private int m_self_display = 3300;
        private int m_other_display = 3300;

        /// <summary>
        /// 0刚出现, 1稳定出现, 2消失
        /// </summary>
        private int m_iStatus;
        private GameObject m_go;
        private bool m_bSelf;
        /// <summary>
        /// Hidden wait in milliseconds before the popup shows; it also shifts the hard cutoff by
        /// the same amount.
        /// </summary>
        private int m_delay_dispaly;

        //iDisplayPos 从0~3
        public PlayZhangPan(int iDisplayPos, bool bSelf, int iGoldNum, int iGunBaseID, int gunBaseFishNum = -1)
        {
            m_iStatus = 0;
            // A tick is 100 ns, so dividing by 10000 gives milliseconds.
            m_lTime = System.DateTime.UtcNow.Ticks / 10000L;
            // Sets a 10 s cutoff. With a delay of 0, the popup ends at the latest 9950 ms after
            // creation.
            m_lDestroyTime = m_lTime + 10000L;

            //获取GameObject
            m_go = GetGameObject(bSelf);
            // iDisplayPos indexes m_pos, so values outside 0 to 3 throw.
            m_go.transform.localPosition = m_pos[iDisplayPos];
            m_bSelf = bSelf;

            UITexture zp = PokerUtil.TransforUtil.GetBone("zp", m_go.transform).GetComponent<UITexture>();
            UILabel goldNumLabel = PokerUtil.TransforUtil.GetBone("moneyNum", m_go.transform).GetComponent<UILabel>();
            GameObject gunBaseGo = PokerUtil.TransforUtil.GetBone("gunBase", m_go.transform).gameObject;
            UISprite gunBaseSpr = PokerUtil.TransforUtil.GetBone("gunBase_spr", gunBaseGo.transform).GetComponent<UISprite>();
            UILabel gunBaseLabel = PokerUtil.TransforUtil.GetBone("gunBaseLabel_lab", gunBaseGo.transform).GetComponent<UILabel>();
            UISprite gunBaseSpr2 = PokerUtil.TransforUtil.GetBone("spr_icon", m_go.transform).GetComponent<UISprite>();
            gunBaseLabel.gameObject.SetActive(false);
            goldNumLabel.gameObject.SetActive(false);

            UITexture gunBaseSeatTeture = PokerUtil.TransforUtil.GetBone("tex_gunSeatIcon", m_go.transform).GetComponent<UITexture>();
            gunBaseSeatTeture.gameObject.SetActive(false);

            // A positive id is a fish, shown by its head icon. A negative id is a prop, looked up
            // by its negated value. For example, -606 loads the texture
            // "Common/texture/gunBg_606".
            if (iGunBaseID > 0)
            {
                //显示鱼的头像
                gunBaseSpr2.gameObject.SetActive(true);
                GameTools.SetPicUISprite(gunBaseSpr2, BY_FishProfiles.GetFishHeadCodeByFishType_zhuanpan(iGunBaseID), true);
            }
            else if (gunBaseFishNum < 0 || -iGunBaseID == 606)
            {
                //显示道具图片
                gunBaseSeatTeture.mainTexture = (Texture)AssetUtil.GetAsset(AssetType.TEXTURE, "Common/texture/gunBg_" + (-iGunBaseID), true);
                gunBaseSeatTeture.MakePixelPerfect();
                gunBaseSeatTeture.transform.localScale = Vector3.one * 0.6f;
                gunBaseSeatTeture.gameObject.SetActive(true);
                gunBaseSpr2.gameObject.SetActive(false);
            }
            else
            {
                //显示奖励鱼炮台
                gunBaseSpr2.gameObject.SetActive(true);
                GameTools.SetPicUISprite(gunBaseSpr2, BY_FishProfiles.GetFishHeadCodeByFishType_zhuanpan(gunBaseFishNum), true);
            }

            // A nonzero gold amount selects reward mode: the popup shows at once and stays 4500
            // ms. Zero selects prop mode, with a 1000 ms wait and 3300 ms shown.
            if (iGoldNum != 0)
            {
                goldNumLabel.gameObject.SetActive(true);
                zp.transform.localScale = new Vector3(0.88f, 0.88f, 0.88f);

                // Outside fast-match rooms the label shows the gold after tax. The rate is 100%
                // under the free-tax flag and 90% otherwise. The products are int, so an iGoldNum
                // above roughly 21 million overflows before the division. Division truncates: 15
                // at 90% gives 1350 / 100 = 13.
                if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsFastMatchRoom)
                {
                    BY_GameTableItem item = GDUtil.tableItem as BY_GameTableItem;
                    if (item.m_bIsLastFreeTax)
                    {
                        if (BY_GameGlobalParam.IsRedPacketFish(iGunBaseID))
                        {
                            // For red-packet fish, a percentage found from the fish's untaxed gold
                            // value is subtracted from 100.
                            goldNumLabel.text = (iGoldNum * (100 - BY_FishProfiles.GetRedFishTaxPercentNum(BY_FishProfiles.GetFishGoldNumWithoutTax(iGunBaseID))) / 100).ToString();
                        }
                        else
                        {
                            goldNumLabel.text = (iGoldNum * 100 / 100).ToString();
                        }
                    }
                    else
                    {
                        if (BY_GameGlobalParam.IsRedPacketFish(iGunBaseID))
                        {
                            // Example: with 1000 gold and a looked-up percentage of 10, the label
                            // shows 1000 * (90 - 10) / 100 = 800.
                            goldNumLabel.text = (iGoldNum * (90 - BY_FishProfiles.GetRedFishTaxPercentNum(BY_FishProfiles.GetFishGoldNumWithoutTax(iGunBaseID))) / 100).ToString();
                        }
                        else
                        {
                            goldNumLabel.text = (iGoldNum * 90 / 100).ToString();
                        }
                    }
                }
                else
                {
                    goldNumLabel.text = iGoldNum.ToString();
                }

                gunBaseGo.SetActive(true);
                m_delay_dispaly = 0;

                m_self_display = 4500;
                m_other_display = 4500;

                // This label stays hidden in reward mode, because it was deactivated above and
                // only the prop branch shows it.
                gunBaseLabel.text = BY_FishProfiles.GetFishName(iGunBaseID);
            }
            else
            {
                gunBaseLabel.gameObject.SetActive(true);
                zp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                goldNumLabel.gameObject.SetActive(false);

                // The sprite name comes from the negated prop id, so -5 gives "gunBg_5".
                GameTools.SetPicUISprite(gunBaseSpr, "gunBg_" + (-iGunBaseID), false);

                // If no description is found, the label keeps whatever text the template had.
                PropDescription pro = BY_PropManage.GetPropDes(-iGunBaseID);
                if (pro != null)
                {
                    gunBaseLabel.text = pro.GetPropName();
                }
                m_delay_dispaly = 1000;

                m_self_display = 3300;
                m_other_display = 3300;
            }
        }

        public bool bEnd()
        {
            if (m_iStatus == 2)
            {
                return true;
            }
            return false;
        }

        public bool bSelf()
        {
            return m_bSelf;
        }

        public void Update()
        {
            // Checked before the state switch, so the hard cutoff overrides any state. Example: in
            // prop mode, after DelayDestroy sets the cutoff to now, the popup ends about 950 ms
            // later. In reward mode it ends on the next call, because 0 > -50.
            long l = System.DateTime.UtcNow.Ticks / 10000L;

            if (l - m_lDestroyTime > m_delay_dispaly - 50)
            {
                m_iStatus = 2;
                if (m_go.activeSelf == true)
                {
                    m_go.SetActive(false);
                }

                // The clone is destroyed here, so callers should stop calling Update once bEnd
                // returns true.
                ReturnGameObject(m_bSelf, m_go);
                return;
            }

            switch (m_iStatus)
            {
                ///0 刚出现时
                case 0:
                    // State 0 keeps the clone hidden until the wait has passed. The coin sound
                    // plays once, on this transition.
                    if (l - m_lTime > m_delay_dispaly)
                    {
                        m_iStatus = 1;
                        m_lTime = l;
                        if (m_go.activeSelf == false)
                        {
                            m_go.SetActive(true);
                        }

                        MusicManage.PlayMusicByNum("CoinLightMove");
                    }
                    break;
                ///1 稳定出现时
                case 1:
                    // The visible time is counted from the transition, because m_lTime was reset
                    // then. It depends on whether the popup belongs to the local player.
                    int delay = 0;
                    if (m_bSelf)
                    {
                        delay = m_self_display;
                    }
                    else
                    {
                        delay = m_other_display;
                    }
                    if (l - m_lTime > delay)
                    {
                        m_iStatus = 2;
                        if (m_go.activeSelf == true)
                        {
                            m_go.SetActive(false);
                        }

                        ReturnGameObject(m_bSelf, m_go);
                    }
                    break;
            }
        }

        /// <summary>
        /// 初始化进程序的时候需要调用
        /// </summary>
        /// <param name="zhuangPan"></param>
        /// <param name="zhuangPanSelf"></param>
        public static void Init(GameObject zhuangPan, GameObject zhuangPanSelf, Vector3[] pos)
        {
            // The templates are only cloned, never shown. Later calls to Init replace them and the
            // positions.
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

        /// <summary>
        /// Returns a fresh inactive clone of the template for the local player or for others, so
        /// the templates are never changed.
        /// </summary>
        private static GameObject GetGameObject(bool bSelf)
        {
            GameObject go = null;
            if (bSelf)
            {
                go = CopyGameObject(m_zhuangPanSelf);
            }
            else
            {
                go = CopyGameObject(m_zhuangPan);
            }
            return go;
        }

        /// <summary>
        /// 转盘延迟消失
        /// </summary>
        public void DelayDestroy()
        {
            // Only moves the cutoff earlier; a cutoff already in the past stays.
            long l = System.DateTime.UtcNow.Ticks / 10000L;
            if (m_lDestroyTime > l)
                m_lDestroyTime = l;
        }

        private static void ReturnGameObject(bool bSelf, GameObject go)
        {
            UnityEngine.Object.Destroy(go);
        }

        private static GameObject CopyGameObject(GameObject go)
        {
            // The clone goes under the template's parent with the template's local scale and
            // rotation. It stays inactive until Update shows it; the position is set by the
            // constructor.
            GameObject copy = UnityEngine.Object.Instantiate(go);
            copy.transform.parent = go.transform.parent;
            copy.transform.localScale = go.transform.localScale;
            copy.transform.localRotation = go.transform.localRotation;
            copy.SetActive(false);
            return copy;
        }
    }
}
