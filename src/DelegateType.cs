/// <summary>
/// Delegate shapes taking no arguments, one int, or three ints.
/// </summary>
public class DelegateType
{
    public delegate void VoidDelegate();
    public delegate void VoidDelegateI1(int param1);
    public delegate void VoidDelegateI3(int param1, int param2, int param3);
}
