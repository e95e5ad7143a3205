using System;
using System.IO;

namespace MileRa.Utility
{
    public static class PathUtil
    {
        /// <summary>
        /// アプリケーションのデータフォルダ (%APPDATA%\MileRa)。無ければ作る。
        /// </summary>
        public static string GetAppDataDir()
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MileRa");
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// データフォルダ内のファイルのパス。GetAppDataDir() + "\\" + fileName と同じファイルを指す。
        /// </summary>
        public static string CombineApplicationPath(string fileName)
        {
            return Path.Combine(GetAppDataDir(), fileName);
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public static void CreateFile(string path)
        {
            File.Create(path).Close();
        }
    }
}
