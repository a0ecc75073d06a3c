//消息处理层，只需负责注册消息逻辑
namespace PokerCommon.MsgIntercept.Interface
{
	public interface IHandleMsgDispatcher
	{
		/// <summary>
		/// iLen is passed apart from pMsg, so it need not equal pMsg.Length.
		/// </summary>
		void HandleMsgDispatcher(int iMsgType, byte[] pMsg, int iLen);
		void ClearGameLogic();
		void HandleInteralMsgDispatcher(string sMsg, object content);
		string GetKey();
	}


	//游戏核心逻辑执行层
	public interface IGameLogicCommand
	{
		/// <summary>
		/// This interface and IGameLogicMediator declare the same three members, so one class can
		/// implement both with a single set of methods.
		/// </summary>
		void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey);
		void HandleInsideMsg(string strMsgType, object msgContent);

		void UpdateFiftyMs();
	}


	//游戏核心逻辑数据转换分发层
	public interface IGameLogicMediator
	{
		void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey);
		void HandleInsideMsg(string strMsgType, object msgContent);
		void UpdateFiftyMs();
	}
}
