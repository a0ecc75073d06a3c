// Stand-in for the GIF decoder plug-in DownloadPicture uses: decodes a GIF's first frame into a Texture2D.
using System.Collections.Generic;
using UnityEngine;

public class GifDecoder
{
    byte[] data;
    int pos;

    /// <summary>The first frame of the GIF, on a canvas of the GIF's size; null if the data is no GIF.</summary>
    public Texture2D decode2Texture2D(byte[] bytes)
    {
        data = bytes;
        pos = 0;
        if (bytes == null || bytes.Length < 13 || bytes[0] != 'G' || bytes[1] != 'I' || bytes[2] != 'F')
        {
            return null;
        }
        pos = 6;
        int width = ReadShort();
        int height = ReadShort();
        int flags = data[pos];
        pos += 3;
        Color[] palette = (flags & 0x80) != 0 ? ReadPalette(flags) : null;
        int transparent = -1;
        while (pos < data.Length)
        {
            int block = data[pos++];
            if (block == 0x21)
            {
                int label = data[pos++];
                if (label == 0xF9 && (data[pos + 1] & 1) != 0)
                {
                    transparent = data[pos + 4];
                }
                ReadSubBlocks();
            }
            else if (block == 0x2C)
            {
                return ReadImage(width, height, palette, transparent);
            }
            else
            {
                break;
            }
        }
        return null;
    }

    Texture2D ReadImage(int width, int height, Color[] palette, int transparent)
    {
        int left = ReadShort();
        int top = ReadShort();
        int w = ReadShort();
        int h = ReadShort();
        int flags = data[pos++];
        if ((flags & 0x80) != 0)
        {
            palette = ReadPalette(flags);
        }
        int minCodeSize = data[pos++];
        byte[] indices = Lzw(ReadSubBlocks(), minCodeSize, w * h);

        Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        Color clear = new Color(0f, 0f, 0f, 0f);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                tex.SetPixel(x, y, clear);
            }
        }
        int[] rows = RowOrder(h, (flags & 0x40) != 0);
        for (int i = 0; i < h; i++)
        {
            for (int x = 0; x < w; x++)
            {
                int index = indices[i * w + x];
                int cx = left + x;
                int cy = top + rows[i];
                if (index == transparent || palette == null || index >= palette.Length || cx >= width || cy >= height)
                {
                    continue;
                }
                // GIF rows run top down, texture rows bottom up.
                tex.SetPixel(cx, height - 1 - cy, palette[index]);
            }
        }
        tex.Apply();
        return tex;
    }

    /// <summary>The image row of each stored row: in order, or in the four interlace passes.</summary>
    static int[] RowOrder(int h, bool interlaced)
    {
        int[] rows = new int[h];
        int n = 0;
        int[] starts = interlaced ? new[] { 0, 4, 2, 1 } : new[] { 0 };
        int[] steps = interlaced ? new[] { 8, 8, 4, 2 } : new[] { 1 };
        for (int pass = 0; pass < starts.Length; pass++)
        {
            for (int r = starts[pass]; r < h; r += steps[pass])
            {
                rows[n++] = r;
            }
        }
        return rows;
    }

    static byte[] Lzw(byte[] input, int minCodeSize, int count)
    {
        byte[] output = new byte[count];
        int clearCode = 1 << minCodeSize;
        int codeSize = minCodeSize + 1;
        int next = clearCode + 2;
        int[] prefix = new int[4096];
        byte[] suffix = new byte[4096];
        byte[] stack = new byte[4097];
        int prev = -1;
        byte first = 0;
        int buffer = 0;
        int bits = 0;
        int inPos = 0;
        int outPos = 0;
        while (outPos < count)
        {
            while (bits < codeSize)
            {
                if (inPos >= input.Length)
                {
                    return output;
                }
                buffer |= input[inPos++] << bits;
                bits += 8;
            }
            int code = buffer & ((1 << codeSize) - 1);
            buffer >>= codeSize;
            bits -= codeSize;
            if (code == clearCode)
            {
                codeSize = minCodeSize + 1;
                next = clearCode + 2;
                prev = -1;
                continue;
            }
            if (code == clearCode + 1)
            {
                break;
            }
            if (prev == -1)
            {
                output[outPos++] = (byte)code;
                first = (byte)code;
                prev = code;
                continue;
            }
            int sp = 0;
            int c = code;
            if (code >= next)
            {
                // The code being defined right now: the previous string plus its own first byte.
                stack[sp++] = first;
                c = prev;
            }
            while (c > clearCode)
            {
                stack[sp++] = suffix[c];
                c = prefix[c];
            }
            first = (byte)c;
            stack[sp++] = first;
            if (next < 4096)
            {
                prefix[next] = prev;
                suffix[next] = first;
                next++;
                if (next == (1 << codeSize) && codeSize < 12)
                {
                    codeSize++;
                }
            }
            while (sp > 0 && outPos < count)
            {
                output[outPos++] = stack[--sp];
            }
            prev = code;
        }
        return output;
    }

    Color[] ReadPalette(int flags)
    {
        Color[] palette = new Color[2 << (flags & 7)];
        for (int i = 0; i < palette.Length; i++)
        {
            palette[i] = new Color(data[pos] / 255f, data[pos + 1] / 255f, data[pos + 2] / 255f, 1f);
            pos += 3;
        }
        return palette;
    }

    byte[] ReadSubBlocks()
    {
        List<byte> bytes = new List<byte>();
        while (pos < data.Length)
        {
            int size = data[pos++];
            if (size == 0)
            {
                break;
            }
            for (int i = 0; i < size && pos < data.Length; i++)
            {
                bytes.Add(data[pos++]);
            }
        }
        return bytes.ToArray();
    }

    int ReadShort()
    {
        int v = data[pos] | (data[pos + 1] << 8);
        pos += 2;
        return v;
    }
}
