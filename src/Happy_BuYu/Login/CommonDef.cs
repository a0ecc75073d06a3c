namespace Happy_BuYu.Login
{
    /// <summary>
    /// 通用操作的消息类型, shared by the lobby and the room's http channel.
    /// </summary>
    public class CommonDef
    {
        public enum CommonOperationType
        {
            HeartRes = CHeart.MSG_HEART,        // 心跳回应
        }
    }
}
