/*
 * Binds a player node to a head panel that shows score, masked name and avatar, plus a statement
 * bubble that closes itself. Init must run first, because every other method reads the node it
 * stores.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Miner
{
    public class MinerPlayerHead : MonoBehaviour
    {

        public UILabel lb_Score;//积分
        public UILabel lb_Name;//名字
        public UITexture tex_RoleHead;//角色头像

        public GameObject go_Statement;//状态播报
        public UILabel lb_Statement;//状态播报文字

        private BY_MinerPlayerNode mPlayer;
        public void Init(BY_MinerPlayerNode player)
        {
            // The statement object is looked up again by its child name after this call, so the
            // direct lookup wins.
            Sdk.Tools.SetUIFieldValue(this.gameObject, this);
            go_Statement = base.transform.FindChild("trans_Statement").gameObject;
            SetShow(player);
        }

        public void SetShow(BY_MinerPlayerNode player)
        {
            mPlayer = player;
            lb_Score.text = mPlayer.GetScore().ToString();
            lb_Name.text = MaskWordNew.MaskWork(mPlayer.GetName());//屏蔽字
            GameTools.SetLabText_LimitW(lb_Name, 170, 130);
            FriendManage.DownloadFriendHead(mPlayer.GetHeadUrl(), null, tex_RoleHead, null, false);
        }
        /// <summary>
        /// Updates the node first and then shows the node's new total, so the label never holds its
        /// own copy of the score.
        /// </summary>
        public void AddScore(int score)
        {
            mPlayer.AddScore(score);
            lb_Score.text = mPlayer.GetScore().ToString();
        }
        public int GetScore()
        {
            return mPlayer.GetScore();
        }
        public string GetName()
        {
            return mPlayer.GetName();
        }
        public int GetPlayerId()
        {
            return mPlayer.GetPlayerId();
        }

        /// <summary>
        /// Takes a text key. While the bubble is visible, new requests are dropped; otherwise it
        /// shows for 3 s and then hides.
        /// </summary>
        public void ShowStatement(string textNum)
        {
            if (go_Statement.activeSelf == false)
            {
                string statement = TextLib.GetText(textNum);
                lb_Statement.text = statement;
                go_Statement.SetActive(true);
                Invoke("HideStatement", 3f);
            }
        }
        public void HideStatement()
        {
            go_Statement.SetActive(false);
        }
    }
}
