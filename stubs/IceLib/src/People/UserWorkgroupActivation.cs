// Stand-in for the vendor client SDK (PELMEDEX.IceLib): whether the session user is active in a workgroup.
namespace PELMEDEX.IceLib.People
{
    public class UserWorkgroupActivation
    {
        public UserWorkgroupActivation(string workgroup, bool isActive) { Workgroup = workgroup; IsActive = isActive; }
        public string Workgroup { get; private set; }
        public bool IsActive { get; private set; }
    }
}
