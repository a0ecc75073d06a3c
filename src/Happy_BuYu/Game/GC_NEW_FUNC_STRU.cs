using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 设置装备结构体
    /// </summary>
    public struct UseEquipmentReq
    {
        public byte cMsgType;
        /// <summary>
        /// Only 1 to 3 are listed, so 0 is not a valid slot.
        /// </summary>
        public byte cPos; //当前操作装备位 1炮台、2炮座、3公会

        //仅用于设置错误时使用
        public byte cErrorType; //错误类型 见EquipmentSetSuccFail

        public uint iWillUseEquipUWID; //进行设置操作的装备唯一ID
        public uint iUnUseEquipUWID; //因为是替换操作，所以替换下的装备ID ，如果没有则填0

        //仅用于设置错误时使用
        public uint iWillUseEquipmentID; //进行设置操作的装备ID
        public uint iUnUseEquipmentID; //因为是替换操作，所以替换下的装备ID  如果没有则填0
    }


    /// <summary>
    /// 循环跑鱼轨迹点
    /// </summary>
    public struct TrackPointDef
    {
        /// <summary>
        /// Position components are floats despite the i prefix, so fractional positions are kept.
        /// </summary>
        public float iX;
        // 初始位置点x  单位为1 
        public float iY;
        // 初始位置点y  单位为1 
        public float iZ;
        public float eulerAngleX;
        public float eulerAngleY;
        public float eulerAngleZ; // 本段轨迹（时间处于）开始时刻摄像机的欧拉角。
        public float dAngleValue; // 本段轨迹设置的运动角度。
        /// <summary>
        /// This is a plain int, so a default point has animation 0.
        /// </summary>
        public int animation;
    }
}
