/*
 * Reads and writes key=value lines inside [section] blocks of a UTF-8 file. Every call reloads the
 * whole file, and one lock serializes all reads and writes in this process. Section and key names
 * match regardless of case, and lines starting with ; are skipped. The typed getters wrap
 * GetString and fall back to the default when a key is missing or cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AlandCommon
{
    /// <summary>
    /// ini 文件读写（[section] 与 key=value 行）
    /// </summary>
    public static class IniFileHelper
    {
        private static readonly object locker = new object();

        public static string GetString(string section, string key, string def, string file)
        {
            lock (locker)
            {
                // A blank path or a missing file returns the default.
                if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
                {
                    return def;
                }
                string current = null;
                foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string line = raw.Trim();
                    // Lines before the first header belong to no section and are never matched.
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        current = line.Substring(1, line.Length - 2).Trim();
                    }
                    else if (section.Equals(current, StringComparison.OrdinalIgnoreCase) && !line.StartsWith(";") && line.Contains("="))
                    {
                        int i = line.IndexOf('=');
                        // The first matching key wins, and its value is trimmed, so "Port = 9600 "
                        // gives "9600".
                        if (key.Equals(line.Substring(0, i).Trim(), StringComparison.OrdinalIgnoreCase))
                        {
                            return line.Substring(i + 1).Trim();
                        }
                    }
                }
                return def;
            }
        }

        public static int GetInt(string section, string key, int def, string file)
        {
            // Passing null as the inner default makes a missing key fail TryParse and return def.
            return int.TryParse(GetString(section, key, null, file), out int v) ? v : def;
        }

        public static bool GetBool(string section, string key, bool def, string file)
        {
            string v = GetString(section, key, null, file);
            // "1" and "0" are checked first, matching what WriteBool stores; "true" and "false" in
            // any case also parse.
            if (v == "1" || v == "0")
            {
                return v == "1";
            }
            return bool.TryParse(v, out bool b) ? b : def;
        }

        public static void WriteString(string section, string key, string value, string file)
        {
            lock (locker)
            {
                List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file, Encoding.UTF8)) : new List<string>();
                string current = null;
                int sectionEnd = -1;
                for (int n = 0; n < lines.Count; n++)
                {
                    string line = lines[n].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        current = line.Substring(1, line.Length - 2).Trim();
                        continue;
                    }
                    if (!section.Equals(current, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // Tracks the line after the last line seen in the section, so a new key lands
                    // at the end of that section.
                    sectionEnd = n + 1;
                    int i = line.IndexOf('=');
                    if (i > 0 && !line.StartsWith(";") && key.Equals(line.Substring(0, i).Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        // The line is rewritten as key=value without its original spacing, and the
                        // whole file is saved.
                        lines[n] = key + "=" + value;
                        File.WriteAllLines(file, lines, Encoding.UTF8);
                        return;
                    }
                }
                if (sectionEnd < 0)
                {
                    // An empty section header is found here, so the key goes right after it. A
                    // missing header is appended at the end of the file.
                    int header = lines.FindIndex(l => l.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));
                    if (header < 0)
                    {
                        lines.Add("[" + section + "]");
                        header = lines.Count - 1;
                    }
                    sectionEnd = header + 1;
                }
                // Example: for the lines "[A]", "x=1", "[B]" and a new key y in section A,
                // sectionEnd is 2, so the new line goes before [B].
                lines.Insert(sectionEnd, key + "=" + value);
                File.WriteAllLines(file, lines, Encoding.UTF8);
            }
        }

        public static void WriteInt(string section, string key, int value, string file)
        {
            WriteString(section, key, value.ToString(), file);
        }

        public static void WriteBool(string section, string key, bool value, string file)
        {
            WriteString(section, key, value ? "1" : "0", file);
        }
    }
}
