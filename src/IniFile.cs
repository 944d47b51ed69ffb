using System;
using System.IO;

namespace IslandTempleHeist
{
    /// <summary>
    /// Reads the script's settings from a plain ini file. Every Read reads the file again, so a
    /// changed file is seen by the next Read. A missing file, section or key reads as "".
    /// </summary>
    public class IniFile
    {
        private string path;
        /// <summary>
        /// The path is relative to the game folder, the working directory.
        /// </summary>
        public IniFile(string iniPath)
        {
            path = iniPath;
        }
        /// <summary>
        /// Section and key names match ignoring case, as Windows ini files do. The value is
        /// returned trimmed, with its case as written.
        /// </summary>
        public string Read(string key, string section)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            string currentsection = null;
            foreach (var rawline in File.ReadAllLines(path))
            {
                var line = rawline.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    currentsection = line.Substring(1, line.Length - 2).Trim();
                }
                else if (string.Equals(currentsection, section, StringComparison.OrdinalIgnoreCase))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(equals + 1).Trim();
                    }
                }
            }
            return "";
        }
    }
}
