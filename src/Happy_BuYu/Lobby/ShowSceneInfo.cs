/*
 * Defines the data for one room (SceneInfo) and the view for one room card in a three-slot
 * carousel (ShowSceneInfo). Init binds the card's UI fields by reflection, finds its tweens and
 * highlight effects, fills the card from a SceneInfo, and highlights it if it starts in the middle
 * slot 1. MoveToLeft and MoveToRight, optionally with new room data, shift the card's slot by one
 * and wrap between 0 and 2. A normal move tweens position and scale over 0.15 s, while a wrapping
 * move jumps to the new slot and pops in from 0.1 scale. The middle card is scaled to 0.9,
 * highlighted and plays a sound for its room type; side cards are scaled to 0.8 and dimmed.
 */
using UnityEngine;
using ProtoBuf;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.Lobby
{
    //单个房间的信息
    public class SceneInfo
    {
        public short sRoomType;     //房间的类型（1（20）捕鱼金币，2用户间金币捕鱼，5（21）奖券捕鱼、6免费房）
        public int iMinMoneyLimit;  //进入此房间的最小金币数限制（分数限制）
        public int iMaxMoneyLimit;  //进入此房间的最大金币数限制（分数限制）
        public int iMinGun;         //进入此房间的最小炮弹数（倍率限制）
        public string szRoomName;
        public bool bIsOpen;        //是否开启
        public bool bIfCanChooseSeat;//是否在此房间显示座位列表
        public int onlineNum;         //在线人数
    }
    //单个房间的显示信息
    public class ShowSceneInfo
    {
        public GameObject ObjSceneInfo;   //整体的GameObject
        public SceneInfo DataSceneInfo;   //数据层的房间信息


        public UILabel money_lab;      //最小分数label
        public UILabel gun_lab;
        public UISprite lock_spr;
        public UITexture scene_tex_4;
        public UITexture scene_tex_5;
        public UITexture scene_tex_6;
        public UITexture scene_tex_9;
        public UIButton choose_room_btn;

        /// <summary>
        /// Texture chosen for the room type; OnChoose tints it white and NotChoose tints it grey.
        /// </summary>
        private UITexture m_CurTex;
        private TweenPosition m_tweenPos;
        private TweenScale m_tweenScale;
        /// <summary>
        /// Slot index 0, 1 or 2 into m_scenePos.
        /// </summary>
        private int m_iDisPos;
        private GameObject eff_quan;
        private TweenScale eff_scale;
        private GameObject eff_choose;

        //0:左  1：中  2：右
        static Vector3[] m_scenePos = {  new Vector3( -368, 10, 0 ),
                                         new Vector3( 0, 114, 0 ),
                                         new Vector3( 368, 10, 0 )
                                      };


        public void Init(GameObject go, SceneInfo sceneInfo, int iPos)
        {
            ObjSceneInfo = go;
            m_iDisPos = iPos;
            //取得所有子控件，并用反射赋值成员变量
            Component[] components = go.gameObject.GetComponentsInChildren<Component>(true);
            // Same binding as ShowNoticeInfo.Init: each public field with a UI-prefixed type name
            // receives the first child component with the same name and exact type, inactive ones
            // included.
            System.Reflection.FieldInfo[] fInfo = this.GetType().GetFields();
            for (int i = 0; i < fInfo.Length; i++)
            {
                //类型必须以UI开头
                if (fInfo[i].FieldType.Name.Substring(0, 2) != "UI")
                {
                    continue;
                }
                for (int j = 0; j < components.Length; j++)
                {
                    //名字必须相同，类型必须相同
                    if ((fInfo[i].Name == components[j].name) &&
                       (fInfo[i].FieldType == components[j].GetType()))
                    {
                        fInfo[i].SetValue(this, components[j]);
                        break;
                    }
                }
            }

            // Both tweens start disabled; Move sets them up and plays them.
            m_tweenPos = ObjSceneInfo.GetComponent<TweenPosition>();
            m_tweenScale = ObjSceneInfo.GetComponent<TweenScale>();
            m_tweenPos.enabled = false;
            m_tweenScale.enabled = false;

            eff_quan = ObjSceneInfo.transform.Find("eff").gameObject;
            GameObject scene_tex = ObjSceneInfo.transform.Find("scene_tex").gameObject;
            eff_scale = scene_tex.GetComponent<TweenScale>();
            eff_choose = scene_tex.transform.Find("eff_scenes").gameObject;

            // Room data is set before the highlight is chosen, so m_CurTex is already picked when
            // OnChoose or NotChoose tints it.
            SetShowSceneInfo(sceneInfo);

            if (iPos == 1)
            {
                OnChoose();
            }
            else
            {
                NotChoose();
            }
        }

        private void OnChoose()
        {
            eff_quan.SetActive(true);
            eff_scale.enabled = true;
            eff_choose.SetActive(true);

            if ( m_CurTex != null )
            {
                m_CurTex.color = Color.white;
            }
        }

        private void NotChoose()
        {
            eff_quan.SetActive(false);
            eff_scale.enabled = false;
            eff_choose.SetActive(false);

            if ( m_CurTex != null )
            {
                // Side cards are dimmed to 80% grey.
                m_CurTex.color = new Color( 0.8f, 0.8f, 0.8f );
            }
        }

        //设置当前房间信息
        private void SetShowSceneInfo(SceneInfo sceneInfo)
        {
            BY_LbPlayerNode myPlayerInfo = GDUtil.myPlay as BY_LbPlayerNode;
            DataSceneInfo = sceneInfo;

            // All four textures are hidden first, so at most the one chosen below is shown.
            scene_tex_4.gameObject.SetActive(false);
            scene_tex_5.gameObject.SetActive(false);
            scene_tex_6.gameObject.SetActive(false);
            scene_tex_9.gameObject.SetActive(false);

            // Type 20 and unlisted types leave m_CurTex unchanged: on a first fill it stays null
            // and no texture shows, and on a refill the previous texture is shown again.
            switch (DataSceneInfo.sRoomType)
            {
                case 1:
                    m_CurTex = scene_tex_4;
                    break;
                case 2:
                    m_CurTex = scene_tex_5;
                    break;
                case 6:
                    m_CurTex = scene_tex_6;
                    break;
                case 5:
                    m_CurTex = scene_tex_9;
                    break;
                case 20:
                    break;
            }

            if (m_CurTex != null)
            {
                m_CurTex.gameObject.SetActive(true);
            }

            // The lock shows when the player's m_iGunBetValue is below iMinGun, and also in type 1
            // rooms once it reaches 100. In a type 1 room with iMinGun 10, a value of 50 stays
            // unlocked and a value of 100 is locked.
            lock_spr.gameObject.SetActive(false);
            if (myPlayerInfo.m_iGunBetValue < DataSceneInfo.iMinGun)
            {
                lock_spr.gameObject.SetActive(true);
            }

            if (DataSceneInfo.sRoomType == 1 && myPlayerInfo.m_iGunBetValue >= 100)
            {
                lock_spr.gameObject.SetActive(true);
            }

            choose_room_btn.gameObject.SetActive(false);
            choose_room_btn.gameObject.SetActive(true);
        }

        public void MoveToLeft()
        {
            Move(true);
        }
        /// <summary>
        /// Refreshes the card with new room data before sliding it.
        /// </summary>
        public void MoveToLeft(SceneInfo sceneInfo)
        {
            SetShowSceneInfo(sceneInfo);
            this.MoveToLeft();
        }

        public void MoveToRight()
        {
            Move(false);
        }
        public void MoveToRight(SceneInfo sceneInfo)
        {
            SetShowSceneInfo(sceneInfo);
            this.MoveToRight();
        }

        /// <summary>
        /// 向左向右滑动
        /// </summary>
        /// <param name="bIsLeft">true向左，false向右</param>
        private void Move(bool bIsLeft)
        {
            bool bOpenAnimination = true;
            if (bIsLeft)
            {
                m_iDisPos--;
            }
            else
            {
                m_iDisPos++;
            }
            // Passing an end wraps to the other end without a position tween: left from 0 lands on
            // 2, and right from 2 lands on 0.
            if (m_iDisPos < 0)
            {
                m_iDisPos = 2;
                bOpenAnimination = false;
            }
            else if (m_iDisPos > 2)
            {
                m_iDisPos = 0;
                bOpenAnimination = false;
            }

            if (bOpenAnimination)
            {
                // Starts from the card's current position, so a move made during a running tween
                // begins where the card is.
                m_tweenPos.from = ObjSceneInfo.transform.localPosition;
                m_tweenPos.to = m_scenePos[m_iDisPos];
                m_tweenPos.enabled = true;
                m_tweenPos.duration = 0.15f;
                m_tweenPos.ResetToBeginning();
                m_tweenPos.PlayForward();

                m_tweenScale.delay = 0.0f;
                m_tweenScale.duration = 0.15f;
                m_tweenScale.from = ObjSceneInfo.transform.localScale;
            }
            else
            {
                m_tweenPos.enabled = false;
                ObjSceneInfo.transform.localPosition = m_scenePos[m_iDisPos];

                // The wrapped card pops in from 0.1 scale after a 0.05 s delay over 0.1 s, so it
                // finishes at 0.15 s, the same as a normal move.
                m_tweenScale.delay = 0.05f;
                m_tweenScale.duration = 0.1f;
                m_tweenScale.from = new Vector3(0.1f, 0.1f, 1.0f);
            }

            //设置显示的大小
            if (m_iDisPos == 1)
            {
                //中间
                m_tweenScale.to = new Vector3(0.9f, 0.9f, 1.0f);

                //播放音乐
                {
                    // The sound name comes from the room type; type 2 plays "by_lobby_btn_2".
                    MusicManage.PlayMusicByNum("by_lobby_btn_" + DataSceneInfo.sRoomType, -1);
                }

                OnChoose();
            }
            else
            {
                //两边
                m_tweenScale.to = new Vector3(0.8f, 0.8f, 1.0f);

                NotChoose();
            }
            // The scale tween is restarted on every move, using the from and to values set above.
            m_tweenScale.enabled = true;
            m_tweenScale.ResetToBeginning();
            m_tweenScale.PlayForward();
        }
    }
}
