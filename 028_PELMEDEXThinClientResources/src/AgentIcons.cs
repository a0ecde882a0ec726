/*
 * Lazily loads the 16-pixel agent activation icon from an embedded resource into a static field,
 * holding syncRoot so concurrent first calls load it only once. A missing resource leaves the
 * field null, and the load is retried on the next access.
 */
using System.Drawing;

namespace PELMEDEX.ThinClient.Resources
{
    public class AgentIcons
    {
        #region Private Fields...

        private static readonly object syncRoot = new object();
        private static Icon _iconAgentActivation;

        #endregion

        #region Public Properties...

        public static Icon AgentActivation16
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconAgentActivation == null)
                    {
                        _iconAgentActivation = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.AgentActivation.ico", 16);
                    }

                    return _iconAgentActivation;
                }
            }
        }

        #endregion
    }
}
