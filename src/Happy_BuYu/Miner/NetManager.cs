/*
 * Message numbers of the two-player miner match. Each value travels as the leading int of a
 * message, so it must match the server's numbers.
 */
namespace Happy_BuYu.Miner
{
    /// <summary>
    /// 掘金狂潮对战服务器的消息号（每条消息以int消息号开头；对方收到的推送与请求同号）
    /// </summary>
    public class NetManager
    {
        /// <summary>
        /// 双人对战
        /// </summary>
        public enum MinerDoubleNet
        {
            action_REQ = 5,                 //出爪（角度）
            catch_request = 6,              //捕获（校验串）
            loading_finish = 10,            //加载完成
            heartbeat_request = 11,         //心跳
            add_score_request = 13,         //增加积分（鱼，时间）
            sync_angle_request = 14,        //同步角度（时间）
            log_siram_info_request = 20,    //上报游戏数据
            join_request = 103              //加入游戏
        }

        /// <summary>
        /// 对手为机器人时由本端代发的请求
        /// </summary>
        public enum MinerSingleNet
        {
            /// <summary>
            /// 15 and 19 sit between MinerDoubleNet's 14 and 20, so the two enums never share a
            /// number.
            /// </summary>
            double_robot_add_scorerequest = 15,     //机器人增加积分（鱼，时间，位置）
            double_robot_catchrequest = 19          //机器人捕获（校验串，位置）
        }
    }
}
