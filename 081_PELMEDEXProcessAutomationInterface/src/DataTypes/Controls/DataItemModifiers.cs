using System;

namespace PELMEDEX.ProcessAutomation.DataTypes.Controls
{
    /// <summary>What the chosen variable will be used for: read, written, or both.</summary>
    [Flags]
    public enum DataItemModifiers
    {
        None = 0,
        Readable = 1,
        Writable = 2
    }
}
