/*
 * Writes to the Unity log only while the static m_s_bEnableDLog switch, which starts off, is set.
 */
namespace PokerCommon.Util
{
    public class FacadeBasicLog
    {
        public static bool m_s_bEnableDLog = false;
        public static void DLog(string strContent)
        {
            if (m_s_bEnableDLog)
            {
                UnityEngine.Debug.Log(strContent);
            }
        }
    }
}
