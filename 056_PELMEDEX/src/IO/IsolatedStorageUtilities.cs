using System.IO;
using System.IO.IsolatedStorage;

namespace PELMEDEX.IO
{
    public static class IsolatedStorageUtilities
    {
        /// <summary>Opens a file of the user's isolated storage for this assembly.</summary>
        public static IsolatedStorageFileStream GetIsolatedStorageFileStream(string fileName, FileMode mode)
        {
            return new IsolatedStorageFileStream(fileName, mode, IsolatedStorageFile.GetUserStoreForAssembly());
        }
    }
}
