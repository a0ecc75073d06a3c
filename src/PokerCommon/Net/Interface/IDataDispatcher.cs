namespace PokerCommon.Net.Interface
{
	/// <summary>
	/// 数据处理层的接口
	/// </summary>
	public interface IDataDispatcher
	{
		/// <summary>
		/// 处理消息的分发
		/// </summary>
		/// <param name="data">message</param>
		void HandleDataDispatcher(byte[] data);
	}
}
