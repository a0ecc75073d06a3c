using PokerCommon.MsgIntercept.Interface;

namespace NetComm.GameLogic
{
	/// <summary>
	/// 游戏状态：用于客户端切换游戏界面状态
	/// </summary>
	public enum GameStatus
	{
		/// <summary>
		/// WAIT_DESK is 0, the value of an unset GameStatus.
		/// </summary>
		WAIT_DESK,       //指定随机进入可用桌子
		WAIT_AUTO_DESK,  //自动进入可用桌子
		WAIT_START,      //进入游戏桌子等待开局
		GS_SITDOWN_REQ,  //已发入座请求
		GS_SITDOWN_OK,   //入座成功
	};

	//关闭连接的原因
	public enum EscapeType
	{
		ET_DEFAULT = 0,		//默认逃跑按钮
		ET_CHANGE_DESK = 1,		//马上换桌

		/// <summary>
		/// Values 2 to 9 are unnamed, and the closing and reserved codes start at 10.
		/// </summary>
		ET_CLOSE_CLIENT = 10, // 关闭客户端
		ET_RESERVED1 = 11,	//保留(用于业务显示的逃跑当局不可进入游戏)
		ET_RESERVED2 = 12,	//保留(用于业务显示的逃跑当局不可进入游戏)
		ET_RESERVED3 = 13,	//保留(用于业务显示的逃跑当局不可进入游戏)
		ET_RESERVED4 = 14,	//保留(用于业务显示的逃跑当局不可进入游戏)
		ET_RESERVED5 = 15,	//保留(用于业务显示的逃跑当局不可进入游戏)
		ET_RESERVED6 = 16	//保留(用于业务显示的逃跑当局不可进入游戏)
	};
}
