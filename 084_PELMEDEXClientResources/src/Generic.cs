/*
 * Provides the shared Add, Delete, MoveUp and MoveDown command images as static ImageContainer
 * instances, each built once from a name and a color.
 */
using System.Drawing;
using PELMEDEX.Client.Resources.BaseClasses;

namespace PELMEDEX.Client.Resources
{
    /// <summary>The product's generic command images (placeholders, see ImageContainer).</summary>
    public static class Generic
    {
        public static readonly ImageContainer Add = new ImageContainer("Add", Color.SeaGreen);
        public static readonly ImageContainer Delete = new ImageContainer("Delete", Color.Firebrick);
        public static readonly ImageContainer MoveUp = new ImageContainer("MoveUp", Color.SteelBlue);
        public static readonly ImageContainer MoveDown = new ImageContainer("MoveDown", Color.SlateBlue);
    }
}
