/*
 * Keeps the visible width of an orthographic camera constant across screen shapes by scaling a
 * reference size with its reference aspect. Start applies the size once, so values set later
 * through InitOrthographic do not affect the camera until GetOrthographicSize is used again.
 */
using UnityEngine;
namespace PokerUtil
{
    public class AdaptiveUtil : MonoBehaviour
    {
        public Camera m_camera;

        public float m_fOrthographicSize;
        public float m_fOrthographicAspect;

        private void Start()
        {
            m_camera.orthographicSize = GetOrthographicSize(m_camera.aspect);
        }

        public void InitOrthographic(float fSize, float fASpect)
        {
            m_fOrthographicSize = fSize;
            m_fOrthographicAspect = fASpect;

            Debug.Log(m_fOrthographicSize);
            Debug.Log(m_fOrthographicAspect);
        }

        /// <summary>
        /// For example a reference size 5 at aspect 1.5 on a screen with aspect 2 gives 5 × 1.5 / 2
        /// = 3.75.
        /// </summary>
        public float GetOrthographicSize(float fAspect)
        {
            return m_fOrthographicSize * m_fOrthographicAspect / fAspect;
        }
    }
}
