/*
 * Converts message objects to and from byte arrays by reflection. ToByte sizes the whole object
 * with SizeOf, allocates a zeroed buffer of that length and lets Write fill it. ToObject walks the
 * same field list with Read from a moving index, so one call can read a header and later calls the
 * records after it. GetFields, SizeOf and GetLen memoize per type and field in static dictionaries
 * guarded by locks, so each message type pays the reflection cost only once.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using PokerCommon.Model.Msg;

namespace PokerUtil
{
    /// <summary>
    /// 消息结构体与字节流的互转.
    /// The [StructLayout(Sequential)] message classes are packed field by field: the public instance
    /// fields in declaration order (base class first), no padding, numbers in host order (little-endian;
    /// the callers swap the fields the game server sends in network order with IPAddress.HostToNetworkOrder),
    /// strings as UTF-8 in the fixed length their [MyAttribute(n)] gives, zero padded, arrays as
    /// [MyAttribute(n)] elements, nested message classes inline. Reading past the end of the bytes gives
    /// zeros, so a short reply fills the leading fields only.
    /// </summary>
    public class XConvert
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_dicFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, int> s_dicSize = new Dictionary<Type, int>();
        private static readonly Dictionary<FieldInfo, int> s_dicLen = new Dictionary<FieldInfo, int>();

        public static byte[] ToByte(object obj)
        {
            if (obj == null)
            {
                return new byte[0];
            }
            // The buffer is sized exactly, so Write's running index ends at its length. Being
            // zero-filled, it also supplies the padding of strings and the bytes of null fields.
            byte[] bytes = new byte[SizeOf(obj.GetType(), null)];
            int index = 0;
            Write(obj, obj.GetType(), null, bytes, ref index);
            return bytes;
        }

        public static T ToObject<T>(byte[] bytes)
        {
            int index = 0;
            return ToObject<T>(bytes, ref index);
        }

        /// <summary>
        /// Reads a T at index and moves index past it.
        /// </summary>
        public static T ToObject<T>(byte[] bytes, ref int index)
        {
            // A null array is read as empty, which yields an object of zeros and empty strings.
            return (T)Read(typeof(T), null, bytes ?? new byte[0], ref index);
        }

        public static int GetObjectSize<T>()
        {
            return SizeOf(typeof(T), null);
        }

        private static FieldInfo[] GetFields(Type type)
        {
            lock (s_dicFields)
            {
                FieldInfo[] fields;
                if (!s_dicFields.TryGetValue(type, out fields))
                {
                    List<FieldInfo> list = new List<FieldInfo>();
                    // Recursion stops at object and ValueType, so base fields come first. The
                    // nested GetFields call re-enters the same lock on this thread.
                    if (type.BaseType != null && type.BaseType != typeof(object) && type.BaseType != typeof(ValueType))
                    {
                        list.AddRange(GetFields(type.BaseType));
                    }
                    FieldInfo[] own = type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    // Reflection does not promise a field order, so the fields are sorted by
                    // metadata token; the layout relies on tokens following declaration order
                    // within a type.
                    Array.Sort(own, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                    list.AddRange(own);
                    fields = list.ToArray();
                    s_dicFields[type] = fields;
                }
                return fields;
            }
        }

        private static int GetLen(FieldInfo field)
        {
            lock (s_dicLen)
            {
                int len;
                if (field != null && s_dicLen.TryGetValue(field, out len))
                {
                    return len;
                }
                // field is null for array elements and top-level values, so a string reached that
                // way, such as an element of a string[], throws here.
                MyAttributeAttribute attr = field == null ? null : field.GetCustomAttribute<MyAttributeAttribute>();
                if (attr == null)
                {
                    throw new ArgumentException("XConvert: field " + field + " needs [MyAttribute(len)]");
                }
                s_dicLen[field] = attr.m_iLen;
                return attr.m_iLen;
            }
        }

        /// <summary>
        /// Returns the byte width of bool, integer, char and floating types, and of enums by their
        /// underlying type. A result of 0 means the type is packed as a class of fields.
        /// </summary>
        private static int PrimitiveSize(Type type)
        {
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.SByte:
                    return 1;
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Char:
                    return 2;
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Single:
                    return 4;
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Double:
                    return 8;
            }
            return 0;
        }

        private static int SizeOf(Type type, FieldInfo field)
        {
            if (type == typeof(string))
            {
                return GetLen(field);
            }
            if (type.IsArray)
            {
                // An int[] field marked [MyAttribute(3)] takes 3 × 4 = 12 bytes, whatever the
                // array's actual length.
                return GetLen(field) * SizeOf(type.GetElementType(), null);
            }
            int size = PrimitiveSize(type);
            if (size > 0)
            {
                return size;
            }
            lock (s_dicSize)
            {
                if (s_dicSize.TryGetValue(type, out size))
                {
                    return size;
                }
            }
            // Computed outside the lock, so two threads may both compute a type's size and store
            // the same value.
            foreach (FieldInfo f in GetFields(type))
            {
                size += SizeOf(f.FieldType, f);
            }
            lock (s_dicSize)
            {
                s_dicSize[type] = size;
            }
            return size;
        }

        private static void Write(object value, Type type, FieldInfo field, byte[] bytes, ref int index)
        {
            // Size is taken first so that a null value still moves the index by its full width,
            // leaving zeros.
            int size = SizeOf(type, field);
            if (value == null)
            {
                index += size;
                return;
            }
            if (type == typeof(string))
            {
                byte[] str = Encoding.UTF8.GetBytes((string)value);
                int len = Math.Min(str.Length, size);
                // A multi-byte character cut by the fixed length is dropped whole.
                while (len > 0 && len < str.Length && (str[len] & 0xC0) == 0x80)
                {
                    len--;
                }
                // Example: "ab" plus a 3-byte character in a 4-byte field gives len 4, then 3 and
                // 2 as the loop backs off continuation bytes, so "ab" and two zero bytes are
                // written.
                Array.Copy(str, 0, bytes, index, len);
                index += size;
                return;
            }
            if (type.IsArray)
            {
                Array arr = (Array)value;
                Type elem = type.GetElementType();
                int count = GetLen(field);
                for (int i = 0; i < count; i++)
                {
                    // Shorter arrays are padded with zero elements, and longer ones are cut to the
                    // declared count.
                    Write(i < arr.Length ? arr.GetValue(i) : null, elem, null, bytes, ref index);
                }
                return;
            }
            if (PrimitiveSize(type) > 0)
            {
                Span<byte> span = bytes.AsSpan(index, size);
                switch (Type.GetTypeCode(type.IsEnum ? Enum.GetUnderlyingType(type) : type))
                {
                    case TypeCode.Boolean: span[0] = (bool)value ? (byte)1 : (byte)0; break;
                    case TypeCode.Single: BinaryPrimitives.WriteSingleLittleEndian(span, (float)value); break;
                    case TypeCode.Double: BinaryPrimitives.WriteDoubleLittleEndian(span, (double)value); break;
                    default:
                        object plain = type.IsEnum ? Convert.ChangeType(value, Enum.GetUnderlyingType(type)) : value;
                        // Integers go through a 64-bit pattern, and the low size bytes are written
                        // low byte first: int -2 becomes FE FF FF FF, and uint 4294967295 becomes
                        // FF FF FF FF.
                        ulong raw = unchecked((ulong)Convert.ToInt64(ToSigned(plain)));
                        for (int i = 0; i < size; i++)
                        {
                            span[i] = (byte)(raw >> (8 * i));
                        }
                        break;
                }
                index += size;
                return;
            }
            foreach (FieldInfo f in GetFields(type))
            {
                // A nested message object is written inline, recursing with its own field list; a
                // null nested object becomes zeros of its size.
                Write(f.GetValue(value), f.FieldType, f, bytes, ref index);
            }
        }

        /// <summary>
        /// Unsigned values are widened to long bit for bit, so ulong.MaxValue stays all ones.
        /// </summary>
        private static object ToSigned(object value)
        {
            // Convert.ToInt64 would overflow on values above long.MaxValue, so a ulong is
            // reinterpreted instead.
            if (value is ulong)
            {
                return unchecked((long)(ulong)value);
            }
            if (value is char)
            {
                return (long)(char)value;
            }
            return value;
        }

        private static object Read(Type type, FieldInfo field, byte[] bytes, ref int index)
        {
            int size = SizeOf(type, field);
            if (type == typeof(string))
            {
                int end = index;
                // Text ends at the first zero byte, at the field's length or at the end of the
                // data, whichever comes first. The index still moves by the full length.
                while (end < index + size && end < bytes.Length && bytes[end] != 0)
                {
                    end++;
                }
                string str = end > index ? Encoding.UTF8.GetString(bytes, index, end - index) : string.Empty;
                index += size;
                return str;
            }
            if (type.IsArray)
            {
                Type elem = type.GetElementType();
                Array arr = Array.CreateInstance(elem, GetLen(field));
                for (int i = 0; i < arr.Length; i++)
                {
                    arr.SetValue(Read(elem, null, bytes, ref index), i);
                }
                return arr;
            }
            if (PrimitiveSize(type) > 0)
            {
                // The 8-byte scratch starts zeroed, so when fewer bytes remain than the type
                // needs, the missing high bytes are zero: an int with only 01 02 left reads as
                // 513.
                byte[] raw = new byte[8];
                if (index < bytes.Length)
                {
                    Array.Copy(bytes, index, raw, 0, Math.Min(size, bytes.Length - index));
                }
                // The index advances even past the end, so every later field also reads as zero.
                index += size;
                Type baseType = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
                object value;
                switch (Type.GetTypeCode(baseType))
                {
                    case TypeCode.Boolean: value = raw[0] != 0; break;
                    case TypeCode.Byte: value = raw[0]; break;
                    case TypeCode.SByte: value = (sbyte)raw[0]; break;
                    case TypeCode.Int16: value = BinaryPrimitives.ReadInt16LittleEndian(raw); break;
                    case TypeCode.UInt16: value = BinaryPrimitives.ReadUInt16LittleEndian(raw); break;
                    case TypeCode.Char: value = (char)BinaryPrimitives.ReadUInt16LittleEndian(raw); break;
                    case TypeCode.Int32: value = BinaryPrimitives.ReadInt32LittleEndian(raw); break;
                    case TypeCode.UInt32: value = BinaryPrimitives.ReadUInt32LittleEndian(raw); break;
                    case TypeCode.Single: value = BinaryPrimitives.ReadSingleLittleEndian(raw); break;
                    case TypeCode.Int64: value = BinaryPrimitives.ReadInt64LittleEndian(raw); break;
                    case TypeCode.UInt64: value = BinaryPrimitives.ReadUInt64LittleEndian(raw); break;
                    // Only Double can reach this branch, since PrimitiveSize has already ruled out
                    // every non-primitive type.
                    default: value = BinaryPrimitives.ReadDoubleLittleEndian(raw); break;
                }
                // Enum fields are rebuilt from their underlying integer, so undefined values are
                // kept as numbers.
                return type.IsEnum ? Enum.ToObject(type, value) : value;
            }
            // Needs a public parameterless constructor. Field initializers run first and are then
            // overwritten by freshly read values, nested objects included.
            object obj = Activator.CreateInstance(type);
            foreach (FieldInfo f in GetFields(type))
            {
                f.SetValue(obj, Read(f.FieldType, f, bytes, ref index));
            }
            return obj;
        }
    }
}
