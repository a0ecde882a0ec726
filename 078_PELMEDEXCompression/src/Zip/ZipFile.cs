using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace PELMEDEX.Compression.Zip
{
    /// <summary>
    /// A zip archive at a path: files added with <see cref="AddFile"/> are written when <see cref="Save"/> is called.
    /// Entries already in an existing archive are kept.
    /// </summary>
    public class ZipFile
    {
        private readonly string m_FileName;
        private readonly List<KeyValuePair<string, string>> m_Pending = new List<KeyValuePair<string, string>>();

        public ZipFile(string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            m_FileName = fileName;
        }

        /// <summary>The path of the archive.</summary>
        public string Name { get { return m_FileName; } }

        /// <summary>Adds a file under the folder <paramref name="directoryPathInArchive"/> of the archive (empty: the root).</summary>
        public void AddFile(string fileName, string directoryPathInArchive)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException("The file to add to the zip archive does not exist.", fileName);
            string folder = (directoryPathInArchive ?? String.Empty).Replace('\\', '/').Trim('/');
            string entry = folder.Length == 0 ? Path.GetFileName(fileName) : folder + "/" + Path.GetFileName(fileName);
            m_Pending.Add(new KeyValuePair<string, string>(fileName, entry));
        }

        /// <summary>Writes the added files into the archive, creating it if it does not exist.</summary>
        public void Save()
        {
            using (ZipArchive archive = System.IO.Compression.ZipFile.Open(m_FileName, File.Exists(m_FileName) ? ZipArchiveMode.Update : ZipArchiveMode.Create))
            {
                foreach (KeyValuePair<string, string> file in m_Pending)
                {
                    ZipArchiveEntry old = archive.Mode == ZipArchiveMode.Update ? archive.GetEntry(file.Value) : null;
                    if (old != null) old.Delete();
                    archive.CreateEntryFromFile(file.Key, file.Value, CompressionLevel.Optimal);
                }
            }
            m_Pending.Clear();
        }
    }
}
