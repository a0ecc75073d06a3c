namespace PokerCommon.Util
{
    /// <summary>
    /// A player record that carries state over between scenes: GDUtil.init calls SyncData on the new
    /// scene's record with the name of the scene that was active at the previous init.
    /// </summary>
    public interface ISyncData
    {
        void SyncData(string lastSceneName);
    }
}
