/*
 * Loads agent and server settings from "agent.txt" through StreamingAssetConf and serves them from
 * one lazily created shared instance. The readVariable override fills the fields:
 * agent_info/use_section picks the environment, and the four URLs are then read from the section
 * "server_conf_" plus that name. Every getter returns a stored field except getInfullType, which
 * returns a fixed value.
 */
using UnityEngine;
using System.Security;
public class AgentConf : StreamingAssetConf {
	private int    m_iAgentID;
	private int    m_iPlatformID;
	private string m_strAgentFirstName;

    private string m_strServerConfSec;
    private bool m_bIsRelease;

    private string m_strHttpUrl = string.Empty;
    private string m_strBullUrl = string.Empty;
    private string m_strNormalActUrl = string.Empty;
    private string m_strQiHooVacCallBackUrl = string.Empty;
    public AgentConf () : base ("agent.txt") {
	}
	private static AgentConf g_pAgentConf = null;
	/// <summary>
	/// The first call creates the instance and later calls return that same object.
	/// </summary>
	public static AgentConf getInst()
	{
		if (g_pAgentConf == null) {
			g_pAgentConf = new AgentConf ();
		}
		return g_pAgentConf;
	}

	protected override void readVariable() {
        string use_section = GetString("agent_info", "use_section", "release");
        // Only the exact text "release" sets the flag; for example "debug" gives false and makes
        // the server section "server_conf_debug".
        m_bIsRelease = use_section == "release";

        m_strServerConfSec = "server_conf_"+use_section;
        m_strHttpUrl = GetString(m_strServerConfSec, "http_url", string.Empty);
        m_strBullUrl = GetString(m_strServerConfSec, "bull_url", string.Empty);
        // The key read is spelled "norml_act_url", so the config file must use that spelling for
        // this URL to load.
        m_strNormalActUrl = GetString(m_strServerConfSec, "norml_act_url", string.Empty);
        m_strQiHooVacCallBackUrl = GetString(m_strServerConfSec, "qihoo_charge_url", string.Empty);

        // Missing keys fall back to 0 for agent_id and 11 for platform_id.
        m_iAgentID = GetInt("agent_info", "agent_id", 0);
		m_iPlatformID =  GetInt("agent_info", "platform_id", 11);
        Utilities.Logger.LogWarning("m_iPlatformID= "+ m_iPlatformID);
        m_strAgentFirstName = GetString("agent_info", "agent_first_name", string.Empty);

    }
	
	public string getHttpUrl()
	{
		return m_strHttpUrl;
	}
    public string getBullUrl()
    {
        return m_strBullUrl;
    }
    public string getNormalActUrl()
    {
        return m_strNormalActUrl;
    }

    public string getQiHooVacCallbackUrl() {
        return m_strQiHooVacCallBackUrl;
    }
    public int getAgentId() {
        return m_iAgentID;
    }
    public int getPlatformId() {
        return m_iPlatformID;
    }
    public string getAgentFirstName() { 
         return m_strAgentFirstName;
    }

    public bool isRelease()
    {
        return m_bIsRelease;
    }
    public string getSectionName()
    {
        return m_strServerConfSec;
    }
    
    /// <summary>
    /// Constant, not read from the config file.
    /// </summary>
    public int getInfullType()
    {
        return 9001;
    }
}
