using System.Drawing;
using PELMEDEX.Client.Resources.BaseClasses;

namespace PELMEDEX.Client.Resources.ProcessAutomation
{
    /// <summary>The data-type images of the process-automation designer (placeholders, see ImageContainer).</summary>
    public static class DataTypes
    {
        public static readonly ImageContainer CustomDataType = new ImageContainer("CustomDataType", Color.MediumPurple);
    }
}
