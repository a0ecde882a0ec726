/*
 * Provides the designer's general images as shared static ImageContainer instances, one each for
 * application, process, state, task, data and script. Each is built once, from a name and a color,
 * before the class is first used.
 */
using System.Drawing;
using PELMEDEX.Client.Resources.BaseClasses;

namespace PELMEDEX.Client.Resources.ProcessAutomation
{
    /// <summary>The general images of the process-automation designer (placeholders, see ImageContainer).</summary>
    public static class General
    {
        public static readonly ImageContainer Application = new ImageContainer("Application", Color.SteelBlue);
        public static readonly ImageContainer Process = new ImageContainer("Process", Color.RoyalBlue);
        public static readonly ImageContainer State = new ImageContainer("State", Color.SeaGreen);
        public static readonly ImageContainer Task = new ImageContainer("Task", Color.DarkOrange);
        public static readonly ImageContainer Data = new ImageContainer("Data", Color.Goldenrod);
        public static readonly ImageContainer Script = new ImageContainer("Script", Color.SlateGray);
    }
}
