/*
 * INI 文件读写（DcmPrintServer.ini、DcmPrintServer.key、DcmPrintServer.db）。
 * 文件按 UTF-16 LE 带 BOM 保存，不存在时写入即按此编码创建；节名、键名不区分大小写，
 * 值去掉首尾空白和成对引号，与 Windows 的 GetPrivateProfileString / WritePrivateProfileString 一致。
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PrintServer.Utility
{
    public class IniClass
    {
        /// <summary>
        /// 同一进程内各线程对 INI 文件的读写互斥
        /// </summary>
        private static readonly object fileLock = new object();

        private string path;

        public IniClass(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// 读取字符串，节或键不存在时返回默认值
        /// </summary>
        public string GetString(string section, string key, string defaultValue)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                int s = FindSection(lines, section);
                int k = s < 0 ? -1 : FindKey(lines, s, key);
                if (k < 0)
                {
                    return defaultValue == null ? string.Empty : defaultValue.TrimEnd();
                }
                string line = lines[k];
                return Unquote(line.Substring(line.IndexOf('=') + 1).Trim());
            }
        }

        /// <summary>
        /// 读取整数，不是整数时返回默认值
        /// </summary>
        public int GetInt32(string section, string key, int defaultValue)
        {
            int value;
            if (int.TryParse(GetString(section, key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// 读取小数（小数点为“.”），不是数字时返回默认值
        /// </summary>
        public double GetDouble(string section, string key, double defaultValue)
        {
            double value;
            if (double.TryParse(GetString(section, key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// 节内全部键名，节不存在时为空
        /// </summary>
        public string[] GetKeyNames(string section)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                List<string> keys = new List<string>();
                int s = FindSection(lines, section);
                if (s >= 0)
                {
                    for (int i = s + 1; i < lines.Count && !IsSection(lines[i]); i++)
                    {
                        string name = KeyName(lines[i]);
                        if (name != null)
                        {
                            keys.Add(name);
                        }
                    }
                }
                return keys.ToArray();
            }
        }

        public void WriteValue(string section, string key, int value)
        {
            WriteValue(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteValue(string section, string key, double value)
        {
            WriteValue(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// 写入键值：已有的键替换，没有的键加在节末尾，没有的节加在文件末尾，其它内容不变
        /// </summary>
        public void WriteValue(string section, string key, string value)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                string line = key + "=" + value;
                int s = FindSection(lines, section);
                if (s < 0)
                {
                    if (lines.Count > 0 && lines[lines.Count - 1].Trim() != string.Empty)
                    {
                        lines.Add(string.Empty);
                    }
                    lines.Add("[" + section + "]");
                    lines.Add(line);
                }
                else
                {
                    int k = FindKey(lines, s, key);
                    if (k >= 0)
                    {
                        lines[k] = line;
                    }
                    else
                    {
                        // 插在节内最后一个非空行之后
                        int last = s;
                        for (int i = s + 1; i < lines.Count && !IsSection(lines[i]); i++)
                        {
                            if (lines[i].Trim() != string.Empty)
                            {
                                last = i;
                            }
                        }
                        lines.Insert(last + 1, line);
                    }
                }
                File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n", Encoding.Unicode);
            }
        }

        private List<string> ReadLines()
        {
            List<string> lines = new List<string>();
            if (!File.Exists(path))
            {
                return lines;
            }
            using (StreamReader reader = new StreamReader(path, Encoding.Default, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }

        private static bool IsSection(string line)
        {
            string t = line.Trim();
            return t.StartsWith("[") && t.IndexOf(']') > 0;
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (IsSection(lines[i]))
                {
                    string t = lines[i].Trim();
                    string name = t.Substring(1, t.IndexOf(']') - 1).Trim();
                    if (string.Equals(name, section.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        private static int FindKey(List<string> lines, int sectionLine, string key)
        {
            for (int i = sectionLine + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                string name = KeyName(lines[i]);
                if (name != null && string.Equals(name, key.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 键名；空行、注释行和没有“=”的行返回 null
        /// </summary>
        private static string KeyName(string line)
        {
            string t = line.Trim();
            int eq = t.IndexOf('=');
            if (t.StartsWith(";") || eq <= 0)
            {
                return null;
            }
            return t.Substring(0, eq).Trim();
        }

        private static string Unquote(string value)
        {
            if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
            {
                return value.Substring(1, value.Length - 2);
            }
            return value;
        }
    }
}
