using System;
using System.Collections.Generic;
using System.IO;


namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Wraps native file system access.
    /// </summary>
    public class FileSystem : IFileSystem
    {
        #region IFileSystem Members

        /// <summary>
        /// Gets the files at the given path.
        /// </summary>
        /// <param name="path">The search path.</param>
        /// <returns>An enumeration of file paths including file names.</returns>
        public IEnumerable<string> GetFiles(string path)
        {
            return GetFiles(path, "*");
        }

        /// <summary>
        /// Gets the files at the given path that match the search pattern.
        /// </summary>
        /// <param name="path">The search path.</param>
        /// <param name="searchPattern">The search pattern to match.</param>
        /// <returns>An enumeration of file paths including file names.</returns>
        public IEnumerable<string> GetFiles(string path, string searchPattern)
        {
            try
            {
                // Returns full paths; the search pattern applies to file names only, not
                // subfolders.
                return Directory.GetFiles(path, searchPattern);
            }
            catch (DirectoryNotFoundException dirNotFoundException)
            {
                TraceTopics.Core.status("Attempted to retrieve files from an invalid directory. Path: {}, SearchPattern: {}, Exception Message: {}", 
                    path, searchPattern, dirNotFoundException.Message);
            }

            // A missing directory gives an empty array; other IO errors still throw to the caller.
            return new string[0];
        }

        /// <summary>
        /// Tests if the given file exists at the specified path.
        /// </summary>
        /// <param name="path">The path to test for the file.</param>
        /// <returns>True if the file exists, otherwise false.</returns>
        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Tests if the given directory exists at the specified path.
        /// </summary>
        /// <param name="path">The path to test for the directory.</param>
        /// <returns>True if the directory exists, otherwise false.</returns>
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        #endregion
    }
}
