/*
 * Message box contract. Its Show overloads add, step by step, an OK callback, a cancel callback, a
 * default-OK flag and an integer clock. A default time and a default callback are set separately.
 */
namespace UIComm
{
    public interface IMsgBox
    {
        void Show(string msg);
        void Show(string msg, VoidFunc ok);
        void Show(string msg, VoidFunc ok, VoidFunc cancel);
        void Show(string msg, VoidFunc ok, VoidFunc cancell, bool defaultOK);
        void Show(string msg, VoidFunc ok, VoidFunc cancell, bool defaultOK, int clock);
        void SetDefTime(int iTime);
        int GetDefTime();
        bool IsVisible();
        void SetDefFun(VoidFunc pFun);
    }
}
