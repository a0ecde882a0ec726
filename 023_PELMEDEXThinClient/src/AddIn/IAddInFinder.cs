/*
 * Maps a single path string to an array of strings.
 */
namespace PELMEDEX.ThinClient.AddIn
{
    public interface IAddInFinder
    {
        string[] Find(string path);
    }
}
