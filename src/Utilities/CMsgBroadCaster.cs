/*
 * Forwards each incoming message to every registered listener. It is a listener itself, so
 * broadcasters can be nested.
 */
using System.Collections.Generic;
using UnityEngine;
using NetComm;

namespace Utilities
{
  public class CMsgBroadCaster : IMsgBroadCaster, IMsgListener
  {
    private Dictionary<IMsgListener, int> mListeners = new Dictionary<IMsgListener, int>();

    public bool HandleMsg(int iClientID, int iMsgType, object oMsgContent, int iMsgLen)
    {
      bool ret = false;
      // Iterates over a copy of the keys so that listeners may register or unregister during
      // dispatch. The result is true if any listener handled the message.
      foreach (IMsgListener listener in new List<IMsgListener>(mListeners.Keys))
      {
        if (listener != null)
        {
          bool rres = listener.HandleMsg(iClientID, iMsgType, oMsgContent, iMsgLen);
          if (rres)
          {
            ret = true;
          }
        }
      }
      return ret;
    }

    public bool RegListener(IMsgListener listener)
    {
      // Registering a duplicate is ignored and still returns true. The stored hash value is never
      // read.
      if (!mListeners.ContainsKey(listener))
      {
        mListeners.Add(listener, listener.GetHashCode());
      }
      return true;
    }

    public bool UnRegListener(IMsgListener listener)
    {
      if (mListeners.ContainsKey(listener))
      {
        mListeners.Remove(listener);
        return true;
      }
      return false;
    }
  }
}
