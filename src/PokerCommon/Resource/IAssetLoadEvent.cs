/*
 * Callback contract for load progress as total and current counts, for completion, and for the
 * current resource data.
 */
using Happy_BuYu.BaseLogic;

namespace PokerCommon.Resource
{
    public interface IAssetLoadEvent
    {
        void SetCurrentProcess(int iTotalNum, int iCurrentNum);
        void LoadAssetFinal();
        ResourceDataInfo GetCurResourceDataInfo();
    }
}
