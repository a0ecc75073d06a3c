/*
 * Stores lobby flags and amounts as integers in one section of a conf file through a shared
 * ConfFileReader. Every setter reloads the file, changes its values and writes the whole content
 * back. Disk access happens only on Android; on other platforms LoadFile and SaveFile return true
 * without reading or writing, so values exist only in the static reader. The file path is FILE_DIR
 * and FILE_NAME joined with no separator, so the directory passed to SetDir needs its own trailing
 * separator.
 */
using System;
using System.IO;
using Utilities;
using UnityEngine;

public class PokerPhoneNotifier
{
    public static string FILE_NAME = "local_data.conf";
    public static string SECTION_NAME = "LOCAL_DATA_INFO";
    public static string TOKEN_FLAG = "key_lobby_invalid_token";
    public static string CHARGE_LAUNCH_FLAG = "key_lobby_enter_room_rt";
    public static string CHARGE_TYPE_FLAG = "lobby_vac_method";
    public static string CHARGE_AMOUNT_FLAG = "lobby_vac_value";
    public static string MONEY_FLAG = "key_int_userinfo_money";
    public static string POKER_MONEY_FLAG = "key_int_userinfo_pkmoney";
    public static string YB_FLAG = "key_int_userinfo_yb";
    public static string BANK_YB_FLAG = "key_int_userinfo_bank_yb";
    public static string ALI_PAY_MARK = "key_pk_suc_zfb_vac";

    protected static ConfFileReader m_confReader = new ConfFileReader();
    protected static string FILE_DIR = String.Empty;
    public enum PokerChargeType
    {
        NO_CHARGE,
        HALF_PRICE_CHARGE,
        SIM_CARD_CHARGE,
        ALIPAY_CHARGE,
        CHOOSE_CHARGE
    }
    public enum IspType
    {
        NONE = 0,
        UNICOM,
        CMCC,
        TELCOM
    };

    public static void SetDir(string dir)
    {
        FILE_DIR = dir;
    }

	/// <summary>
	/// Errors are logged and returned as false; the setters ignore this result and keep working on
	/// the reader's in-memory contents.
	/// </summary>
	protected static bool LoadFile()
	{
        if (RuntimePlatform.Android == Application.platform)
        {
            try
            {
                StreamReader reader = new StreamReader(FILE_DIR + FILE_NAME);
                string serial = reader.ReadToEnd();
                m_confReader.LoadStr(serial);
                reader.Close();

                return true;
            }
            catch (Exception e)
            {
                Debug.Log("PokerPhoneNotifier.Load: " + e.Message);
                return false;
            }
        }
        return true;
	}
	/// <summary>
	/// Overwrites the file with the reader's full serialized contents.
	/// </summary>
	protected static bool SaveFile()
	{
        if (RuntimePlatform.Android == Application.platform)
        {
            try
            {
                StreamWriter writer = new StreamWriter(FILE_DIR + FILE_NAME);
                string serial = m_confReader.GetSerialString();
                writer.Write(serial);
                writer.Close();
                return true;
            }
            catch (Exception e)
            {
                Debug.Log("PokerPhoneNotifier.Save: " + e.Message);
                return false;
            }
        }
        return true;
	}

    public static void SetTokenInvalidFlag(int iFlag)
    {
		LoadFile();

        m_confReader.SetInt(SECTION_NAME, TOKEN_FLAG, iFlag);

		SaveFile();
    }
    /// <summary>
    /// The launch flag is 1 for every type except NO_CHARGE; the type is stored by its enum value,
    /// for example ALIPAY_CHARGE as 3.
    /// </summary>
    public static void SetChargeType(PokerChargeType type)
    {
		LoadFile();

        if (type != PokerChargeType.NO_CHARGE)
        {
            m_confReader.SetInt(SECTION_NAME, CHARGE_LAUNCH_FLAG, 1);
        }
        else
        {
            m_confReader.SetInt(SECTION_NAME, CHARGE_LAUNCH_FLAG, 0);
        }

        m_confReader.SetInt(SECTION_NAME, CHARGE_TYPE_FLAG, (int)type);

		SaveFile();
    }
    public static void SetChargeAmount(int iAmount)
    {
		LoadFile();

        m_confReader.SetInt(SECTION_NAME, CHARGE_AMOUNT_FLAG, iAmount);

		SaveFile();
    }

    /// <summary>
    /// All four values are set in memory and then saved in one write.
    /// </summary>
    public static void SetMoney(int iMoney, int iPokerMoney, int iYB, int iBankYB)
    {
        LoadFile();

        m_confReader.SetInt(SECTION_NAME, MONEY_FLAG, iMoney);
        m_confReader.SetInt(SECTION_NAME, POKER_MONEY_FLAG, iPokerMoney);
        m_confReader.SetInt(SECTION_NAME, YB_FLAG, iYB);
        m_confReader.SetInt(SECTION_NAME, BANK_YB_FLAG, iBankYB);

        SaveFile();
    }

    public static void SetPokerMoney(int iPokerMoney)
    {
        LoadFile();

        m_confReader.SetInt(SECTION_NAME, POKER_MONEY_FLAG, iPokerMoney);

        SaveFile();
    }

    /// <summary>
    /// The input codes do not match the enum values: "1" gives CMCC, whose value is 2, and "2"
    /// gives UNICOM, whose value is 1. Surrounding spaces are ignored, and any other string gives
    /// NONE.
    /// </summary>
    public static IspType GetIspType(string strIsp)
    {
        strIsp = strIsp.Trim();
        Debug.Log("GetIspType: " + strIsp);
        if (strIsp == "2")
        {
            return IspType.UNICOM;
        }
        else if (strIsp == "1")
        {
            return IspType.CMCC;
        }
        else if (strIsp == "3")
        {
            return IspType.TELCOM;
        }
        else
        {
            return IspType.NONE;
        }
    }

    /*
    使用该函数来区分支付宝现在的版本// status:1为最新版，status:0为旧版
    return ture; //支付宝最新版
    return false;//支付宝旧版
    */
    public static bool CheckBeingUsedAlipay()
    {
        // The file is reloaded first, so values written to it by other code are seen here.
        LoadFile();

        int status = m_confReader.GetInt(SECTION_NAME, ALI_PAY_MARK, 0);

        // Only a stored value of exactly 1 returns true; 0, 2 or any other number returns false.
        if (status == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
