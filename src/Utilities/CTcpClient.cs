/*
 * A TCP client with the default cryptor and packers, plus a Send overload that puts raw field
 * bytes after a packed header object.
 */
using UnityEngine;
using NetComm;
using System.Collections.Generic;

namespace Utilities
{
  /************************************************************************/
  /* 通用的网络收发方式                                                    */
  /* 这里是将消息结构体的中的元素顺序一一展开                                */
  /* 然后由服务器逐个接收                                                  */
  /************************************************************************/
  public class CTcpClient : CTcpBaseClient
  {
    public CTcpClient()
    {
      SetCryptor(new CTcpDefCryptor());
      SetUpperPacker(new CTcpUpperPacker());
      SetLowerPacker(new CTcpLowerPacker());
    }

    public int Send(int iType, object obj, object[] objs)
    {
      // Returns 0 without sending if any packer, the cryptor or either argument is null.
      if (m_pUpperPacker == null || m_pCryptor == null || m_pLowerPacker == null || obj == null || objs == null)
      {
        return 0;
      }

      List<byte> lists = new List<byte>();
      //pack header
      byte[] headerBytes = (byte[])(m_pUpperPacker.Pack(obj, iType));
      lists.AddRange(headerBytes);

      // Each element is converted by XConvert.ToByte and appended in array order, so the receiver
      // must read the fields in that same order. An empty array sends the header alone.
      for (int i = 0; i < objs.Length; i++)
      {
        headerBytes = XConvert.ToByte(objs[i]);
        lists.AddRange(headerBytes);
      }

      headerBytes = lists.ToArray();
      // The return value is whatever SendRaw returns for the combined buffer.
      return SendRaw(iType, headerBytes);
    }
  }
}
