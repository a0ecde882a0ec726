using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>A list of variable ids worked out from the design (written to the flow's XML for the runtime, never read back).</summary>
    public class NonDeserializableManifestList : Collection<string>
    {
    }
}
