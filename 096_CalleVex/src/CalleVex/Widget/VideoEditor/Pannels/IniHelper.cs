using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// Writes the keys of an INI file (the render project that the storyboard hands to the
    /// encoder module): a key is set in place in its [section], a new key goes at the end of
    /// its section, and a new section at the end of the file.
    /// </summary>
    public class IniHelper
    {
        private readonly string path;

        public IniHelper(string iniPath)
        {
            path = iniPath;
        }

        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.Default)) : new List<string>();
            string header = "[" + section + "]";
            int start = lines.FindIndex(l => string.Equals(l.Trim(), header, System.StringComparison.OrdinalIgnoreCase));
            if (start < 0)
            {
                lines.Add(header);
                lines.Add(key + "=" + value);
            }
            else
            {
                int end = start + 1;
                while (end < lines.Count && !lines[end].TrimStart().StartsWith("["))
                    end++;
                int found = -1;
                for (int i = start + 1; i < end; i++)
                {
                    int eq = lines[i].IndexOf('=');
                    if (eq > 0 && string.Equals(lines[i].Substring(0, eq).Trim(), key, System.StringComparison.OrdinalIgnoreCase))
                    {
                        found = i;
                        break;
                    }
                }
                if (found >= 0)
                    lines[found] = key + "=" + value;
                else
                    lines.Insert(end, key + "=" + value);
            }
            File.WriteAllLines(path, lines.ToArray(), Encoding.Default);
        }
    }
}
