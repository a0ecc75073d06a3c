/*
 * Turns features off per lobby version. LoadConfig reads tab-separated rows from
 * functionControlCof.xml into BY_ConfGameData, ParseConf publishes that list, and the checks
 * compare each row's comma-separated version list with BY_CenterServerManage.m_szLobbyVersion. A
 * feature counts as closed when its row names the current version, and the checks can show an
 * alert when they report it closed. A feature with no row stays open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Sdk;
using UnityEngine;
using Utilities;

public class FunctionControl
{
    private const string TAG = "GameDataCof";

    public static List<FunctionControlCof> list_FunctionControlData = new List<FunctionControlCof>();

    public static bool GetFunctionIsOpen(string funcNum, bool isAlert = true)
    {
        bool isOpen = true;
        FunctionControlCof funcCof = FunctionControl.GetFunctionControlCofByFuncNum(funcNum);
        if (funcCof != null)
        {
            for (int i = 0; i < funcCof.versionArr.Length; i++)
            {
                // Exact, case-sensitive string match; on the first hit, the text for the row's
                // alertNum key is shown if isAlert is set, and scanning stops.
                if (funcCof.versionArr[i].Equals(BY_CenterServerManage.m_szLobbyVersion))
                {
                    if (isAlert)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText(funcCof.alertNum), null, null, false, null, 0, null, false);
                    }

                    isOpen = false;
                    break;
                }
            }
        }

        return isOpen;
    }

    public static bool GetJumpIsOpen(bool isAlert = true)
    {
        bool isOpen = true;

        // Checks every row whatever its funcNum, so any feature closed for this version also
        // closes jumping. The break only leaves the inner version loop, so the scan carries on
        // through later rows, and with isAlert set the alert_830 text is displayed for each
        // matching row.
        for (int index = 0; index < list_FunctionControlData.Count; index++)
        {
            FunctionControlCof funcCof = list_FunctionControlData[index];
            if (funcCof != null)
            {
                for (int i = 0; i < funcCof.versionArr.Length; i++)
                {
                    if (funcCof.versionArr[i].Equals(BY_CenterServerManage.m_szLobbyVersion))
                    {
                        if (isAlert)
                        {
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_830"), null, null, false, null, 0, null, false);
                        }

                        isOpen = false;
                        break;
                    }
                }
            }
        }

        return isOpen;
    }

    public static FunctionControlCof GetFunctionControlCofByFuncNum(string funcNum)
    {
        for (int i = 0; i < list_FunctionControlData.Count; i++)
        {
            // Returns the first row with that funcNum, or null when none matches;
            // GetFunctionIsOpen treats null as open.
            if (list_FunctionControlData[i].funcNum.Equals(funcNum))
            {
                return list_FunctionControlData[i];
            }
        }

        return null;
    }

    public static bool ParseConf(BY_ConfGameData data)
    {
        FunctionControl.list_FunctionControlData = data.confDataArr_FunctionControl;

        return true;
    }

    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        string text = string.Empty;

        text = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/functionControlCof.xml");

        m_pConfReader.LoadStr(text);

        int index = 0;
        // Reads keys index_1 to index_100 and skips blank entries.
        while (index < 100)
        {
            index++;
            string str = m_pConfReader.GetString("functionControlCof", string.Format("index_{0}", index), string.Empty);

            if (string.IsNullOrEmpty(str))
            {

            }
            else
            {
                List<string> list_Info = Sdk.Tools.SplitToStrArr(str, '\t');

                if (list_Info == null)
                {
                    continue;
                }

                FunctionControlCof function = new FunctionControlCof();
                function.Init(list_Info);
                m_ConfGameData.confDataArr_FunctionControl.Add(function);
            }
        }
    }
}

[System.Serializable]
public class FunctionControlCof
{
    public int num;
    public string name;
    public string funcNum;
    public string[] versionArr;
    public string alertNum;

    public void Init(List<string> list_Info)
    {
        if ((list_Info == null) || (list_Info.Count <= 0))
        {
            return;
        }

        // Expects five columns: num, name, funcNum, a comma-separated version list split by
        // splitStr, and the alert text key.
        this.num = int.Parse(list_Info[0]);
        this.name = list_Info[1];
        this.funcNum = list_Info[2];
        this.versionArr = Sdk.Tools.splitStr(list_Info[3], ",");
        this.alertNum = list_Info[4];
    }
}
