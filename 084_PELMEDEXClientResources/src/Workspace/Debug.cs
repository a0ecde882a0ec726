/*
 * Exposes the workspace Debug image through Icon and Image16, both read from one private
 * ImageContainer built from a name and a color.
 */
using System.Drawing;
using PELMEDEX.Client.Resources.BaseClasses;

namespace PELMEDEX.Client.Resources.ProcessAutomation.Workspace
{
    /// <summary>The workspace's "Debug" image (a placeholder, see ImageContainer).</summary>
    public static class Debug
    {
        /// <summary>
        /// Built once for the type; every property read goes to this one container.
        /// </summary>
        private static readonly ImageContainer _image = new ImageContainer("Debug", Color.Crimson);

        public static Icon Icon { get { return _image.Icon; } }

        public static Image Image16 { get { return _image.Image16; } }
    }
}
