// Stand-in for Thinksquirrel Software's CameraShake utility and its ShakeData settings asset.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Shake settings kept as an asset and copied into a CameraShake by ImportShakeData.</summary>
public class ShakeData : ScriptableObject
{
    public float shakeAmount = 0.2f;
    public float shakeDuration = 0.5f;
}

namespace ThinksquirrelSoftware.Utilities
{
    /// <summary>
    /// Shakes its own camera and the linked ones together: each frame of the shake moves them off
    /// their rest positions by a random offset that shrinks to nothing, then puts them back.
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        public List<Camera> cameras = new List<Camera>();
        public ShakeData shakeData;
        float shakeAmount = 0.2f;
        float shakeDuration = 0.5f;
        readonly List<Transform> shaken = new List<Transform>();
        readonly List<Vector3> restPositions = new List<Vector3>();
        float elapsed;

        /// <summary>Takes the settings of shakeData; without one the current settings stay.</summary>
        public void ImportShakeData()
        {
            if (shakeData != null)
            {
                shakeAmount = shakeData.shakeAmount;
                shakeDuration = shakeData.shakeDuration;
            }
        }

        public void DoShake()
        {
            elapsed = 0f;
            if (shaken.Count > 0)
            {
                // Already shaking: start over from the same rest positions.
                return;
            }
            AddShaken(transform);
            foreach (Camera cam in cameras)
            {
                if (cam != null)
                {
                    AddShaken(cam.transform);
                }
            }
        }

        void AddShaken(Transform t)
        {
            if (!shaken.Contains(t))
            {
                shaken.Add(t);
                restPositions.Add(t.localPosition);
            }
        }

        void Update()
        {
            if (shaken.Count == 0)
            {
                return;
            }
            elapsed += Time.deltaTime;
            bool over = elapsed >= shakeDuration;
            float strength = over ? 0f : shakeAmount * (1f - elapsed / shakeDuration);
            Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * strength;
            for (int i = 0; i < shaken.Count; i++)
            {
                if (shaken[i] != null)
                {
                    shaken[i].localPosition = restPositions[i] + offset;
                }
            }
            if (over)
            {
                shaken.Clear();
                restPositions.Clear();
            }
        }
    }
}
