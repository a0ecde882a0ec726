// Stand-in for the third-party Skybound.VisualStyles library: a scope in which Windows Forms draws with visual styles.
using System;
using System.Windows.Forms;

namespace Skybound.VisualStyles
{
    public sealed class VisualStyleContext : IDisposable
    {
        private VisualStyleContext() { }

        /// <summary>Turns visual styles on for the forms created inside the scope.</summary>
        public static VisualStyleContext Create()
        {
            Application.EnableVisualStyles();
            return new VisualStyleContext();
        }

        public void Dispose() { }
    }
}
