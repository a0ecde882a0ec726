using System;
using System.Globalization;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>
    /// A flow item of the server's catalog as the designer sees it: its names, versions (saved, checked in, published),
    /// lock and deleted state, and — when fetched by version — the XML of that version.
    /// </summary>
    public class FlowItem
    {
        internal FlowItem(ServerFlowItem item, byte[] xmlBlob)
        {
            FlowItemCategory category;
            Category = Enum.TryParse(item.Category, true, out category) ? category : FlowItemCategory.None;
            Id = item.Id;
            DisplayName = item.DisplayName ?? string.Empty;
            Description = item.Description ?? string.Empty;
            LockedUser = item.LockedUser ?? string.Empty;
            LockedComputer = item.LockedComputer ?? string.Empty;
            LockedDateUTC = item.LockedDateUTC;
            SavedVersion = item.SavedVersion ?? string.Empty;
            CheckedInVersion = item.CheckedInVersion ?? string.Empty;
            PublishedVersion = item.PublishedVersion ?? string.Empty;
            PublishedActive = item.PublishedActive;
            IsDeleted = item.IsDeleted;
            LastChangedUser = item.LastChangedUser ?? string.Empty;
            LastChangedComputer = item.LastChangedComputer ?? string.Empty;
            XmlBlob = xmlBlob;
        }

        public FlowItemCategory Category { get; private set; }
        public string Id { get; private set; }
        public string DisplayName { get; private set; }
        public string Description { get; private set; }
        public string LockedUser { get; private set; }
        public string LockedComputer { get; private set; }
        public DateTime LockedDateUTC { get; private set; }
        public string SavedVersion { get; private set; }
        public string CheckedInVersion { get; private set; }
        public string PublishedVersion { get; private set; }
        public bool PublishedActive { get; private set; }
        public bool IsPublished { get { return !string.IsNullOrEmpty(PublishedVersion); } }
        public bool IsDeleted { get; private set; }
        public string LastChangedUser { get; private set; }
        public string LastChangedComputer { get; private set; }
        /// <summary>The XML of the version fetched (null in catalog lists).</summary>
        public byte[] XmlBlob { get; private set; }

        /// <summary>A copy of the item (the copy can be kept while the catalog changes).</summary>
        public FlowItem Clone()
        {
            return (FlowItem)MemberwiseClone();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} '{1}' ({2}) saved={3} checkedIn={4} published={5}{6}",
                Category, DisplayName, Id, SavedVersion, CheckedInVersion, PublishedVersion, IsDeleted ? " deleted" : string.Empty);
        }
    }
}
