namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>A user's designer workspace on the server: its XML (the members it holds) and the computer holding its lock.</summary>
    public class WorkspaceItem
    {
        public WorkspaceItem(string userId, string xmlBlob, string lockedComputer)
        {
            UserId = userId;
            XmlBlob = xmlBlob;
            LockedComputer = lockedComputer;
        }

        public string UserId { get; private set; }
        public string XmlBlob { get; set; }
        public string LockedComputer { get; private set; }
    }
}
