/*
 * Converts byte arrays to and from hexadecimal text so binary payloads can travel as strings. Pack
 * writes two uppercase digits per byte, and UnPack reads them back in either case. The type
 * argument is not used on either side, and UnPack always reports 0.
 */
using System;
using Utilities;

namespace NetComm
{
    public class CHttpLowerPacker : INetPacker
    {
        public CHttpLowerPacker()
        {
        }

        public static string [] g_strTable = new string[] {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F"};

        //
        // outer envelope.
        //
        public object Pack(object oriData, int iType)
        {
            byte[] srcData = (byte[])oriData;
            String results = String.Empty;
            for (int i = 0; i < srcData.Length; ++i)
            {
                // High nibble first, so 0x3F becomes "3F" and 0x07 becomes "07".
                results += g_strTable[srcData[i] >> 4];
                results += g_strTable[srcData[i] & 0xf];                
            }
            return results;
        }

        //
        // Un outter envelope.
        //
        public object UnPack(object oriData, int iLen, out int iType)
        {
            iType = 0;
            if (oriData == null)
            {
                UnityEngine.Debug.Log("unexpected null msg found.");
                return null;
            }
            // Only whole pairs are read; an odd trailing character is ignored because integer
            // division halves the length.
            string strValue = StringUtils.EraseZeroTail((string)oriData);
            int iMsgLen = strValue.Length / 2;
            byte[] retValue = new byte[iMsgLen];
            byte[] thisByte = new byte[2];

            for (int i = 0; i < iMsgLen; ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    // Each digit maps to its 4-bit value: '7' gives 7, and 'C' or 'c' gives 12.
                    if (strValue[i * 2 + j] >= '0' && strValue[i*2 + j] <= '9')
                    {
                        thisByte[j] = (byte)(strValue[i * 2 + j] - '0');
                    }
                    else if (strValue[i * 2 + j] >= 'A' && strValue[i * 2 + j] <= 'F')
                    {
                        thisByte[j] = (byte)(strValue[i * 2 + j] - 'A' + 10);
                    }
                    else if (strValue[i * 2 + j] >= 'a' && strValue[i * 2 + j] <= 'f')
                    {
                        thisByte[j] = (byte)(strValue[i * 2 + j] - 'a' + 10);
                    }
                    else
                    {
                        UnityEngine.Debug.Log(" " + (i * 2 + j) + " " + iMsgLen + " unexpected char '" + strValue[i * 2 + j] + "' found in " + strValue);
                        // Any non-hex character fails the whole string with null rather than
                        // returning a partial array.
                        return null;
                    }
                }
                // For example, "3f" gives (3 << 4) | 15 = 0x3F.
                retValue[i] = (byte)((thisByte[0] << 4) | (thisByte[1]));
            }
            return retValue;
        }
        public void SetNetClient(INetClient client)
        {
        }
    }
}
