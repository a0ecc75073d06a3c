using UnityEngine;

namespace Happy_BuYus.Util
{
    /// <summary>Helpers for placing loaded objects on their camera's layer and playing their effects.</summary>
    public static class BY_GameObjectUtil
    {
        /// <summary>Puts the object and everything under it on the named layer (the layer its camera draws).</summary>
        public static void SetLayer(this Transform tm, string layerName)
        {
            int layer = LayerMask.NameToLayer(layerName);
            if (tm == null || layer < 0)
            {
                return;
            }
            tm.gameObject.layer = layer;
            foreach (Transform child in tm)
            {
                SetLayer(child, layerName);
            }
        }

        /// <summary>
        /// Plays clip aniName at speed (negative plays it backwards), from its start when isFromStart,
        /// else from its end (as a backwards play starts).
        /// </summary>
        public static void PlayAni(Animation ani, string aniName, float speed, bool isFromStart)
        {
            if (ani == null || ani[aniName] == null)
            {
                return;
            }
            AnimationState state = ani[aniName];
            state.speed = speed;
            ani.Play(aniName);
            state.time = isFromStart ? 0f : state.length;
        }
    }
}
