/*
 * Reads values in sequence from a byte array, and each call advances one stream position that
 * starts at the constructor's offset. ReadShort, ReadInt and ReadLong assemble bytes
 * little-endian, while ReadShort2 and ReadInt2 read big-endian. ReadFloat uses the platform order,
 * and ReadFloat2 uses the reverse. On little-endian platforms, ReadInt2, ReadFloat2 and readUTF
 * match DataOutputStream's writeInt, writeFloat and writeUTF. Reading past the end does not throw;
 * MemoryStream.ReadByte returns -1 there, so ReadByte yields 255 and ReadInt yields -1.
 */
using UnityEngine;

namespace Sdk
{
    public class DataInputStream
    {
        private System.IO.MemoryStream ms;

        public DataInputStream(byte[] bytes) : this(bytes, 0)
        {
        }

        public DataInputStream(byte[] bytes, int offset)
        {
            ms = new System.IO.MemoryStream(bytes);
            ms.Seek(offset, System.IO.SeekOrigin.Begin);
        }

        public byte ReadByte()
        {
            byte b = 0;

            if (null != ms)
            {
                b = (byte)ms.ReadByte();
            }

            return b;
        }

        public short ReadShort()
        {
            short s = 0;

            if (null != ms)
            {
                // C# evaluates operands left to right, so the first byte read is the low one.
                // Bytes 0x00 then 0x80 give 0x8000, which the cast turns into -32768.
                s = (short)(ms.ReadByte() | (ms.ReadByte() << 8));
            }

            return s;
        }

        public short ReadShort2()
        {
            short s = 0;

            if (null != ms)
            {
                s = (short)((ms.ReadByte() << 8) | ms.ReadByte());
            }

            return s;
        }

        public int ReadInt()
        {
            int i = 0;

            if (null != ms)
            {
                // Bytes 01 02 03 04 give 0x04030201 here and 0x01020304 in ReadInt2.
                i = ms.ReadByte() | (ms.ReadByte() << 8) | (ms.ReadByte() << 16) | (ms.ReadByte() << 24);
            }

            return i;
        }

        public int ReadInt2()
        {
            int i = 0;

            if (null != ms)
            {
                i = (ms.ReadByte() << 24) | (ms.ReadByte() << 16) | (ms.ReadByte() << 8) | ms.ReadByte();
            }

            return i;
        }

        public float ReadFloat()
        {
            float f = 0f;

            if (null != ms)
            {
                byte[] bytes = new byte[4];
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] = (byte)ms.ReadByte();
                }

                f = System.BitConverter.ToSingle(bytes, 0);
            }

            return f;
        }

        public float ReadFloat2()
        {
            float f = 0f;

            if (null != ms)
            {
                byte[] bytes = new byte[4];
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] = (byte)ms.ReadByte();
                }

                System.Array.Reverse(bytes);

                f = System.BitConverter.ToSingle(bytes, 0);
            }

            return f;
        }

        public long ReadLong()
        {
            long l = 0;

            if (null != ms)
            {
                // From the fourth byte on, each value is cast to long before shifting, because an
                // int shift by 32 or more would wrap its count. The first three fit in an int
                // without reaching the sign bit.
                l = ms.ReadByte() | (ms.ReadByte() << 8) | (ms.ReadByte() << 16) | ((long)ms.ReadByte() << 24)
                                  | ((long)ms.ReadByte() << 32) | ((long)ms.ReadByte() << 40) | ((long)ms.ReadByte() << 48) | ((long)ms.ReadByte() << 56);
            }

            return l;
        }

        public string ReadString(int len)
        {
            string str = null;

            if (null != ms)
            {
                byte[] bytes = new byte[len];

                // Read may return fewer than len bytes near the end; the unread tail stays zero
                // and is still decoded.
                ms.Read(bytes, 0, len);
                str = System.Text.Encoding.UTF8.GetString(bytes, 0, len);
                str = Tools.getStringWithoutZero(str);
            }

            return str;
        }

        /// <summary>
        /// 读取utf编码的字符串
        /// </summary>
        public string readUTF()
        {
            // The two length bytes are reversed before ToInt16, so on little-endian platforms
            // 0x00, 0x05 gives 5, matching writeUTF's prefix.
            byte[] bytes = new byte[2];
            ms.Read(bytes, 0, 2);
            System.Array.Reverse(bytes);
            int length = System.BitConverter.ToInt16(bytes, 0);

            bytes = new byte[length];
            ms.Read(bytes, 0, bytes.Length);
            string ss = System.Text.Encoding.UTF8.GetString(bytes);

            return ss;
        }
    }
}
