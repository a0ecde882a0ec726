/*
 * Lists files under a path, optionally filtered by a search pattern, and checks separately whether
 * a file or a directory exists.
 */
using System.Collections.Generic;
namespace PELMEDEX.ThinClient
{
    public interface IFileSystem
    {
        IEnumerable<string> GetFiles(string path);
        IEnumerable<string> GetFiles(string path, string searchPattern);
        bool FileExists(string path);
        bool DirectoryExists(string path);
    }
}
