using System.Collections.Generic;

namespace PELMEDEX.Client.Common.UI.DynamicGridView
{
    /// <summary>A named part of a view with its filters.</summary>
    public class Subview
    {
        public Subview(string name) { Name = name; }
        public string Name { get; private set; }
        public List<SubviewFilter> Filters { get; } = new List<SubviewFilter>();
    }
}
