using System.Collections.Generic;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>A named screen pop that an add-in registers with <see cref="IScreenPopService"/>.</summary>
    public interface IScreenPop
    {
        string Name { get; }
        IEnumerable<string> AdditionalAttributes { get; }
        void Pop(IDictionary<string, string> attributes);
    }
}
