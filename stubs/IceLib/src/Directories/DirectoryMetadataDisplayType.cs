// Stand-in for the vendor client SDK (PELMEDEX.IceLib): how a directory's contacts are shown (a tracker directory's contacts carry tracker data).
namespace PELMEDEX.IceLib.Directories
{
    public enum DirectoryMetadataDisplayType { Standard, Tracker }
}
