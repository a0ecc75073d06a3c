/*
 * Parses INI-style text into a map from section name to key/value pairs and can write it back out.
 * Load strips a UTF-8 BOM, decodes the bytes and calls LoadStr, which replaces any earlier
 * content. Keys that appear before any [section] header go under the empty section name. Getters
 * return the caller's default when the section or key is missing or the value does not parse.
 * Setters create sections as needed.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Utilities
{
  public class ConfFileReader
  {
    /// <summary>
    /// Stays null until the first LoadStr or SetString call. The getters check for null and return
    /// the default.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> m_mapLines;
    public ConfFileReader()
    {
    }

    public void LoadStr(string strContent)
    {
      if (m_mapLines == null)
      {
        m_mapLines = new Dictionary<string, Dictionary<string, string>>();
      }
      else
      {
        m_mapLines.Clear();
      }

      StringReader reader = new StringReader(strContent);
      string strLine = reader.ReadLine();
      string strSection = string.Empty;
      while (strLine != null)
      {
        // The '#' check runs before trimming, so an indented '#' line is parsed as content.
        if (strLine != string.Empty && strLine[0] != '#')
        {
          strLine = strLine.Trim();

          // A header needs at least three characters. "[]" is therefore not a section: it falls to
          // the key/value branch, has no '=', and is logged.
          if (strLine.Length > 2 && strLine[0] == '[' && strLine[strLine.Length - 1] == ']')
          {
            strSection = strLine.Substring(1, strLine.Length - 2);
            strSection = strSection.Trim();
          }
          else
          {
            // Splits on the first '=' only, so "a=b=c" gives key "a" and value "b=c".
            int posOfEqu = strLine.IndexOf("=");
            if (posOfEqu == -1)
            {
              Debug.Log("conf in bad format: " + strLine);
            }
            else
            {
              if (!m_mapLines.ContainsKey(strSection))
              {
                m_mapLines.Add(strSection, new Dictionary<string, string>());
              }

              string sKey = strLine.Substring(0, posOfEqu).Trim();
              string sValue = strLine.Substring(posOfEqu + 1).Trim();

              // Within a section the first occurrence of a key wins and later duplicates are
              // dropped, whereas SetString overwrites.
              if (!m_mapLines[strSection].ContainsKey(sKey))
              {
                m_mapLines[strSection].Add(sKey, sValue);
              }
            }
          }
        }

        strLine = reader.ReadLine();
      }
    }

    public void Load(byte[] bytes)
    {
      bytes = GetBytesWithoutUTF8Bom(bytes);
      string strContent = System.Text.Encoding.UTF8.GetString(bytes);
      LoadStr(strContent);
    }

    /**
     * 序列化返回配置的字符串
     */
    public string GetSerialString()
    {
      StringBuilder strBuilder = new StringBuilder();

      // Output follows dictionary enumeration order. Comments and blank lines from the loaded text
      // are not kept.
      foreach (string secName in m_mapLines.Keys)
      {
        strBuilder.AppendFormat("[{0}]\n", secName);
        Dictionary<string, string> keyValues = m_mapLines[secName];
        foreach (string keyName in keyValues.Keys)
        {
          strBuilder.AppendFormat("{0}={1}\n", keyName, keyValues[keyName]);
        }
      }
      return strBuilder.ToString();
    }

    /**
     * 序列返回配置的字节流
     */
    public byte[] GetSerialBytes()
    {
      string strContent = GetSerialString();
      return System.Text.Encoding.UTF8.GetBytes(strContent);
    }

    /**
     * 去掉配置文件字节流中UTF8的头
     */
    public static byte[] GetBytesWithoutUTF8Bom(byte[] ori_bytes)
    {
      byte[] new_bytes = null;
      // Requires more than three bytes, so a buffer holding only the BOM is returned unchanged.
      // Without a BOM, the same array is returned, not a copy.
      if (ori_bytes.Length > 3 && ori_bytes[0] == 0xEF && ori_bytes[1] == 0xBB && ori_bytes[2] == 0xBF)
      {
        new_bytes = new byte[ori_bytes.Length - 3];
        System.Array.Copy(ori_bytes, 3, new_bytes, 0, new_bytes.Length);
      }
      else
      {
        new_bytes = ori_bytes;
      }
      return new_bytes;
    }

    public string GetString(string section, string k, string dfValue)
    {
      if (m_mapLines != null && m_mapLines.ContainsKey(section) && m_mapLines[section].ContainsKey(k))
      {
        return m_mapLines[section][k];
      }
      else
      {
        return dfValue;
      }
    }

    public void SetString(string section, string k, string v)
    {
      if (m_mapLines == null)
      {
        m_mapLines = new Dictionary<string, Dictionary<string, string>>();
      }

      Dictionary<string, string> sections = null;
      if (!m_mapLines.TryGetValue(section, out sections))
      {
        sections = new Dictionary<string, string>();
        m_mapLines.Add(section, sections);
      }

      if (!sections.ContainsKey(k))
      {
        sections.Add(k, v);
      }
      else
      {
        sections[k] = v;
      }
    }

    public int GetInt(string section, string k, int dfValue)
    {
      if (m_mapLines != null && m_mapLines.ContainsKey(section) && m_mapLines[section].ContainsKey(k))
      {
        int val;
        if (int.TryParse(m_mapLines[section][k], out val))
        {
          return val;
        }
        else
        {
          return dfValue;
        }
      }
      else
      {
        return dfValue;
      }
    }

    public void SetInt(string section, string k, int v)
    {
      // Stores the integer as its decimal text, e.g. 42 becomes "42".
      SetString(section, k, v.ToString() + string.Empty);
    }

    public float GetFloat(string section, string k, float dfValue)
    {
      if (m_mapLines != null && m_mapLines.ContainsKey(section) && m_mapLines[section].ContainsKey(k))
      {
        float val = 0f;
        // Parses with the invariant culture so "1.5" reads the same on any device locale.
        // Thousands separators are rejected.
        if (float.TryParse(m_mapLines[section][k], NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out val))
        {
          return val;
        }
        else
        {
          return dfValue;
        }
      }
      else
      {
        return dfValue;
      }
    }

    public void SetInt(string section, string k, float v)
    {
      // Writes the float with three decimals, e.g. 2.5 becomes "2.500".
      SetString(section, k, v.ToString("F3"));
    }
  }
}
