using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GallaDex.TrackAndTrainFramework
{
    /// <summary>
    /// The saved-tracks store: one file a name, with no extension, in Application.persistentDataPath.
    /// </summary>
    public static class CommonStaticData
    {
        /* a switch on the track, with its state and its station panel tile */
        public struct RotateRailSwitchData
        {
            public BBRotateRailSwitch bBRotateRailSwitchScript;
            public BBRotateRailSwitch.SwitchState switchState;
            public int positionIdx;
        }

        private static string filePath(string name) {
            return Path.Combine(Application.persistentDataPath, name);
        }

        /* full paths of every file in the folder, sorted */
        public static string[] getAllDirFiles() {
            string[] allFiles = Directory.GetFiles(Application.persistentDataPath);
            System.Array.Sort(allFiles, System.StringComparer.Ordinal);
            return allFiles;
        }

        public static bool _fileExists(string name) {
            return File.Exists(filePath(name));
        }

        public static List<string> getStringList(string name) {
            return new List<string>(File.ReadAllLines(filePath(name)));
        }

        public static void saveStringList(List<string> list, string name) {
            File.WriteAllLines(filePath(name), list);
        }

        public static void saveStringToFile(string name, string text) {
            File.WriteAllText(filePath(name), text);
        }

        public static string readOneLineFromFile(string name) {
            using (StreamReader reader = new StreamReader(filePath(name))) {
                return reader.ReadLine() ?? string.Empty;
            }
        }

        public static void deleteFile(string name) {
            File.Delete(filePath(name));
        }

        /* the text between the first open and the next close: "base(12)#x" gives "12" */
        public static string getValueBetweenChar(char open, char close, string text) {
            int start = text.IndexOf(open) + 1;
            return text.Substring(start, text.IndexOf(close, start) - start);
        }
    }
}
