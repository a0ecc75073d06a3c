/*
 * Serializes values into a growable in-memory buffer, appending each write at the end; toByteArray
 * returns a copy of everything written so far. Numbers come from BitConverter and are then
 * byte-reversed, which gives big-endian order on little-endian platforms. writeUTF puts a two-byte
 * length before the UTF-8 bytes.
 */
using System;
public class DataOutputStream
{
    System.IO.MemoryStream ms;
    public DataOutputStream()
    {
        ms = new System.IO.MemoryStream();
    }
    /// <summary>
    /// The prefix is a signed 16-bit count of UTF-8 bytes, not characters. Above 32767 it wraps:
    /// 40000 becomes -25536.
    /// </summary>
    public void writeUTF(string str)
    {
        byte[] mybyte = System.Text.Encoding.UTF8.GetBytes(str);
        writeShort(mybyte.Length);
        writeBytes(mybyte);
    }
    public void writeBytes(byte[] bytes)
    {
        ms.Write(bytes, 0, bytes.Length);
    }
    public void writeBytes(byte[] bytes, int offset, int length)
    {
        ms.Write(bytes, offset, length);
    }
    public void writeInt(int i)
    {
        byte[] bytes = BitConverter.GetBytes(i);
        System.Array.Reverse(bytes);
        ms.Write(bytes, 0, bytes.Length);
    }
    public void writeShort(int s)
    {
        byte[] bytes = BitConverter.GetBytes((short)s);
        System.Array.Reverse(bytes);
        ms.Write(bytes, 0, bytes.Length);
    }
    public void writeShort(short s)
    {
        byte[] bytes = BitConverter.GetBytes(s);
        System.Array.Reverse(bytes);
        ms.Write(bytes, 0, bytes.Length);
    }

    public void writeByte(byte b)
    {
        ms.WriteByte(b);
    }
    public void writeLong(long i)
    {
        byte[] bytes = BitConverter.GetBytes(i);
        System.Array.Reverse(bytes);
        ms.Write(bytes, 0, bytes.Length);
    }

    public void writeFloat(float i)
    {
        byte[] bytes = BitConverter.GetBytes(i);
        System.Array.Reverse(bytes);
        ms.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// GetBytes(bool) gives one byte, 1 or 0, so the reverse leaves it unchanged.
    /// </summary>
    public void writeBool(bool i)
    {
        byte[] bytes = BitConverter.GetBytes(i);
        System.Array.Reverse(bytes);
        ms.Write(bytes, 0, bytes.Length);
    }

    public byte[] toByteArray()
    {
        return ms.ToArray();
    }
}
