using System;

[assembly: PELMEDEX.InteractionClient.AddIn.AddInVersion("1.0")]

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>The add-in API version an assembly was built against; the client loads only add-ins of its own version.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AddInVersionAttribute : Attribute
    {
        public AddInVersionAttribute(string version) { Version = new Version(version); }

        public Version Version { get; private set; }
    }
}
