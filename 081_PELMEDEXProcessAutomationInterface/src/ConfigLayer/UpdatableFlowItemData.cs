namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>The parts of a flow item that change without a new version: name, description, and whether its published version runs.</summary>
    public class UpdatableFlowItemData
    {
        public UpdatableFlowItemData(FlowItem item)
        {
            DisplayName = item.DisplayName;
            Description = item.Description;
            PublishedActive = item.PublishedActive;
        }

        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool PublishedActive { get; set; }
    }
}
