/*
 * Global message box that forwards every call to the implementation given through ImpMsgBox, so
 * callers need not know which UI draws it. The single instance is created lazily by sharedInst,
 * and the constructor registers it. Until ImpMsgBox is called, every forwarding method
 * dereferences a null implementation and throws.
 */
using System;
using UnityEngine;

namespace UIComm
{
    // 初始化一个全局单实例, 供应用程序各处所调用
    public class CMsgBox : IMsgBox
    {
        // 默认的单实例
        protected static CMsgBox g_sMsgBox;

        // 具体实现类
        protected IMsgBox m_sMsgBoxImp;

        protected CMsgBox()
        {
            m_sMsgBoxImp = null;
            // The first instance built registers itself, which lets a derived class become the
            // singleton. Any later construction throws.
            if (g_sMsgBox == null)
            {
                g_sMsgBox = this;
            }
            else
            {
                throw new Exception("CMsgBox is singleton");
            }
        }

        /// <summary>
        /// All overloads pass their arguments through unchanged.
        /// </summary>
        public void Show(string msg)
        {
            m_sMsgBoxImp.Show(msg);
        }
        public void Show(string msg, VoidFunc ok)
        {
            m_sMsgBoxImp.Show(msg, ok);
        }
        public void Show(string msg, VoidFunc ok, VoidFunc cancel)
        {
            m_sMsgBoxImp.Show(msg, ok, cancel);
        }
        public void Show(string msg, VoidFunc ok, VoidFunc cancel, bool defaultOK)
        {
            m_sMsgBoxImp.Show(msg, ok, cancel, defaultOK);
        }
        public void Show(string msg, VoidFunc ok, VoidFunc cancel, bool defaultOK, int clock)
        {
            m_sMsgBoxImp.Show(msg, ok, cancel, defaultOK, clock);
        }

        public void SetDefFun(VoidFunc pFun)
        {
            m_sMsgBoxImp.SetDefFun(pFun);
        }

        public void SetDefTime(int iTime)
        {
            m_sMsgBoxImp.SetDefTime(iTime);
        }

        public int GetDefTime()
        {
            return m_sMsgBoxImp.GetDefTime();
        }

        public bool IsVisible()
        {
            return m_sMsgBoxImp.IsVisible();
        }

        public void ImpMsgBox(IMsgBox msgBox)
        {
            m_sMsgBoxImp = msgBox;
        }

        public static CMsgBox sharedInst()
        {
            // The constructor assigns g_sMsgBox itself, so the new object is not kept here.
            if (g_sMsgBox == null)
            {
                new CMsgBox();
            }
            return g_sMsgBox;
        }

        /// <summary>
        /// Static method with no effect, for callers that need a callback that does nothing.
        /// </summary>
        public static void NULL_CALLBACK() { }
    }
}
