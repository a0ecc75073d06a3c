/*
 * Debug-logging helpers for Unity that all check the shared static switch isPrint first and return
 * without doing any work when it is false. The array printers build one multi-line string and send
 * it in a single UnityEngine.Debug.Log call. That string holds the name, brace-wrapped elements
 * one per line with commas between them, and a final "Length=" line giving the outermost length. A
 * null top-level array logs "<name> is null!", and null nested arrays print as empty braces. The
 * string, error, warning, exception, vector and Rect helpers forward straight to the matching
 * Debug call.
 */
using UnityEngine;
using System;
using System.Diagnostics;

/// <summary>
/// 本类用于调试时打印数据
/// 注意：发布时必须将isPrint设为false
/// </summary>
public class CPrint
{
    /// <summary>
    /// Single switch read first by every method below. It starts false, so nothing reaches the
    /// Unity console until a caller sets it to true, and the class comment requires it to be false
    /// again for release builds.
    /// </summary>
    public static bool isPrint = false;

    /// <summary>
    /// Logs a one-dimensional array as one entry. Example: a = {3, 7} with name "ids" gives the
    /// lines "ids={", "3,", "7", " }", "Length=2". An empty array gives only "ids={", " }" and
    /// "Length=0".
    /// </summary>
    public static void printArray_long1(long[] a, string name)
    {
        // The switch is tested before the null check, so when logging is off even a null array
        // produces no message.
        if (!isPrint) return;
        // A null array is reported by name instead of throwing, and nothing else is logged for it.
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            // Only elements before the last get a trailing comma, so no comma follows the final
            // value.
            if (i < a.Length - 1)
                str += string.Empty + a[i] + ",\n";
            else
                str += string.Empty + a[i] + "\n";
        }
        str += " }\n";
        str += "Length=" + a.Length;
        // Written as UnityEngine.Debug because System.Diagnostics, also imported, declares its own
        // Debug class; a bare Debug would be an ambiguous reference and would not compile.
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same layout as printArray_long1. Floats are turned into text by ToString, which follows the
    /// current culture, so 1.5 can appear as "1,5" and be hard to tell apart from the separators.
    /// </summary>
    public static void printArray_float1(float[] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            if (i < a.Length - 1)
                str += string.Empty + a[i] + ",\n";
            else
                str += string.Empty + a[i] + "\n";
        }
        str += " }\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    public static void printArray_int1(int[] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            if (i < a.Length - 1)
                str += string.Empty + a[i] + ",\n";
            else
                str += string.Empty + a[i] + "\n";
        }
        str += " }\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same layout as printArray_long1; each byte is written as a decimal number from 0 to 255.
    /// </summary>
    public static void printArray_byte1(byte[] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            if (i < a.Length - 1)
                str += string.Empty + a[i] + ",\n";
            else
                str += string.Empty + a[i] + "\n";
        }
        str += " }\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same layout as printArray_long1; bool elements print as True or False.
    /// </summary>
    public static void printArray_bool1(bool[] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            if (i < a.Length - 1)
                str += string.Empty + a[i] + ",\n";
            else
                str += string.Empty + a[i] + "\n";
        }
        str += " }\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Logs a four-level jagged int array with indented braces. Trace for a = {{{{1,2}}}} with name
    /// "m": "m={", "  {", "    {", "      {", "1,", "2", "}", blank, "    }", blank, "  }", blank,
    /// "}", "Length=1". A block that is not the last at its level is followed by a line holding
    /// only a comma instead of the blank line.
    /// </summary>
    public static void printArray_int4(int[][][][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string outerBrace = "  {\n";
            str += outerBrace;
            // A null a[i] stops this loop before it starts, so it prints as an empty pair of outer
            // braces rather than throwing.
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                string middleBrace = "    {\n";
                str += middleBrace;
                // Same rule one level down: a null a[i][j] gives an empty middle block.
                for (int k = 0; null != a[i][j] && k < a[i][j].Length; k++)
                {
                    // The innermost level is collected separately and joins str only after its
                    // closing brace is added; its values and that closing brace carry no
                    // indentation.
                    string innerBlock = "      {\n";
                    // A null a[i][j][k] leaves only the opening line, so it prints as "      {"
                    // followed by "}".
                    for (int l = 0; null != a[i][j][k] && l < a[i][j][k].Length; l++)
                    {
                        if (l < a[i][j][k].Length - 1)
                            innerBlock += string.Empty + a[i][j][k][l] + ",\n";
                        else
                            innerBlock += string.Empty + a[i][j][k][l] + "\n";
                    }
                    innerBlock += "}\n";
                    if (null != a[i][j] && k < a[i][j].Length - 1)
                        str += innerBlock + ",\n";
                    else
                        str += innerBlock + "\n";
                }
                // The opening string is reused for the closing brace, which is followed by a comma
                // line unless j is the last index of a[i].
                middleBrace = "    }\n";
                if (j < a[i].Length - 1)
                    str += middleBrace + ",\n";
                else
                    str += middleBrace + "\n";
            }
            outerBrace = "  }\n";
            if (i < a.Length - 1)
                str += outerBrace + ",\n";
            else
                str += outerBrace + "\n";
        }
        str += "}\n";
        // Length counts only the outermost dimension, not the total number of ints.
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Logs a three-level jagged int array. Trace for a = {{{5}}, null} with name "t": "t={", "
    /// {", "    {", "5", " }", blank, "  }", ",", "  {", "  }", blank, "}", "Length=2". The null
    /// second entry shows as empty braces.
    /// </summary>
    public static void printArray_int3(int[][][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string outerBrace = "  {\n";
            str += outerBrace;
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                string innerBlock = "    {\n";
                // A null a[i][j] leaves the block with only its opening line before " }" is added.
                for (int k = 0; null != a[i][j] && k < a[i][j].Length; k++)
                {
                    if (k < a[i][j].Length - 1)
                        innerBlock += string.Empty + a[i][j][k] + ",\n";
                    else
                        innerBlock += string.Empty + a[i][j][k] + "\n";
                }
                innerBlock += " }\n";
                // Inner blocks before the last are followed by a line holding only a comma, and
                // the last by a blank line.
                if (null != a[i] && j < a[i].Length - 1)
                    str += innerBlock + ",\n";
                else
                    str += innerBlock + "\n";
            }
            outerBrace = "  }\n";
            if (i < a.Length - 1)
                str += outerBrace + ",\n";
            else
                str += outerBrace + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Logs a two-level jagged int array. Example: a = {{1,2},{}} with name "g" gives "g={", "  {",
    /// "1,", "2", "}", ",", "  {", "}", blank, "}", "Length=2". Only each row's opening brace is
    /// indented.
    /// </summary>
    public static void printArray_int2(int[][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string innerBlock = "  {\n";
            // A null row prints the same as an empty one: "  {" then "}".
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                if (j < a[i].Length - 1)
                    innerBlock += string.Empty + a[i][j] + ",\n";
                else
                    innerBlock += string.Empty + a[i][j] + "\n";
            }
            innerBlock += "}\n";
            if (i < a.Length - 1)
                str += innerBlock + ",\n";
            else
                str += innerBlock + "\n";
        }
        str += "}\n";
        // Counts rows only; rows may differ in length, and their sizes are not printed.
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same row layout as printArray_int2, with long values.
    /// </summary>
    public static void printArray_long2(long[][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string innerBlock = "  {\n";
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                if (j < a[i].Length - 1)
                    innerBlock += string.Empty + a[i][j] + ",\n";
                else
                    innerBlock += string.Empty + a[i][j] + "\n";
            }
            innerBlock += "}\n";
            if (i < a.Length - 1)
                str += innerBlock + ",\n";
            else
                str += innerBlock + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same row layout as printArray_int2; the values follow the current culture, as in
    /// printArray_float1.
    /// </summary>
    public static void printArray_float2(float[][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string innerBlock = "  {\n";
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                if (j < a[i].Length - 1)
                    innerBlock += string.Empty + a[i][j] + ",\n";
                else
                    innerBlock += string.Empty + a[i][j] + "\n";
            }
            innerBlock += "}\n";
            if (i < a.Length - 1)
                str += innerBlock + ",\n";
            else
                str += innerBlock + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same row layout as printArray_int2, with each byte in decimal.
    /// </summary>
    public static void printArray_byte2(byte[][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string innerBlock = "  {\n";
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                if (j < a[i].Length - 1)
                    innerBlock += string.Empty + a[i][j] + ",\n";
                else
                    innerBlock += string.Empty + a[i][j] + "\n";
            }
            innerBlock += "}\n";
            if (i < a.Length - 1)
                str += innerBlock + ",\n";
            else
                str += innerBlock + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same nested layout and null handling as printArray_int4, with short values.
    /// </summary>
    public static void printArray_short4(short[][][][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string outerBrace = "  {\n";
            str += outerBrace;
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                string middleBrace = "    {\n";
                str += middleBrace;
                for (int k = 0; null != a[i][j] && k < a[i][j].Length; k++)
                {
                    string innerBlock = "      {\n";
                    for (int l = 0; null != a[i][j][k] && l < a[i][j][k].Length; l++)
                    {
                        if (l < a[i][j][k].Length - 1)
                            innerBlock += string.Empty + a[i][j][k][l] + ",\n";
                        else
                            innerBlock += string.Empty + a[i][j][k][l] + "\n";
                    }
                    innerBlock += "}\n";
                    if (null != a[i][j] && k < a[i][j].Length - 1)
                        str += innerBlock + ",\n";
                    else
                        str += innerBlock + "\n";
                }
                middleBrace = "    }\n";
                if (j < a[i].Length - 1)
                    str += middleBrace + ",\n";
                else
                    str += middleBrace + "\n";
            }
            outerBrace = "  }\n";
            if (i < a.Length - 1)
                str += outerBrace + ",\n";
            else
                str += outerBrace + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same nested layout and null handling as printArray_int3, with short values.
    /// </summary>
    public static void printArray_short3(short[][][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string outerBrace = "  {\n";
            str += outerBrace;
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                string innerBlock = "    {\n";
                for (int k = 0; null != a[i][j] && k < a[i][j].Length; k++)
                {
                    if (k < a[i][j].Length - 1)
                        innerBlock += string.Empty + a[i][j][k] + ",\n";
                    else
                        innerBlock += string.Empty + a[i][j][k] + "\n";
                }
                innerBlock += " }\n";
                if (null != a[i] && j < a[i].Length - 1)
                    str += innerBlock + ",\n";
                else
                    str += innerBlock + "\n";
            }
            outerBrace = "  }\n";
            if (i < a.Length - 1)
                str += outerBrace + ",\n";
            else
                str += outerBrace + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same layout as printArray_int3; the values use culture-dependent formatting.
    /// </summary>
    public static void printArray_float3(float[][][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string outerBrace = "  {\n";
            str += outerBrace;
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                string innerBlock = "    {\n";
                for (int k = 0; null != a[i][j] && k < a[i][j].Length; k++)
                {
                    if (k < a[i][j].Length - 1)
                        innerBlock += string.Empty + a[i][j][k] + ",\n";
                    else
                        innerBlock += string.Empty + a[i][j][k] + "\n";
                }
                innerBlock += " }\n";
                if (null != a[i] && j < a[i].Length - 1)
                    str += innerBlock + ",\n";
                else
                    str += innerBlock + "\n";
            }
            outerBrace = "  }\n";
            if (i < a.Length - 1)
                str += outerBrace + ",\n";
            else
                str += outerBrace + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same layout as printArray_int3, with bytes in decimal.
    /// </summary>
    public static void printArray_byte3(byte[][][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string outerBrace = "  {\n";
            str += outerBrace;
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                string innerBlock = "    {\n";
                for (int k = 0; null != a[i][j] && k < a[i][j].Length; k++)
                {
                    if (k < a[i][j].Length - 1)
                        innerBlock += string.Empty + a[i][j][k] + ",\n";
                    else
                        innerBlock += string.Empty + a[i][j][k] + "\n";
                }
                innerBlock += " }\n";
                if (null != a[i] && j < a[i].Length - 1)
                    str += innerBlock + ",\n";
                else
                    str += innerBlock + "\n";
            }
            outerBrace = "  }\n";
            if (i < a.Length - 1)
                str += outerBrace + ",\n";
            else
                str += outerBrace + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Same layout as printArray_int3. Concatenation treats a null string as empty, so a null
    /// element shows as a bare "," line or an empty line.
    /// </summary>
    public static void printArray_string3(string[][][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string outerBrace = "  {\n";
            str += outerBrace;
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                string innerBlock = "    {\n";
                for (int k = 0; null != a[i][j] && k < a[i][j].Length; k++)
                {
                    if (k < a[i][j].Length - 1)
                        innerBlock += string.Empty + a[i][j][k] + ",\n";
                    else
                        innerBlock += string.Empty + a[i][j][k] + "\n";
                }
                innerBlock += " }\n";
                if (null != a[i] && j < a[i].Length - 1)
                    str += innerBlock + ",\n";
                else
                    str += innerBlock + "\n";
            }
            outerBrace = "  }\n";
            if (i < a.Length - 1)
                str += outerBrace + ",\n";
            else
                str += outerBrace + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    public static void printArray_short2(short[][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string innerBlock = "  {\n";
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                if (j < a[i].Length - 1)
                    innerBlock += string.Empty + a[i][j] + ",\n";
                else
                    innerBlock += string.Empty + a[i][j] + "\n";
            }
            innerBlock += "}\n";
            if (i < a.Length - 1)
                str += innerBlock + ",\n";
            else
                str += innerBlock + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    public static void printArray_short1(short[] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            if (i < a.Length - 1)
                str += string.Empty + a[i] + ",\n";
            else
                str += string.Empty + a[i] + "\n";
        }
        str += " }\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Strings are written as they are, with no quotes or escaping. A value holding a comma or
    /// newline therefore blurs the layout, and a null element shows as an empty line or a lone
    /// comma.
    /// </summary>
    public static void printArray_string1(string[] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            if (i < a.Length - 1)
                str += string.Empty + a[i] + ",\n";
            else
                str += string.Empty + a[i] + "\n";
        }
        str += " }\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Differs from the other two-level printers in two ways. Values within a row are separated by
    /// ";" instead of ",", and the row's opening brace is not indented. Rows are still separated by
    /// a comma line, and null rows print as "{" then "}".
    /// </summary>
    public static void printArray_string2(string[][] a, string name)
    {
        if (!isPrint) return;
        if (a == null) { UnityEngine.Debug.Log(name + " is null!"); return; }
        string str = string.Empty;
        str += name + "={\n";
        for (int i = 0; i < a.Length; i++)
        {
            string innerBlock = "{\n";
            for (int j = 0; null != a[i] && j < a[i].Length; j++)
            {
                if (j < a[i].Length - 1)
                    innerBlock += string.Empty + a[i][j] + ";\n";
                else
                    innerBlock += string.Empty + a[i][j] + "\n";
            }
            innerBlock += "}\n";
            if (i < a.Length - 1)
                str += innerBlock + ",\n";
            else
                str += innerBlock + "\n";
        }
        str += "}\n";
        str += "Length=" + a.Length;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Logs the text unchanged at normal severity.
    /// </summary>
    public static void printString(string str)
    {
        if (!isPrint) return;
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// Goes through the same switch, so errors are hidden too while isPrint is false. When shown,
    /// they appear at error severity in the Unity console.
    /// </summary>
    public static void printError(string str)
    {
        if (!isPrint) return;
        UnityEngine.Debug.LogError(str);
    }

    public static void printWarning(string str)
    {
        if (!isPrint) return;
        UnityEngine.Debug.LogWarning(str);
    }

    /// <summary>
    /// Passes the exception object itself to Unity, which logs it with its stack trace; like every
    /// other call, it is suppressed while the switch is off.
    /// </summary>
    public static void printException(System.Exception e)
    {
        if (!isPrint) return;
        UnityEngine.Debug.LogException(e);
    }

    /// <summary>
    /// Each component is appended on its own. Under a culture with a dot decimal separator, (1.5,
    /// 2) with name "v" logs "v=1.5,2".
    /// </summary>
    public static void printVector2(Vector2 vc2, string name)
    {
        if (!isPrint) return;
        UnityEngine.Debug.Log(name + "=" + vc2.x + "," + vc2.y);
    }

    /// <summary>
    /// Uses string.Format but gives the same shape as printVector2 with a third value; (1, 2, 3)
    /// with name "p" logs "p=1,2,3".
    /// </summary>
    public static void printVector3(Vector3 vc3, string name)
    {
        if (isPrint)
        {
            string str = string.Format("{0}={1},{2},{3}", name, vc3.x, vc3.y, vc3.z);
            UnityEngine.Debug.Log(str);
        }
    }

    /// <summary>
    /// Same shape with four components, in x, y, z, w order.
    /// </summary>
    public static void printVector4(Vector4 vc4, string name)
    {
        if (isPrint)
        {
            UnityEngine.Debug.Log(name + "=" + vc4.x + "," + vc4.y + "," + vc4.z + "," + vc4.w);
        }
    }

    /// <summary>
    /// Takes the Rect by reference and only reads it. The argument must therefore be a variable
    /// such as a local, field or array element, not a property or an expression. Logs "name=&lt;x,
    /// y, width, height&gt;", for example "r=&lt;0, 0, 100, 50&gt;".
    /// </summary>
    public static void print(ref Rect rc, string name)
    {
        if (isPrint)
        {
            UnityEngine.Debug.Log(name + "=<" + rc.x + ", " + rc.y + ", " + rc.width + ", " + rc.height + ">");
        }
    }
}
