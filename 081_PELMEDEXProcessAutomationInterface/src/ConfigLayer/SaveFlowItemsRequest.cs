namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>Saves flow items: a new version (its XML), or new updatable data (name, description, active).</summary>
    public class SaveFlowItemsRequest : FlowItemsRequest<object>
    {
        public void AddFlowItem(FlowItemCategory category, string id, byte[] xml)
        {
            base.AddFlowItem(category, id, xml);
        }

        public void AddFlowItem(FlowItemCategory category, string id, UpdatableFlowItemData data)
        {
            base.AddFlowItem(category, id, data);
        }
    }
}
