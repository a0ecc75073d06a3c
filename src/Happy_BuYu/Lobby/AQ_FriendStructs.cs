/*
 * Holds the request bodies for the friend-aquarium HTTP calls, each starting with a message
 * header, and the visit record that HandleInfoRes_Visit fills and RefreshVisitList shows.
 */
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

namespace Happy_BuYu.Lobby {
	public partial class AQ_Friend {
		/// <summary>
		/// Sequential layout keeps the fields in the order they are declared: the header first,
		/// then the friend ID.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class sendGetFriendInfo
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();

			public int friendId;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class ReqGetFriendFunitures
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();

			public int friendId;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class sendGetVisitInfo
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
		}

		/// <summary>
		/// Filled by HandleInfoRes_Visit. giveTime is in converted milliseconds, and the coin and
		/// experience values are set only for help ways 1 and 2.
		/// </summary>
		public class AquariumVisitRecord
		{
			public string nickName;

			public long giveTime;

			public int helpWay;

			public int addFishMoney;

			public int addExp;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class ReqGetNpcInfo
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
		}
	}
}
