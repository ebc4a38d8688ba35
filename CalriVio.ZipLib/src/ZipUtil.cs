using System;
using System.IO;
using System.IO.Compression;

namespace CalriVio.ZipLib
{
    /// <summary>
    /// Packs and unpacks the page packages (a page file with its Data folder) through the
    /// framework's System.IO.Compression.
    /// </summary>
    public static class ZipUtil
    {
        /// <summary>
        /// Writes zipPathAndFile anew, holding the given files and folders (with all they contain)
        /// under their paths relative to inputFolder.
        /// </summary>
        public static void ZipFiles(string inputFolder, string[] items, string zipPathAndFile)
        {
            if (File.Exists(zipPathAndFile))
                File.Delete(zipPathAndFile);
            using (ZipArchive zip = ZipFile.Open(zipPathAndFile, ZipArchiveMode.Create))
            {
                foreach (string item in items)
                {
                    string path = Path.Combine(inputFolder, item);
                    string[] files = Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories) : new string[] { path };
                    foreach (string file in files)
                    {
                        string entry = file.Substring(inputFolder.TrimEnd(Path.DirectorySeparatorChar).Length + 1);
                        zip.CreateEntryFromFile(file, entry.Replace(Path.DirectorySeparatorChar, '/'));
                    }
                }
            }
        }

        /// <summary>
        /// Unpacks the entries matching fileFilter (a file-name pattern such as "*ispg"; null for
        /// all) into outputFolder, replacing what is there, and deletes the zip when asked. The
        /// framework's zip reads no encrypted entries, so password must be null.
        /// </summary>
        public static void UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile, string fileFilter)
        {
            using (ZipArchive zip = ZipFile.OpenRead(zipPathAndFile))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string name = entry.FullName.Replace('\\', '/');
                    if (name.EndsWith("/"))
                        continue;
                    if (fileFilter != null && !Matches(Path.GetFileName(name), fileFilter))
                        continue;
                    string target = Path.Combine(outputFolder, name.Replace('/', Path.DirectorySeparatorChar));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
            if (deleteZipFile)
                File.Delete(zipPathAndFile);
        }

        private static bool Matches(string fileName, string pattern)
        {
            string regex = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(fileName, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
    }
}
