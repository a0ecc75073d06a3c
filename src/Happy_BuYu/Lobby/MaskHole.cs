using System.Collections;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 黑圈遮罩: the ring that closes over the screen when the player leaves the lobby for a room;
    /// Shrink closes it and then calls back.
    /// </summary>
    public class MaskHole : MonoBehaviour
    {
        /// <summary>
        /// 收缩时长(秒)
        /// </summary>
        public float shrinkTime = 0.5f;

        public void Shrink(MessageCallBack onFinish)
        {
            StopAllCoroutines();
            StartCoroutine(DoShrink(onFinish));
        }

        IEnumerator DoShrink(MessageCallBack onFinish)
        {
            for (float t = 0; t < shrinkTime; t += Time.deltaTime)
            {
                transform.localScale = Vector3.one * (1 - t / shrinkTime);
                yield return null;
            }
            transform.localScale = Vector3.zero;
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
