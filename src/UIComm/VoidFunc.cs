/*
 * Parameterless void callback type, used for the message box's OK, cancel and default arguments.
 */
namespace UIComm
{
    public delegate void VoidFunc();
}
