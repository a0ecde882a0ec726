using System.Drawing;

namespace PELMEDEX.ThinClient.ResponseManagement.Properties
{
    /// <summary>
    /// Menu images of the response library (blank 16x16 placeholders).
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap TextMessage16x16 { get { return new Bitmap(16, 16); } }
        internal static Bitmap URL16x16 { get { return new Bitmap(16, 16); } }
        internal static Bitmap File16x16 { get { return new Bitmap(16, 16); } }
    }
}
