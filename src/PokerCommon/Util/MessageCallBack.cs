// Callers outside PokerCommon.Util name it without importing the namespace.
global using MessageCallBack = PokerCommon.Util.MessageCallBack;

namespace PokerCommon.Util
{
    /// <summary>A callback with no arguments: a button's answer, a timer's end, a panel's close.</summary>
    public delegate void MessageCallBack();
}
