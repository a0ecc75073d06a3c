/*
 * Packs the per-frame vertex and normal animation data of a fish mesh into flat integer arrays,
 * and unpacks it back into per-animation, per-frame arrays. Compression flattens verties and
 * normals into private buffers. It records how many frames each animation has and how many
 * vertices a frame holds, then truncates every vector to hundredths. Vertices are packed into one
 * int each, or into one long stored as two ints when any vertex is too large; normals are always
 * packed into one int. Decompression decodes with the layout named by useLongCompress and slices
 * the flat buffers back into frames. The static helpers convert between int, long and byte arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Happy_BuYu.Data
{
    public class BY_FishAnimData : ScriptableObject
    {
        /// <summary>
        /// Static, so it is shared by every instance; when true, Decompression skips its check for
        /// missing packed vertex data.
        /// </summary>
        public static bool useZipCompress=false;
        public static float max=0;
        public static float min=10;
        /// <summary>
        /// Appears only in this class's log messages, to identify which fish the data belongs to.
        /// </summary>
        public int iFishType;
        public List<string> animNames = new List<string>();
        public List<List<Vector3[]>> verties = new List<List<Vector3[]>>();
        public List<List<Vector3[]>> normals = new List<List<Vector3[]>>();
        public List<WrapMode> wrapModes = new List<WrapMode>();
        public List<float> time = new List<float>();

        public Vector2[] uv;
        public int[] triangles;
        /// <summary>
        /// Set by Compression from the frame arrays; Decompression cuts the flat buffers into
        /// chunks of exactly this size, so every frame of every animation must have the same vertex
        /// count.
        /// </summary>
        public int eachFrameVertieCount;

        /// <summary>
        /// Working buffers: Compression fills them from verties and normals before packing, and
        /// Decompression fills them from the packed arrays before slicing them into frames.
        /// </summary>
        List<Vector3> allVerties = new List<Vector3>();
        List<Vector3> allNormals = new List<Vector3>();
        /// <summary>
        /// Number of frames in each animation, in the order of verties; Decompression uses it to
        /// rebuild the outer and inner list structure.
        /// </summary>
        public List<int> eachAnimCount = new List<int>();
        /// <summary>
        /// Packed vertices: one int per vertex in the short layout, or two ints (low half then high
        /// half of a long) per vertex when useLongCompress is set.
        /// </summary>
        public int[] allComVerties;
        /// <summary>
        /// Packed normals, always one int per normal in the short layout.
        /// </summary>
        public int[] allComNormals;
        public byte[] allZipCompressByteVerties;
        public byte[] allZipCompressByteNormals;
        /// <summary>
        /// Chosen by Compression and read by Decompression, so it must stay with allComVerties for
        /// the data to decode correctly.
        /// </summary>
        public bool useLongCompress = false;
         #region 压缩及解压
        //压缩及解压  
        public void Compression()
        {
            // Flattens in order, so frame j of animation i lands after all frames of the
            // animations before it. eachAnimCount is appended to, so it must be empty on entry for
            // Decompression to see only these animations.
            for (int i = 0; i < verties.Count; i++)
            {
                eachAnimCount.Add(verties[i].Count);
                for (int j = 0; j < verties[i].Count; j++)
                {
                    allVerties.AddRange(verties[i][j]);
                    // Overwritten for each frame, so the length of the last frame is the one kept.
                    eachFrameVertieCount = verties[i][j].Length;
                    allNormals.AddRange(normals[i][j]);
                }
            }
            verties.Clear();
            normals.Clear();
            // Reused for the normals below; in both branches it is empty again by the time normals
            // are packed.
            List<int> vertieList = new List<int>();
            float xMax = 0;
            float yMax = 0;
            float zMax = 0;
            foreach (Vector3 v in allVerties)
            {
                // The short layout holds magnitudes up to 1023 hundredths for x and y and 511 for
                // z. A single vertex over those limits switches the whole mesh to the long layout.
                // The maxima gathered below are only logged.
                if (Math.Abs(v.x * 100) > 1023
                    || Math.Abs(v.y * 100) > 1023
                    || Math.Abs(v.z * 100) > 511)
                {
                    useLongCompress = true;
                    if (Math.Abs(v.x * 100) > 512 && Math.Abs(v.x * 100) > xMax)
                    {
                        xMax = Math.Abs(v.x * 100);
                    }
                    if (Math.Abs(v.y * 100) > 512 && Math.Abs(v.y * 100) > yMax)
                    {
                        yMax = Math.Abs(v.y * 100);
                    }
                    if (Math.Abs(v.z * 100) > 512 && Math.Abs(v.z * 100) > zMax)
                    {
                        zMax = Math.Abs(v.z * 100);
                    }
                }
            }
            if (useLongCompress)
            {
                List<long> vertieList2 = new List<long>();
                Debug.Log("鱼" + iFishType + "使用long压缩");
                Debug.Log(xMax + "," + yMax + "," + zMax);
                // Long layout per vertex: x and y take 22 bits each (sign bit 0x200000 plus 21
                // magnitude bits) and z takes 20 bits (sign bit 0x80000 plus 19 magnitude bits),
                // placed at bits 42, 20 and 0 so all 64 bits are used.
                foreach (Vector3 v in allVerties)
                {
                    long xBit = 0;
                    // Adding 0.005 before truncating to hundredths rounds positive values to the
                    // nearest 0.01; for example 1.237 becomes 1.242, times 100 gives 124.2, stored
                    // as 124.
                    float xTemp = v.x + 0.005f;
                    if (v.x < 0)
                    {
                        xBit = 0x200000;
                        xTemp *= -1;
                    }
                    xBit |= (long)(xTemp * 100);
                    long yBit = 0;
                    float yTemp = v.y + 0.005f;
                    if (v.y < 0)
                    {
                        yBit = 0x200000;
                        yTemp *= -1;
                    }
                    yBit |= (long)(yTemp * 100);
                    long zBit = 0;
                    float zTemp = v.z + 0.005f;
                    if (v.z < 0)
                    {
                        zBit = 0x80000;
                        zTemp *= -1;
                    }
                    zBit |= (long)(zTemp * 100);
                    long vertie = (xBit << 42) | (yBit << 20) | zBit;
                    vertieList2.Add(vertie);
                }
                long[] vertieArray2 = vertieList2.ToArray();
                // Each long is split into two ints so the result fits the int[] field;
                // Decompression rejoins them with ConvertIntToLongArray.
                allComVerties = ConvertLongToIntArray(vertieArray2);
                allVerties.Clear();
                vertieList2.Clear();
            }
            else
            {
                // Short layout per vertex: x and y take 11 bits each (sign bit 1024 plus 10
                // magnitude bits) and z takes 10 bits (sign bit 512 plus 9 magnitude bits), at
                // bits 21, 10 and 0. For (1.0, 0.5, 0.2) the magnitudes are 100, 50 and 20, giving
                // 100<<21 | 50<<10 | 20 = 209766420.
                foreach (Vector3 v in allVerties)
                {
                    //用10+10+10 x+1023  y+1023  z+511 范围-10.23~10.23
                    int xBit = 0;
                    float xTemp = v.x + 0.005f;
                    if (v.x < 0)
                    {
                        xBit = 1024;
                        xTemp *= -1;
                    }
                    xBit |= (int)(xTemp * 100);
                    int yBit = 0;
                    float yTemp = v.y + 0.005f;
                    if (v.y < 0)
                    {
                        yBit = 1024;
                        yTemp *= -1;
                    }
                    yBit |= (int)(yTemp * 100);
                    int zBit = 0;
                    float zTemp = v.z + 0.005f;
                    if (v.z < 0)
                    {
                        zBit = 512;
                        zTemp *= -1;
                    }
                    zBit |= (int)(zTemp * 100);
                    int vertie = (xBit << 21) | (yBit << 10) | zBit;
                    vertieList.Add(vertie);
                }
                allComVerties = vertieList.ToArray();
                allVerties.Clear();
                vertieList.Clear();
            }
            // Normals use the short layout unconditionally, which covers components up to 10.23
            // for x and y and 5.11 for z.
            foreach (Vector3 n in allNormals)
            {
                //用10+10+10 x+1023  y+1023  z+511 范围-10.23~10.23
                int xBit = 0;
                float xTemp = n.x + 0.005f;
                if (n.x < 0)
                {
                    xBit = 1024;
                    xTemp *= -1;
                }
                xBit |= (int)(xTemp * 100);
                int yBit = 0;
                float yTemp = n.y + 0.005f;
                if (n.y < 0)
                {
                    yBit = 1024;
                    yTemp *= -1;
                }
                yBit |= (int)(yTemp * 100);
                int zBit = 0;
                float zTemp = n.z + 0.005f;
                if (n.z < 0)
                {
                    zBit = 512;
                    zTemp *= -1;
                }
                zBit |= (int)(zTemp * 100);
                int normal = (xBit << 21) | (yBit << 10) | zBit;
                vertieList.Add(normal);
            }
            allComNormals = vertieList.ToArray();
            allNormals.Clear();
        }
        public void Decompression()
        {
            // With useZipCompress false, missing or empty packed vertices end the call with only a
            // warning, leaving verties and normals untouched.
            if (!useZipCompress)
            {
                if (allComVerties == null || allComVerties.Length == 0)
                {
                    Debug.LogWarning("鱼" + iFishType + "缺少压缩数据 ");
                    return;
                }
            }
            // Any exception while unpacking or slicing, such as too few entries for the recorded
            // frame counts, is caught and logged instead of propagating to the caller.
            try
            {

                allVerties.Clear();
                // The layout must match the one Compression chose; decoding short data as long
                // pairs, or the reverse, yields wrong vertices rather than an error.
                if (useLongCompress)
                {
                    foreach (long data in ConvertIntToLongArray(allComVerties))
                    {
                        // data is signed, so this shift copies bit 63 downward; the mask and sign
                        // test below only look at the low 22 bits, so that extension does not
                        // change the result.
                        long xBit = data >> 42;
                        long xInt = xBit & 0x1fffff;
                        if ((xBit & 0x200000) > 0)
                        {
                            xInt *= -1;
                        }
                        long yBit = (data >> 20) & 0x3fffff;
                        long yInt = yBit & 0x1fffff;
                        if ((yBit >> 21) == 1)
                        {
                            yInt *= -1;
                        }
                        // z occupies the low 20 bits: bit 19 is the sign and bits 0 to 18 are the
                        // magnitude.
                        long zBit = data & 0x0fffff;
                        long zInt = zBit & 0x7ffff;
                        if ((zBit >> 19) == 1)
                        {
                            zInt *= -1;
                        }
                        Vector3 vertie = new Vector3(xInt / 100.0f, yInt / 100.0f, zInt / 100.0f);
                        allVerties.Add(vertie);
                    }
                    // Dropping the packed array means a second call finds no data and returns at
                    // the warning above.
                    allComVerties = null;
                }
                else
                {
                    for (int i = 0; i < allComVerties.Length; i++)
                    {
                        int data = allComVerties[i];
                        // The x sign is bit 31 of the int, so this arithmetic shift sign-extends;
                        // testing 0x400 and masking 0x3ff still read only the 11 stored bits. For
                        // 209766420 this yields x 100, y 50, z 20, i.e. (1.0, 0.5, 0.2).
                        int xBit = data >> 21;
                        int xInt = xBit & 0x3ff;
                        if ((xBit & 0x400) > 0)
                        {
                            xInt *= -1;
                        }
                        int yBit = (data >> 10) & 0x7ff;
                        int yInt = yBit & 0x3ff;
                        if ((yBit >> 10) == 1)
                        {
                            yInt *= -1;
                        }
                        int zBit = data & 0x3ff;
                        int zInt = zBit & 0x1ff;
                        if ((zBit >> 9) == 1)
                        {
                            zInt *= -1;
                        }
                        Vector3 vertie = new Vector3(xInt / 100.0f, yInt / 100.0f, zInt / 100.0f);
                        allVerties.Add(vertie);
                    }
                    allComVerties = null;
                }
                // If there are no packed normals, allNormals is not refilled, and the per-frame
                // slicing below uses whatever it already holds.
                if (allComNormals != null)
                {
                    allNormals.Clear();
                    foreach (int data in allComNormals)
                    {
                        int xBit = data >> 21;
                        int xInt = xBit & 0x3ff;
                        if ((xBit & 0x400) > 0)
                        {
                            xInt *= -1;
                        }
                        int yBit = (data >> 10) & 0x7ff;
                        int yInt = yBit & 0x3ff;
                        if ((yBit >> 10) == 1)
                        {
                            yInt *= -1;
                        }
                        int zBit = data & 0x3ff;
                        int zInt = zBit & 0x1ff;
                        if ((zBit >> 9) == 1)
                        {
                            zInt *= -1;
                        }
                        Vector3 vertie = new Vector3(xInt / 100.0f, yInt / 100.0f, zInt / 100.0f);
                        allNormals.Add(vertie);
                    }
                    allComNormals = null;
                }
                // A single running index walks both buffers, so normals must line up one-to-one
                // with vertices. With eachAnimCount {30, 20} and 500 vertices per frame, the first
                // frame of the second animation starts at index 15000.
                int vertieIndex = 0;
                for (int i = 0; i < eachAnimCount.Count; i++)
                {
                    // New lists are appended, so verties and normals must be empty beforehand, as
                    // Compression leaves them, for outer indices to match eachAnimCount.
                    verties.Add(new List<Vector3[]>());
                    normals.Add(new List<Vector3[]>());
                    for (int f = 0; f < eachAnimCount[i]; f++)
                    {
                        verties[i].Add(allVerties.GetRange(vertieIndex, eachFrameVertieCount).ToArray());
                        normals[i].Add(allNormals.GetRange(vertieIndex, eachFrameVertieCount).ToArray());
                        vertieIndex += eachFrameVertieCount;
                    }
                }
                allVerties.Clear();
            }
            catch (Exception e)
            {
                Debug.LogError("鱼" + iFishType + "异常错误=" + e.Message);
            }
        }
        /// <summary>
        /// Writes each int as four bytes, least significant first, so the output is four times the
        /// input length.
        /// </summary>
        static byte[] ConvertIntToByteArray(int[] source)
        {
            if (source == null)
                return null;
            byte[] result = new byte[source.Length * 4];
            for (int i = 0; i < source.Length; i++)
            {
                result[i * 4] = (byte)((source[i] & 0x000000ff));
                result[i * 4 + 1] = (byte)((source[i] & 0x0000ff00) >> 8);
                result[i * 4 + 2] = (byte)((source[i] & 0x00ff0000) >> 16);
                result[i * 4 + 3] = (byte)((source[i] >> 24) & 0xff);
            }
            return result;
        }
        /// <summary>
        /// Same as the int version but with eight bytes per long, least significant first.
        /// </summary>
        static byte[] ConvertLongToByteArray(long[] source)
        {
            if (source == null)
                return null;
            byte[] result = new byte[source.Length * 8];
            for (int i = 0; i < source.Length; i++)
            {
                result[i * 8] = (byte)((source[i] & 0x00000000000000ff));
                result[i * 8 + 1] = (byte)((source[i] & 0x000000000000ff00) >> 8);
                result[i * 8 + 2] = (byte)((source[i] & 0x0000000000ff0000) >> 16);
                result[i * 8 + 3] = (byte)((source[i] & 0x00000000ff000000) >> 24);
                result[i * 8 + 4] = (byte)((source[i] & 0x000000ff00000000) >> 32);
                result[i * 8 + 5] = (byte)((source[i] & 0x0000ff0000000000) >> 40);
                result[i * 8 + 6] = (byte)((source[i] & 0x00ff000000000000) >> 48);
                result[i * 8 + 7] = (byte)((source[i] >> 56) & 0xff);
            }
            return result;
        }
        /// <summary>
        /// Reads four bytes at a time through BitConverter, which uses the machine's byte order;
        /// trailing bytes that do not make a whole int are dropped.
        /// </summary>
        static int[] ConvertByteToIntArray(byte[] source)
        {
            if (source == null)
                return null;
            int[] result = new int[source.Length / 4];
            byte[] tmp = new byte[4];
            for (int i = 0; i < source.Length - 3; i += 4)
            {
                tmp[0] = source[i];
                tmp[1] = source[i + 1];
                tmp[2] = source[i + 2];
                tmp[3] = source[i + 3];
                result[i / 4] = BitConverter.ToInt32(tmp, 0);
            }
            return result;
        }
        /// <summary>
        /// Eight bytes per long through BitConverter; a trailing partial group is dropped.
        /// </summary>
        static long[] ConvertByteToLongArray(byte[] source)
        {
            if (source == null)
                return null;
            long[] result = new long[source.Length / 8];
            byte[] tmp = new byte[8];
            for (int i = 0; i < source.Length - 7; i += 8)
            {
                tmp[0] = source[i];
                tmp[1] = source[i + 1];
                tmp[2] = source[i + 2];
                tmp[3] = source[i + 3];
                tmp[4] = source[i + 4];
                tmp[5] = source[i + 5];
                tmp[6] = source[i + 6];
                tmp[7] = source[i + 7];
                result[i / 8] = BitConverter.ToInt64(tmp, 0);
            }
            return result;
        }

        /// <summary>
        /// Joins pairs of ints as (low, high). The low int is cast through uint so its sign bit is
        /// not extended over the high half; an odd final int is ignored.
        /// </summary>
        static long[] ConvertIntToLongArray(int[] source)
        {
            if (source == null)
                return null;
            long[] result = new long[source.Length / 2];
            for (int i = 0; i < source.Length - 1; i += 2)
            {
                result[i / 2] = (long)(uint)source[i] | ((long)source[i + 1]) << 32;
            }
            return result;
        }
        /// <summary>
        /// Splits each long into its low 32 bits at even indices and its high 32 bits at odd
        /// indices, the order ConvertIntToLongArray expects.
        /// </summary>
        static int[] ConvertLongToIntArray(long[] source)
        {
            if (source == null)
                return null;
            int[] result = new int[source.Length * 2];
            for (int i = 0; i < source.Length; i++)
            {
                result[i * 2] = (int)(source[i] & 0xffffffff);
                result[i * 2 + 1] = (int)((source[i] >> 32) & 0xffffffff);
            }
            return result;
        }
        #endregion
    }
}
