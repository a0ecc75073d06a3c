// Stand-in for the anti-cheat SDK (TssSdk): its protected int simply holds its int.
public struct TssSdtInt
{
    readonly int value;

    TssSdtInt(int value) { this.value = value; }

    public static implicit operator TssSdtInt(int value) { return new TssSdtInt(value); }
    public static implicit operator int(TssSdtInt v) { return v.value; }
    public static explicit operator uint(TssSdtInt v) { return (uint)v.value; }
    public static explicit operator long(TssSdtInt v) { return v.value; }
    public static explicit operator ushort(TssSdtInt v) { return (ushort)v.value; }

    public override string ToString() { return value.ToString(); }
}
