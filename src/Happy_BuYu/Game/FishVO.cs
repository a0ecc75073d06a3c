namespace Happy_BuYu.Game
{
    /// <summary>
    /// 正在进攻的鱼
    /// </summary>
    public class PreAggresiveFishDef
    {
        /// <summary>
        /// 当前的状态表情
        /// </summary>
        public byte cNowStatus;

        /// <summary>
        /// 当前的位置
        /// </summary>
        public byte cNowAttackPos;

        /// <summary>
        /// 当前的帧，累加方式，达到最大值恢复正常状态
        /// </summary>
        public byte cNowAttackFrame;

        /// <summary>
        /// 当前炮弹的ID
        /// </summary>
        public byte cFishShotID;

        /// <summary>
        /// 记录最近一次更新的逻辑帧
        /// </summary>
        public ushort iNowUpdateFrame;

        /// <summary>
        /// 这条鱼的类型
        /// </summary>
        public byte cFishType;

        /// <summary>
        /// 这条鱼的子ID
        /// </summary>
        public byte cSubID;

        /// <summary>
        /// 这条鱼的主ID
        /// </summary>
        public uint iMainID;


    }

    /// <summary>
    /// 断线重连的数据存取
    /// </summary>
    public class RestorionFishFrameInfoDef
    {
        /// <summary>
        /// 这条鱼的类型
        /// </summary>
        public byte cFishType;
        /// <summary>
        /// 这条鱼的子ID
        /// </summary>
        public byte cSubID;
        /// <summary>
        /// 这条鱼的主ID
        /// </summary>
        public uint iMainID;

        /// <summary>
        /// 记录最近一次更新的逻辑帧
        /// </summary>
        public ushort iNowUpdateFrame;
        /// <summary>
        /// 捕获的类型
        /// </summary>
        public byte cFishSkillStatus;
        /// <summary>
        /// 进入技能状态的事件
        /// </summary>
        public ushort sEnterSpeFrame;
        /// <summary>
        /// 技能持续的时间
        /// </summary>
        public ushort sSpeLastFrame;
    }
}
