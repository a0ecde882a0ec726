/*
 * Lazily loads the 16-pixel response management icon from an embedded resource into a static field
 * under syncRoot, so concurrent first calls load it only once. A missing resource leaves the field
 * null, and the load is retried on the next access.
 */
using System.Drawing;

namespace PELMEDEX.ThinClient.Resources
{
    public class ResponseManagementIcons
    {
        #region Private Fields...

        private static readonly object syncRoot = new object();
        private static Icon _iconResponseManagement;

        #endregion

        #region Public Properties...

        public static Icon ResponseManagement16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconResponseManagement == null)
                    {
                        _iconResponseManagement = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.ResponseManagement.ico", 16);
                    }

                    return _iconResponseManagement;
                }
            }
        }

        #endregion
    }
}
