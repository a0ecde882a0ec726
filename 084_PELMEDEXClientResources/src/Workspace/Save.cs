/*
 * Hands out one static ImageContainer, built from the name "Save" and navy, as an Icon and as
 * Image16. The container is created once, before either property is first read.
 */
using System.Drawing;
using PELMEDEX.Client.Resources.BaseClasses;

namespace PELMEDEX.Client.Resources.ProcessAutomation.Workspace
{
    /// <summary>The workspace's "Save" image (a placeholder, see ImageContainer).</summary>
    public static class Save
    {
        private static readonly ImageContainer _image = new ImageContainer("Save", Color.Navy);

        public static Icon Icon { get { return _image.Icon; } }

        public static Image Image16 { get { return _image.Image16; } }
    }
}
