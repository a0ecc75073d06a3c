/*
 * Plays the gold burst shown when a fountain prop drops in the teaching scene, building on the
 * gold prop base. Setup records whether the amount is shown and which burst type to use.
 * GeneralTotalGold then picks and instantiates a burst effect and places it under the prop's
 * parent at the appear position. It also gathers the effect's child coins into m_goldObj, each
 * with a zero frame counter, for the base class to animate. ChangeGold stops the burst animations
 * before a coin is reparented and handed to the base. Destroy removes the gathered coins, then the
 * base state, and last the burst effect.
 */
#region

using Happy_BuYu.Game;
using PokerCommon.Music;
using PokerCommon.Util;
using UnityEngine;
#endregion

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_Fountain : Teach_Gold
    {
        //爆金币粒子效果资源
        public const string bombEffPath1 = "Game/uieffect/prefab/eff_jinbi_baochu_1";
        public const string bombEffPath2 = "Game/uieffect/prefab/eff_jinbi_baochu_2";
        public const string bombEffPath3 = "Game/uieffect/prefab/eff_jinbi_baochu_3";
        public const string bombEffOtherPath = "Game/uieffect/prefab/eff_jinbi_baochu_other";


        public const string lockbetAllPath = "Game/gold/prefab/gold_3_lockbet_all";

        /// <summary>
        /// The instantiated burst effect. It is created in GeneralTotalGold and destroyed last in
        /// Destroy.
        /// </summary>
        private GameObject m_bombEff;

        private bool m_bDisplayGoldNum; //是否显示数值

        private int m_iBombType; //爆炸类型

        /// <summary>
        /// Holds the effect's coin group transforms: either seven lock-bet groups, or two top-level
        /// burst nodes followed by seven gold groups.
        /// </summary>
        private Transform[] baochuArr;

        public Teach_Fountain ()
        {
        }

        public override void SetDropPropInfo( PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent )
        {
            base.SetDropPropInfo( generalInfo, vAimPos, parent );

            //放弹方土豪显示
            m_bDisplayGoldNum = generalInfo.m_bDisplayGoldNum;

            // Defaults that GeneralTotalGold may override, with 35 for big bursts or with the
            // number of coins actually found.
            m_iGlodJumpMaxTime = 18;
            m_iReadyMaxTime = 3;

            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN;

            m_iBombType = generalInfo.m_iExtraData;
        }


        override protected void GeneralTotalGold()
        {
            // Burst type 3 skips the value-based choice and the sound, and uses the largest
            // effect.
            if( m_iBombType != 3 )
            {
                // When the extra data matches the lock-bet panel's, the full-screen lock-bet
                // prefab is used. Its coins are gathered further down from seven numbered groups.
                if( m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData )
                {
                    //全屏锁定十二生肖
                    m_bombEff = Object.Instantiate( AssetUtil.GetAsset( 0, lockbetAllPath, true ) ) as GameObject;
                } //土豪头像飞行时显示数值
                else if( m_bDisplayGoldNum )
                {
                    // Vibrates on the local seat when the shown amount is 250 or more.
                    if( m_iGoldVal >= 250 &&
                        iPos == GDUtil.myPlay.m_iTableNumExtra )
                    {
                        PlatformAPI.StartVibrator( 1100 );
                    }

                    if( m_iGoldVal >= 0 )
                    {
                        m_bombEff = Object.Instantiate( AssetUtil.GetAsset( 0, bombEffPath3, true ) ) as GameObject;
                        m_iGlodJumpMaxTime = 35;
                    }
                    else if( m_iGoldVal >= 60 )
                    {
                        m_bombEff = Object.Instantiate( AssetUtil.GetAsset( 0, bombEffPath2, true ) ) as GameObject;
                        m_iGlodJumpMaxTime = 35;
                    }
                    else
                    {
                        m_bombEff = Object.Instantiate( AssetUtil.GetAsset( 0, bombEffPath1, true ) ) as GameObject;
                    }
                    Teach_PropContain.m_shake_baojinbi.ImportShakeData();
                    Teach_PropContain.m_shake_baojinbi.DoShake();
                }
                else
                {
                    // When the amount is not shown, 1500 or more gets the large burst with 35 jump
                    // frames, and anything less gets the small one.
                    if( m_iGoldVal >= 1500 )
                    {
                        m_bombEff = Object.Instantiate( AssetUtil.GetAsset( 0, bombEffPath3, true ) ) as GameObject;
                        m_iGlodJumpMaxTime = 35;
                    }
                    else
                    {
                        m_bombEff = Object.Instantiate( AssetUtil.GetAsset( 0, bombEffPath1, true ) ) as GameObject;
                    }
                }

                MusicManage.PlayMusicByNum( "getbox", -1 );
            }
            else
            {
                m_bombEff = Object.Instantiate( AssetUtil.GetAsset( 0, bombEffPath3, true ) ) as GameObject;
            }


            m_bombEff.SetActive( true );
            // The effect sits under the same parent as the prop, 30 units along z from the appear
            // position.
            m_bombEff.transform.parent = m_parent.transform;
            m_bombEff.transform.localPosition = m_vAppearPos + new Vector3( 0, 0, 30 );
            if( m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData )
            {
                m_bombEff.transform.localScale = Vector3.one;
                baochuArr = new Transform[7];

                for( int i = 0; i < baochuArr.Length; ++i )
                {
                    baochuArr[i] = m_bombEff.transform.FindChild( "gold_3_lockbet_" + ( i + 1 ) );
                }
                // The jump count is rebuilt from the coins actually found; for example, seven
                // groups of 4 children give 28. Each coin is renamed with its 1-based index, so
                // names match positions in m_goldObj.
                m_iGlodJumpMaxTime = 0;
                for( int i = 0; i < baochuArr.Length; ++i )
                {
                    for( int j = 0; j < baochuArr[i].childCount; ++j )
                    {
                        var child = baochuArr[i].GetChild( j ).gameObject;
                        child.name = "baochu_gold_" + ( m_iGlodJumpMaxTime + 1 );
                        m_goldObj.Add( child );
                        m_iCurJumFrame.Add( 0 );
                        ++m_iGlodJumpMaxTime;
                    }
                }
                // Returns early so the lock-bet path never searches for the normal burst nodes.
                return;
            }
            baochuArr = new Transform[9];
            baochuArr[0] = m_bombEff.transform.FindChild( "eff_jinbi_baochu1" );
            baochuArr[1] = m_bombEff.transform.FindChild( "eff_jinbi_baochu2" );

            for( int i = 2; i < baochuArr.Length; ++i )
            {
                // Slots 2 to 8 hold gold_1 to gold_7. These are found under the first burst node,
                // not under the effect root.
                baochuArr[i] = baochuArr[0].transform.FindChild( "gold_" + ( i - 1 ) );
            }

            m_iGlodJumpMaxTime = 0;
            for( int i = 2; i < baochuArr.Length; ++i )
            {
                for( int j = 0; j < baochuArr[i].childCount; ++j )
                {
                    var child = baochuArr[i].GetChild( j ).gameObject;
                    child.name = "baochu_gold_" + ( m_iGlodJumpMaxTime + 1 );
                    m_goldObj.Add( child );
                    m_iCurJumFrame.Add( 0 );
                    ++m_iGlodJumpMaxTime;
                }
            }

            // Children of the second burst node are added to m_goldObj and m_iCurJumFrame. They
            // are neither renamed nor counted in m_iGlodJumpMaxTime.
            for( int i = 0; i < baochuArr[1].childCount; ++i )
            {
                m_goldObj.Add( baochuArr[1].GetChild( i ).gameObject );
                m_iCurJumFrame.Add( 0 );
            }
        }

        public override void Destroy()
        {

            // After ChangeGold reparents a coin it may no longer sit under the effect, so each
            // coin is destroyed on its own before the effect itself.
            for( int i = 0; i < m_goldObj.Count; ++i)
            {
                GameObject.Destroy( m_goldObj[i] );
            }
            m_goldObj.Clear();

            base.Destroy();

            Object.Destroy(m_bombEff);
        }
        override protected void ChangeGold(GameObject gold)
        {
            // Disables every group's Animation so it no longer drives a coin's transform once the
            // coin moves under m_parent. Groups without an Animation are skipped.
            for( int i = 0; i < baochuArr.Length; ++i)
            {
                var tempAni = baochuArr[i].GetComponent<Animation>();
                if(tempAni != null)
                {
                    tempAni.enabled = false;
                }
            }
            gold.transform.parent = m_parent.transform;
            base.ChangeGold(gold);
        }
    }
}
