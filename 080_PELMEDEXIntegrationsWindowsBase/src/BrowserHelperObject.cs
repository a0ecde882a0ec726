using System;
using Microsoft.Win32;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>
    /// An add-in the browser loads into each of its windows: the browser gives it the window through
    /// IObjectWithSite.SetSite and takes it back with a null site. Registration lists the class among the
    /// browser's helper objects.
    /// </summary>
    public abstract class BrowserHelperObject : IObjectWithSite
    {
        /// <summary>The browser's list of helper objects (per user).</summary>
        public const string BHO_REGISTRY_KEY = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects";

        private SHDocVw.WebBrowser m_Browser;

        /// <summary>The browser window this object serves, or null.</summary>
        protected SHDocVw.WebBrowser Browser
        {
            get { return m_Browser; }
        }

        /// <summary>True while the object has a browser window.</summary>
        public bool IsBrowserValid
        {
            get { return m_Browser != null; }
        }

        public void SetSite(object pUnkSite)
        {
            SHDocVw.WebBrowser old = m_Browser;
            m_Browser = pUnkSite as SHDocVw.WebBrowser;
            if (m_Browser != null)
            {
                BrowserChanged(old);
            }
            else
            {
                BrowserCleared(old);
                Cleanup();
            }
        }

        public void GetSite(ref Guid riid, out object ppvSite)
        {
            ppvSite = m_Browser;
        }

        /// <summary>A browser window was given (OldBrowser: the one before, or null).</summary>
        protected virtual void BrowserChanged(SHDocVw.WebBrowser OldBrowser)
        {
        }

        /// <summary>The browser took its window back.</summary>
        protected virtual void BrowserCleared(SHDocVw.WebBrowser OldBrowser)
        {
        }

        /// <summary>Frees what the object made for its window.</summary>
        public virtual void Cleanup()
        {
        }

        public static void RegisterBrowserHelperObjectImpl(Type t)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(BHO_REGISTRY_KEY + @"\" + t.GUID.ToString("B")))
            {
                key.SetValue(null, t.FullName);
                key.SetValue("NoExplorer", 1);
            }
            BaseTraceTopics.IntegrationsBase.note("Registered browser helper object {}", t.FullName);
        }

        public static void UnregisterBrowserHelperObjectImpl(Type t)
        {
            Registry.CurrentUser.DeleteSubKeyTree(BHO_REGISTRY_KEY + @"\" + t.GUID.ToString("B"), false);
            BaseTraceTopics.IntegrationsBase.note("Unregistered browser helper object {}", t.FullName);
        }
    }
}
