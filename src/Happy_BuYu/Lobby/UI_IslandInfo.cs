using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// The island's info panel in the lobby; panels that take the whole screen hide it through
    /// self.
    /// </summary>
    public class UI_IslandInfo : BY_BasePanel
    {
        public static UI_IslandInfo self;

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }
    }
}
