/*
 * Holds the return-target codes that the miner mode's exit call takes.
 */
namespace Happy_BuYu.Miner
{
    /// <summary>
    /// 离开掘金狂潮时回到的界面（BY_MinerGame.ModeExitShowUI的参数）
    /// </summary>
    public class MinerApplicationType
    {
        public const int APPLICATION_IN_LOBBY = 1;     //回到模式选择，显示大厅顶栏
    }
}
