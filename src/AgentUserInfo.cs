/// <summary>
/// Keeps the agent's name, token, money, ticket count and relief count in static fields, so every
/// caller shares one set of values and creating instances changes nothing. Each value is written by
/// its static setter and read back unchanged by the matching getter. Before any setter runs, the
/// strings read as null and the numbers as 0.
/// </summary>
public class AgentUserInfo {

    protected static string strAgentName;
    protected static string strAgentToken;
    protected static int iMoney;
    protected static int iTicket;
    protected static int iGetFreeMoneyNum;

    public AgentUserInfo()
    {

        
	}

	public static void setAgentName (string agentName)
	{
        strAgentName = agentName;

	}

	public static string getAgentName ()
	{
       return strAgentName;
	}

	public static void setAgentToken (string agentToken)
	{
        strAgentToken = agentToken;	
	}

	public static string getAgentToken ()
	{
       return strAgentToken;
	}

	public static void setMoney (int money)
	{
        iMoney = money;
	}

	public static int getMoney ()
	{
       return iMoney;
	}

	public static void setTicket (int ticket)
	{
        iTicket = ticket;
	}

	public static int getTicket ()
	{
       return iTicket;
	}

	public static void setReliefCount (int relief)
	{
        iGetFreeMoneyNum = relief;
	}

	public static int getReliefCount ()
	{
       return iGetFreeMoneyNum;
	}
}
