/*
 * Reads autosendfiretime from gamedatacof.xml into BY_ConfGameData; ParseConf then stores it
 * multiplied by 60 000, so 2 becomes 120000.
 */
using System.IO;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Utilities;

public class GameDataCof
{
    private const string TAG = "GameDataCof";

    public static int autoSendFireTime = 0;

    public static bool ParseConf(BY_ConfGameData data)
    {
        GameDataCof.autoSendFireTime = data.autoSendFireTime * 60 * 1000;
        return true;
    }

    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        string text = string.Empty;

        text = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/gamedatacof.xml");

        m_pConfReader.LoadStr(text);

        // A missing key yields the empty default, which int.Parse rejects with a FormatException.
        m_ConfGameData.autoSendFireTime = int.Parse(m_pConfReader.GetString("gamedata", "autosendfiretime", string.Empty));
    }
}
