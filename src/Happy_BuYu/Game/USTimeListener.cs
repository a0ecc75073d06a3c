using UnityEngine;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 定时器: calls onTimeOut once, fTime seconds after Get, then removes itself, or the whole
    /// object when it was made only to carry the timer (bDestroyObject).
    /// </summary>
    public class USTimeListener : MonoBehaviour
    {
        public delegate void VoidDelegate(USTimeListener sender);

        public VoidDelegate onTimeOut;

        private float m_fLeftTime;
        private bool m_bDestroyObject;

        public static USTimeListener Get(GameObject go, float fTime, bool bDestroyObject)
        {
            USTimeListener listener = go.AddComponent<USTimeListener>();
            listener.m_fLeftTime = fTime;
            listener.m_bDestroyObject = bDestroyObject;
            return listener;
        }

        private void Update()
        {
            m_fLeftTime -= Time.deltaTime;
            if (m_fLeftTime > 0)
            {
                return;
            }
            // Removed first, so a callback that starts a new timer on this object keeps it.
            enabled = false;
            Destroy(m_bDestroyObject ? (Object)gameObject : this);
            if (onTimeOut != null)
            {
                onTimeOut(this);
            }
        }
    }
}
