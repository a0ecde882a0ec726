/*
 * Lazily loads the settings icon from an embedded resource under syncRoot and caches it in a
 * static field. It uses the loader overload without a size, so the icon's default size is used. A
 * missing resource returns null and is retried on the next call.
 */
using System.Drawing;

namespace PELMEDEX.ThinClient.Resources
{
    public class ClientConfigurationIcons
    {
        #region Private Fields...

        private static readonly object syncRoot = new object();
        private static Icon _iconSettingsMain;

        #endregion

        #region Public Properties...

        public static Icon SettingsMain
        {
            get
            {
                lock (syncRoot)
                {
                    if (_iconSettingsMain == null)
                    {
                        _iconSettingsMain = ImageHelper.LoadIconFromRes("PELMEDEX.ThinClient.Resources.settingsmain.ico");
                    }

                    return _iconSettingsMain;
                }
            }
        }

        #endregion
    }
}
