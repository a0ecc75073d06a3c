/*
 * Destroys its GameObject once fLife seconds of unscaled real time have passed since Start,
 * checking every frame in Update.
 */
using UnityEngine;

namespace PokerUtil
{
    public class AutoDestroy : MonoBehaviour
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
                Destroy(gameObject);
            }
        }
    } 
}
