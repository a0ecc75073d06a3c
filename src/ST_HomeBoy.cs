/// <summary>
/// 联盟成员信息 
/// </summary>
public class HomeBoy
{
		private const string  TAG = "HomeBoy "; 
		public 	int				userID;
		public  int				lv;
		public  int				sex;
		public  string			nickName;
		public  string			headIconUrl; 
		
		 
		/// <summary>
		/// Every new member starts as Type_Common until a position is assigned.
		/// </summary>
		public  HomeBoyPosition		position = HomeBoyPosition.Type_Common; 
		public  int				gongixian;		//累计贡献

		public  long			loginTime;		//玩家最后一次登录时间
		public  int				lv_vip;

		public  int				todayContribution; 		//今日贡献
		public  int				yesterdayContribution;	//昨日贡献
		public  int				weekContribution;     	//周贡献

    	public  int				redPacketAwardMoney; //红包赢取金额

        public int todayLiveness;                //今日活跃   
        public int weekLiveness;                 //本周活跃



    public enum HomeBoyPosition
	{
		/// <summary>
		/// A larger value means a higher rank. GetSortValue multiplies this value by 100000 so rank
		/// outweighs liveness.
		/// </summary>
		Type_Admin = 2,
		Type_vice = 1,
		Type_Common = 0,
	}

	///
	/// 排序算法 按周贡献 
	/// 
	public static int CompareByGongixian(HomeBoy x, HomeBoy y)
	{
		// Descending by weekly contribution. Equal values, including x==y, return 0.
		if(x.weekContribution > y.weekContribution)
		{
			return -1;
		}

		return x.weekContribution < y.weekContribution ? 1 : 0;
    }

    /// /排序算法 根据活跃值排序
    /// </summary>
    public static int CompareByWeekLiveness(HomeBoy x, HomeBoy y)
    {
        // Descending by weekly liveness. Ties return 0.
        if (x.weekLiveness < y.weekLiveness)
        {
            return 1;
        }

        return x.weekLiveness > y.weekLiveness ? -1 : 0;
    }

    /// /排序算法 根据职位
    /// </summary>
    public static int CompareByPosition(HomeBoy x, HomeBoy y)
	{
		// Sorts in descending order of GetSortValue: a higher position comes first, then higher
		// weekly liveness within the same position. Equal values return 0. The signature fits
		// Comparison<HomeBoy> for List.Sort.
		if(GetSortValue(x) > GetSortValue(y))
        {
			return -1;

		}else{


			return GetSortValue(x) < GetSortValue(y) ? 1 : 0;
		}
	}
    /// /排序算法 根据红包数排序
    /// </summary>
    public static int CompareByRedCount(HomeBoy x, HomeBoy y)
    {
        // Sorts in descending order of red packet winnings. Equal amounts return 0.
        if (x.redPacketAwardMoney > y.redPacketAwardMoney)
        {
            return -1;
        }

        return x.redPacketAwardMoney < y.redPacketAwardMoney ? 1 : 0;
    }



    /// <summary>
    /// 获取玩家的排序值
    /// </summary> 
    public static int GetSortValue(HomeBoy boy)
	{
		// For example, Type_Admin with weekLiveness 30 gives 200030 and Type_vice with 500 gives
		// 100500, so the admin sorts first. Position dominates only while weekLiveness stays below
		// 100000.
		return (int)boy.position * 100000 + boy.weekLiveness ; 
	}

}

/// <summary>
/// 联盟提议（未处理）
/// </summary>
public class Propose
{
		private const string  TAG = "Propose "; 
		public 	int				userID;
		public  int				lv;
		public int  sex;
		public  string			nickName;
		public  string			headIconUrl;
	 
		public  int				lv_vip;

}
