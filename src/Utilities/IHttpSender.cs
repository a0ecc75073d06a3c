/*
 * Sends messages keyed by an integer type, and adds or drops response handlers for each type.
 */
namespace Utilities
{
    public delegate void FunHttpHandler(object msgRes);

    public interface IHttpSender
    {
        void send(int iMsgType, object oMsgContent);

        void addHandler(int iMsgType, FunHttpHandler handler);

        void dropHandler(int iMsgType, FunHttpHandler handler);
    }
}
