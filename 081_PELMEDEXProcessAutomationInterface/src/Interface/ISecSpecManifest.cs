using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The security specifications a flow item needs (rights names).</summary>
    public interface ISecSpecManifest
    {
        IList<string> Rights { get; }
    }
}
