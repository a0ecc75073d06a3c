/*
 * Hides its GameObject after fLife seconds of real time since Start, then disables itself so
 * Update stops checking.
 */
using UnityEngine;

namespace PokerUtil
{
    public class AutoDisappear : MonoBehaviour
    {
        public float fLife;
        float fTimer;

        void Start()
        {
            fTimer = Time.realtimeSinceStartup;
        }

        void Update()
        {
            if (Time.realtimeSinceStartup > fTimer + fLife)
            {
                gameObject.SetActive(false);
                enabled = false;
            }
        }

        /// <summary>
        /// Restarts the countdown but also disables the component, so the timer only runs again
        /// once enabled is set back to true.
        /// </summary>
        public void Rest()
        {
            fTimer = Time.realtimeSinceStartup;
            enabled = false;
        }
    } 
}
