// Stand-in for the vendor client SDK (PELMEDEX.IceLib): DirectoryMetadataCategory.
namespace PELMEDEX.IceLib.Directories
{
    public enum DirectoryMetadataCategory { Shared, Custom, SpeedDial, Private, Agent, Quick, Favorites, Internal, ContactDirectory, UserPersonal, Group, Company, General, Speed, StationGroup, Workgroup, GroupAndProfile }
}
