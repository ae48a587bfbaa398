// Stand-in for Unity's PlayerPrefs: kept in playerprefs.txt in the working folder (key=value lines),
// read on first use and written on each set, so they last between runs as on a device.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";
        private static Dictionary<string, int> prefs;

        private static Dictionary<string, int> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int i = line.LastIndexOf('=');
                            int v;
                            if (i > 0 && int.TryParse(line.Substring(i + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                            {
                                prefs[line.Substring(0, i)] = v;
                            }
                        }
                    }
                }
                return prefs;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Prefs.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            var lines = new List<string>();
            foreach (var kv in prefs)
            {
                lines.Add(kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FileName, lines);
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, int>();
            File.Delete(FileName);
        }

        // Forgets the loaded copy only (as a restart would); the file stays.
        internal static void ResetStatics()
        {
            prefs = null;
        }
    }
}
