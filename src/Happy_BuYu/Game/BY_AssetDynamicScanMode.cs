using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Resource;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 资源下载任务,渔场动态资源: the assets that depend on the player's choices rather than on the scene's
    /// fixed list, read when the fishing room loads: the room background the player equipped.
    /// </summary>
    public class BY_AssetDynamicScanMode : IAssetScanMode
    {
        private List<string> m_lisPath = new List<string>();

        public void ScanningAssert()
        {
            m_lisPath.Clear();
            // BY_BackGroundContain shows bg_1 when no background is equipped.
            int bgNum = BY_GlobalData.rememberEquipFishSceneBgNum > 0 ? BY_GlobalData.rememberEquipFishSceneBgNum : 1;
            m_lisPath.Add("Game/bg/prefab/bg_" + bgNum);
        }

        public bool IsDone()
        {
            return true;
        }

        public List<string> GetAssertPath()
        {
            return m_lisPath;
        }
    }
}
