// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what can change in a workgroup activation.
namespace PELMEDEX.IceLib.People
{
    public enum UserWorkgroupActivationProperty { IsActive }
}
