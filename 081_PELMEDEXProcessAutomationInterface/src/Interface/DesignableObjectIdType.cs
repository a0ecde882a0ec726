namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>How a new designable object gets its id.</summary>
    public enum DesignableObjectIdType
    {
        /// <summary>A new GUID.</summary>
        Guid,
        /// <summary>A flow-item id ("FI-" and a GUID) as the catalog stores it.</summary>
        FlowItem,
        /// <summary>A state id ("ST-" and a GUID).</summary>
        STATE,
        /// <summary>A reference to another object: the id is the referenced object's id.</summary>
        Reference
    }
}
