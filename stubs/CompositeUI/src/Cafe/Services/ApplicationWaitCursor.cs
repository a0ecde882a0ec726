// Stand-in for PELMEDEX.Cafe.Interface.Services.ApplicationWaitCursor of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
using System;
using System.Windows.Forms;

namespace PELMEDEX.Cafe.Interface.Services
{
    /// <summary>Shows the wait cursor over the application until disposed (nested uses keep it until the outermost ends).</summary>
    public sealed class ApplicationWaitCursor : IDisposable
    {
        [ThreadStatic]
        private static int _depth;
        private bool _disposed;

        public ApplicationWaitCursor()
        {
            _depth++;
            System.Windows.Forms.Application.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                if (--_depth == 0)
                {
                    System.Windows.Forms.Application.UseWaitCursor = false;
                    Cursor.Current = Cursors.Default;
                }
            }
        }
    }
}
