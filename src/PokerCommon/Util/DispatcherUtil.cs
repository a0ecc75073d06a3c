/*
 * Keeps network dispatchers in a registry keyed by string and remembers one key as the default.
 * Every send looks up a dispatcher by key and forwards to its SendMsg overload. An unknown key
 * makes the call do nothing, except that the single-object send returns 0. When an HttpDispatcher
 * is registered, its URL is written to a network log.
 */
using PokerCommon.Net;
using PokerCommon.Net.Interface;
using System.Collections.Generic;

namespace PokerCommon.Util
{
    public class DispatcherUtil
    {
        private const string TAG = "DispatcherUtil ";
        private static Dictionary<string, IDispatcher> m_dicDispatcher = new Dictionary<string, IDispatcher>();
        public static string m_strDefaultDispatcherKey = string.Empty;
        /// <summary>
        /// The default key is stored before the dispatcher is registered; a later call replaces the
        /// default, but earlier dispatchers can still be reached by their own keys.
        /// </summary>
        public static void RegisterDefaultDispatcher(string strKey, IDispatcher dispatcher)
        {
            m_strDefaultDispatcherKey = strKey;
            RegisterDispatcher(strKey, dispatcher);
        }
        /// <summary>
        /// Registering an existing key overwrites the previous dispatcher without closing it.
        /// </summary>
        public static void RegisterDispatcher(string strKey, IDispatcher dispatcher)
        {
            if (dispatcher is HttpDispatcher)
            {
                HttpDispatcher httpDispatcher = (HttpDispatcher)dispatcher;
                string txt = "DispatcherUtil 注册消息转发器,url=" + httpDispatcher.m_strURL + ",netKey=" + strKey;
                if (CPrint.isPrint)
                {
                    UnityEngine.Debug.LogWarning(txt);
                }
                // The log file is written whether or not CPrint.isPrint is set; only the console
                // warning depends on it.
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), txt, true);
            }
            m_dicDispatcher[strKey] = dispatcher;
        }
        /// <summary>
        /// Returns the dispatcher's own result, or 0 when the key is not registered.
        /// </summary>
        public static int SendMsg(int msgType, object obj, string strDispatcherKey)
        {
            if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
            {
                return 0;
            }
            return m_dicDispatcher[strDispatcherKey].SendMsg(obj, msgType);
        }
        public static void SendMsg(int msgType, List<object> objs, string strDispatcherKey)
        {
            if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
            {
                return;
            }
            m_dicDispatcher[strDispatcherKey].SendMsg(objs, msgType);
        }
        /// <summary>
        /// Sends to whatever key the last RegisterDefaultDispatcher call stored.
        /// </summary>
        public static void SendMsg(int iMsgType, object obj)
        {
            SendMsg(iMsgType, obj, m_strDefaultDispatcherKey);
        }
        public static void SendMsg(int iMsgType, List<object> objs)
        {
            SendMsg(iMsgType, objs, m_strDefaultDispatcherKey);
        }
        /// <summary>
        /// Forwards otherData, iTimeOut and iReplayTime to the dispatcher's extended SendMsg
        /// overload.
        /// </summary>
        public static void SendOtherMsg(int iMsgType, object obj, string otherData, int iTimeOut, int iReplayTime, string strDispatcherKey)
        {
            if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
            {
                return;
            }
            m_dicDispatcher[strDispatcherKey].SendMsg(obj, iMsgType, otherData, iTimeOut, iReplayTime);
        }
        public static void SendOtherMsg(int iMsgType, List<object> objs, string otherData, int iTimeOut, int iReplayTime, string strDispatcherKey)
        {
            if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
            {
                return;
            }
            m_dicDispatcher[strDispatcherKey].SendMsg(objs, iMsgType, otherData, iTimeOut, iReplayTime);
        }
        public static IDispatcher GetDispatcher(string strKey)
        {
            if (!m_dicDispatcher.ContainsKey(strKey))
            {
                return null;
            }
            return m_dicDispatcher[strKey];
        }
        /// <summary>
        /// Closes the dispatcher before removing it; an unknown key does nothing.
        /// </summary>
        public static void DestorySocketDispatcher(string strKey)
        {
            IDispatcher socketDispatcher = GetDispatcher(strKey);
            if (socketDispatcher == null)
            {
                return;
            }
            socketDispatcher.Close();
            m_dicDispatcher.Remove(strKey);
        }

        /// <summary>
        /// Drops every entry without calling Close on any of them and leaves the default key
        /// unchanged.
        /// </summary>
        public static void Clear()
        {
            m_dicDispatcher.Clear();
        }
    }
}
