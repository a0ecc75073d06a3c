/*
 * Provides two INetPacker stages for the HTTP path. The lower one converts between byte arrays and
 * hex text, and the upper one stamps a message header onto serialized data.
 */
using System;
using NetComm;
using Utilities;

using UnityEngine;

public class CNewHttpLowerPacker : INetPacker
{
    /// <summary>
    /// Indexed by a 4-bit value to give its uppercase hex digit.
    /// </summary>
    public static string[] g_strTable = 
    {
        "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F"
    };

    /// <summary>
    /// Each byte becomes two uppercase digits, high nibble first; for example 0x3C gives "3C".
    /// </summary>
    public object Pack(object oriData, int iType)
    {
        byte[] data = (byte[])oriData;
        string szRes = string.Empty;
        for (int i = 0; i < data.Length; ++i)
        {
            szRes += g_strTable[data[i] >> 4];
            szRes += g_strTable[data[i] & 0xF];
        }
        return szRes;
    }

    public object UnPack(object oriData, int iLen, out int iType)
    {
        iType = 0;
        if (oriData == null)
            return null;
        string szString = (string)oriData;
        Debug.Log("res:" + szString);
        // Integer division drops a trailing odd character.
        int iDataLen = szString.Length / 2;
        byte[] data = new byte[iDataLen];
        byte[] curData = new byte[2];
        for (int i = 0; i < iDataLen; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                // Upper- and lowercase hex digits are both accepted.
                if (szString[i * 2 + j] >= '0' && szString[i * 2 + j] <= '9')
                {
                    curData[j] = (byte)(szString[i * 2 + j] - '0');
                }
                else if (szString[i * 2 + j] >= 'A' && szString[i * 2 + j] <= 'F')
                {
                    curData[j] = (byte)((szString[i * 2 + j] - 'A') + 10);
                }
                else if (szString[i * 2 + j] >= 'a' && szString[i * 2 + j] <= 'f')
                {
                    curData[j] = (byte)((szString[i * 2 + j] - 'a') + 10);
                }
            }
            // Recombines the two nibbles, so "3c" yields 0x3C.
            data[i] = (byte)((curData[0] << 4) | (curData[1]));
        }
        return data;
    }

    public void SetNetClient(INetClient client)
    {

    }
}

public class CNewHttpUpperPacker : INetPacker
{
    public object Pack(object oriData, int iType)
    {
        // The header serialization is copied over the first bytes of the serialized payload, so
        // the payload must be at least as long as the header or Array.Copy throws.
        byte[] orgData = XConvert.ToByte(oriData);
        // 包头
        MsgNewHead msgHeader = new MsgNewHead();
        msgHeader.iMsgType = iType;

        msgHeader.iTimestamp = GetTimeStamp();

        byte[] headerData = XConvert.ToByte(msgHeader);
        System.Array.Copy(headerData, orgData, headerData.Length);
        return orgData;
    }

    private int GetTimeStamp()
    {
        // Seconds from the fixed DateTime in the code to local DateTime.Now, truncated to int.
        return (int)(DateTime.Now - new DateTime(1970, 1, 1, 8, 0, 0)).TotalSeconds;
    }

    public object UnPack(object oriData, int iLen, out int iType)
    {
        iType = 0;
        return oriData;
    }

    public void SetNetClient(INetClient client)
    {

    }
}
