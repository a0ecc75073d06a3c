/*
 * Routes messages to IHandleMsgDispatcher objects, each registered under the key returned by its
 * GetKey. SendInsideMsg passes a message key and content to HandleInteralMsgDispatcher. SendNetMsg
 * first turns structs into bytes with XConvert.ToByte and passes them to HandleMsgDispatcher. One
 * dispatcher can be marked as the default for the two-argument SendInsideMsg.
 */
using PokerCommon.MsgIntercept.Interface;
using PokerUtil;

using System.Collections.Generic;

namespace PokerCommon.Util
{
    public class InsideMsgUtil
    {
        private const string TAG = "InsideMsgUtil ";

        private static string m_sDefaultDispatcherKey = string.Empty;
        private static Dictionary<string, IHandleMsgDispatcher> m_dicHandleMsgDispatcher = new Dictionary<string, IHandleMsgDispatcher>();
        /// <summary>
        /// A dispatcher with an already registered key replaces the earlier one.
        /// </summary>
        public static void RegisterHandleMsgDispatcher(IHandleMsgDispatcher handleMsgDispatcher)
        {
            m_dicHandleMsgDispatcher[handleMsgDispatcher.GetKey()] = handleMsgDispatcher;
        }
        public static void RegisterDefaultHandleMsgDispatcher(IHandleMsgDispatcher handleMsgDispatcher)
        {
            m_sDefaultDispatcherKey = handleMsgDispatcher.GetKey();
            RegisterHandleMsgDispatcher(handleMsgDispatcher);
        }
        public static void SendInsideMsg(string msgKey, object content)
        {
            SendInsideMsg(msgKey, content, m_sDefaultDispatcherKey);
        }
        /// <summary>
        /// An unknown key is reported only when CPrint.isPrint is set; otherwise the message is
        /// dropped without notice.
        /// </summary>
        public static void SendInsideMsg(string msgKey, object content, string dispatcherKey)
        {
            if (m_dicHandleMsgDispatcher.ContainsKey(dispatcherKey))
            {
                m_dicHandleMsgDispatcher[dispatcherKey].HandleInteralMsgDispatcher(msgKey, content);
            }
            else if (CPrint.isPrint)
            {
                UnityEngine.Debug.LogError(TAG + "内部消息转发器key不存在，key=" + dispatcherKey);
            }
        }
        /// <summary>
        /// Unlike SendInsideMsg, this does not check the key, so an unregistered dispatcherKey
        /// throws KeyNotFoundException.
        /// </summary>
        public static void SendNetMsg(int iMsgType, object msgStruct, string dispatcherKey)
        {
            byte[] msg = XConvert.ToByte(msgStruct);
            int iMsgLength = msg.Length;
            m_dicHandleMsgDispatcher[dispatcherKey].HandleMsgDispatcher(iMsgType, msg, iMsgLength);
        }
        /// <summary>
        /// The byte arrays are joined in list order with nothing between them; an empty list still
        /// sends a zero-length message.
        /// </summary>
        public static void SendNetMsg(int iMsgType, List<object> msgStructs, string dispatcherKey)
        {
            List<byte> msgCollect = new List<byte>();
            for (int i = 0; i < msgStructs.Count; i++)
            {
                msgCollect.AddRange(XConvert.ToByte(msgStructs[i]));
            }
            byte[] msg = msgCollect.ToArray();
            int iMsgLength = msg.Length;
            m_dicHandleMsgDispatcher[dispatcherKey].HandleMsgDispatcher(iMsgType, msg, iMsgLength);
        }
    }
}
