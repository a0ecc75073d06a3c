/*
 * Plays a gold drop as a burst effect. After the base class's ready delay, GeneralTotalGold
 * instantiates one burst prefab, chosen by bomb type, lock-bet match and coin value, and takes
 * that prefab's child objects as the coins to fly instead of queuing pooled ones. Each coin gets a
 * baochu_gold_ name, which makes the base Update gather it for grouped flights and lets ChangeGold
 * read a delay index from it. ChangeGold here stops the burst animations and reparents the coin
 * before the base flight, and Destroy frees the prefab and its coins itself.
 */
using Happy_BuYu.Game;
using System.Net.Sockets;
using PokerCommon;
using PokerCommon.Music;
using PokerCommon.Util;
using Sdk;
using UnityEngine;
using DG.Tweening;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 聚宝盆
    /// </summary>
    public class BY_Fountain : BY_Gold
    {
        //聚宝盆金币爆出效果
        public const string bombEffPath1 = "Game/uieffect/prefab/eff_jinbi_baochu_1";
        public const string bombEffPath2 = "Game/uieffect/prefab/eff_jinbi_baochu_2";
        public const string bombEffPath3 = "Game/uieffect/prefab/eff_jinbi_baochu_3";
        //非专属
        public const string bombEffOtherPath = "Game/uieffect/prefab/eff_jinbi_baochu_other";
        //全体锁定
        public const string lockbetAllPath = "Game/gold/prefab/gold_3_lockbet_all";


        //聚宝盆显示的金币数量
        private bool m_bDisplayGoldNum;

        /// <summary>
        /// Copied from the drop info's extra data; the value 3 skips every other choice and always
        /// uses the third burst prefab, without playing the sound.
        /// </summary>
        private int m_iBombType;
        /// <summary>
        /// The instantiated burst prefab; Destroy removes it after its coins.
        /// </summary>
        private GameObject m_bombEff;

        /// <summary>
        /// Runs the base setup first and then replaces the jump time and flight type the base
        /// assigned, so the base call must stay first.
        /// </summary>
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_bDisplayGoldNum = generalInfo.m_bDisplayGoldNum;
            m_iGlodJumpMaxTime = 18;
            m_iReadyMaxTime = 3;
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN;
            m_iBombType = generalInfo.m_iExtraData;
        }

        /// <summary>
        /// Transforms whose children were taken as coins; ChangeGold walks them up to the first
        /// null slot to switch off their animations.
        /// </summary>
        Transform[] baochuArr = null;
        protected override void GeneralTotalGold()
        {
            if (m_iBombType != 3)
            {
                // A lock-bet drop uses one prefab that carries all its coins, whatever the value.
                if (m_iExtraData == BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData)
                {
                    m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, lockbetAllPath, true)) as GameObject;
                }
                else
                {
                    //专属
                    if (m_bDisplayGoldNum)
                    {
                        // Vibration only happens for bursts of 250 or more landing at the local
                        // player's seat.
                        if (m_iGoldVal >= 250)
                        {
                            if (iPos == GDUtil.myPlay.m_iTableNumExtra)
                            {
                                PlatformAPI.StartVibrator(1100);
                            }
                        }
                        // With a displayed value, 250 or more picks the third prefab, 60 to 249
                        // the second and anything lower the first; a value of 100 gives the second
                        // prefab and a jump time of 35.
                        if (m_iGoldVal >= 250)
                        {
                            m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffPath3, true)) as GameObject;
                            m_iGlodJumpMaxTime = 35;
                        }
                        else
                        {
                            if (m_iGoldVal >= 60)
                            {
                                m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffPath2, true)) as GameObject;
                                m_iGlodJumpMaxTime = 35;
                            }
                            else
                            {
                                m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffPath1, true)) as GameObject;
                            }
                        }
                        BY_PropContain.m_shake_baojinbi.ImportShakeData();
                        BY_PropContain.m_shake_baojinbi.DoShake();
                    }
                    else
                    {
                        // Without a displayed value the bar is 1500: at or above it the third
                        // prefab, otherwise the first.
                        if (m_iGoldVal >= 1500)
                        {
                            m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffPath3, true)) as GameObject;
                            m_iGlodJumpMaxTime = 35;
                        }
                        else
                        {
                            m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffPath1, true)) as GameObject;
                        }
                    }

                }

                MusicManage.PlayMusicByNum("getbox", -1);
            }
            else
            {
                m_bombEff = GameObject.Instantiate(AssetUtil.GetAsset(0, bombEffPath3, true)) as GameObject;
            }


            m_bombEff.SetActive(true);
            // Setting the parent keeps the world position, so the local position is set right
            // after; the 30 on z matches the offset AddGold gives pooled coins.
            m_bombEff.transform.parent = m_parent.transform;

            m_bombEff.transform.localPosition = m_vAppearPos + new Vector3(0f, 0f, 30f);
            // Lock-bet layout: up to seven groups named gold_3_lockbet_1 to 7 are read until the
            // first missing one. m_iGlodJumpMaxTime doubles as a running coin count, so groups of
            // 4, 4 and 3 coins leave it at 11 and name the coins baochu_gold_1 to 11.
            if (m_iExtraData == BY_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData)
            {
                m_bombEff.transform.localScale = Vector3.one;
                baochuArr = new Transform[7];
                for (int i = 0; i < baochuArr.Length; i++)
                {
                    baochuArr[i] = m_bombEff.transform.FindChild("gold_3_lockbet_" + (i + 1));
                }
                m_iGlodJumpMaxTime = 0;
                for (int i = 0; i < baochuArr.Length; i++)
                {
                    if (baochuArr[i] == null)
                    {
                        break;
                    }
                    for (int j = 0; j < baochuArr[i].childCount; j++)
                    {
                        var gold = baochuArr[i].GetChild(j).gameObject;
                        gold.name = "baochu_gold_" + (m_iGlodJumpMaxTime + 1);
                        m_goldObj.Add(gold);
                        m_iCurJumFrame.Add(0);
                        m_iGlodJumpMaxTime++;
                    }
                }
            }
            else
            {
                // Slots 0 and 1 hold the two effect roots; slots 2 to 8 take the gold_1 to gold_7
                // children of the first root and stop at the first inactive one, so hidden groups
                // add no coins.
                baochuArr = new Transform[9];
                baochuArr[0] = m_bombEff.transform.FindChild("eff_jinbi_baochu1");
                baochuArr[1] = m_bombEff.transform.FindChild("eff_jinbi_baochu2");
                for (int i = 2; i < baochuArr.Length; i++)
                {
                    if (baochuArr[0] == null)
                    {
                        break;
                    }
                    Transform t = baochuArr[0].transform.FindChild("gold_" + (i - 1));
                    if (!t.gameObject.activeSelf)
                    {
                        break;
                    }
                    baochuArr[i] = baochuArr[0].transform.FindChild("gold_" + (i - 1));
                }
                m_iGlodJumpMaxTime = 0;
                // Coins come only from slot 2 onward; each gets a frame counter of 0, and
                // m_iGlodJumpMaxTime ends as the coin count that the base Update uses to time
                // their release.
                for (int i = 2; i < baochuArr.Length; i++)
                {
                    if (baochuArr[i] == null)
                    {
                        break;
                    }
                    for (int j = 0; j < baochuArr[i].childCount; j++)
                    {
                        GameObject gold = baochuArr[i].GetChild(j).gameObject;
                        gold.name = "baochu_gold_" + (m_iGlodJumpMaxTime + 1);
                        m_goldObj.Add(gold);
                        m_iCurJumFrame.Add(0);
                        m_iGlodJumpMaxTime++;
                    }
                }
            }

            // Another seat's coins are turned gray; the material is loaded once into a static
            // field and shared by every instance through sharedMaterial.
            if (iPos != GDUtil.myPlay.m_iTableNumExtra)
            {
                //变灰色
                if (material_gray == null)
                {
                    material_gray = (Material)AssetUtil.GetAsset(0, "Game/gold/prefab/coin_other", true);
                }

                for (int j = 0; j < m_goldObj.Count; j++)
                {
                    Renderer renderer = m_goldObj[j].transform
                        .FindChild("Coin/Coin")
                        .GetComponent<ParticleSystem>().renderer;
                    renderer.sharedMaterial = material_gray;
                }
            }
        }

        /// <summary>
        /// These coins come from the prefab and have no pool key, so they are destroyed and the
        /// list cleared before base.Destroy, whose return-to-pool loop then finds nothing; the
        /// prefab goes last.
        /// </summary>
        public override void Destroy()
        {
            for (int i = 0; i < m_goldObj.Count; i++)
            {
                GameObject.Destroy(m_goldObj[i]);
            }
            m_goldObj.Clear();
            base.Destroy();
            GameObject.Destroy(m_bombEff);
        }

        static Material material_gray = null;
        /// <summary>
        /// Turning off the group animations stops them from moving the coin. The coin is then moved
        /// under m_parent with its local z flattened to 0 before the base flight starts.
        /// </summary>
        protected override void ChangeGold(GameObject gold)
        {
            for (int i = 0; i < baochuArr.Length; i++)
            {
                if (baochuArr[i] == null)
                {
                    break;
                }
                Animation anim = baochuArr[i].GetComponent<Animation>();

                if (anim != null)
                {
                    anim.enabled = false;
                }
            }
            gold.transform.parent = m_parent.transform;
            gold.transform.localPosition = Tools.GetVector3(gold.transform.localPosition.x, gold.transform.localPosition.y, 0);
            base.ChangeGold(gold);
        }
    }
}
