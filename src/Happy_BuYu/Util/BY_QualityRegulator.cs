using UnityEngine;

namespace Happy_BuYu.Util
{
    /// <summary>
    /// 根据机型调整画质: added to a fishing room's background container; on a weak device (under
    /// 1.5 GB of memory or fewer than 4 cores) the fish show no special or slow-down effects.
    /// </summary>
    public class BY_QualityRegulator : MonoBehaviour
    {
        public static bool isLowerEffect = false;

        const int LOW_MEMORY_MB = 1536;
        const int LOW_PROCESSOR_COUNT = 4;

        void Awake()
        {
            isLowerEffect = SystemInfo.systemMemorySize < LOW_MEMORY_MB || SystemInfo.processorCount < LOW_PROCESSOR_COUNT;
            if (CPrint.isPrint)
            {
                Debug.Log("BY_QualityRegulator memory=" + SystemInfo.systemMemorySize + "MB,cores=" + SystemInfo.processorCount + ",isLowerEffect=" + isLowerEffect);
            }
        }
    }
}
