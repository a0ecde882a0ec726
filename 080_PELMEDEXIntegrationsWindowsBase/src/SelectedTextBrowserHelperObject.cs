using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>
    /// A browser helper object that follows the text the user selects on the page. While it has a browser
    /// window it reads the page's selection every quarter second (on the thread of the derived class's
    /// synchronization object) and reports it: selected, changed, still selected, cleared, with the
    /// selection's corners on the screen and whether the mouse is over it.
    /// </summary>
    public abstract class SelectedTextBrowserHelperObject : BrowserHelperObject
    {
        private static ContextAttribute_Int32 s_BHOAttribute = new ContextAttribute_Int32("BHO", "Browser helper object", "{}");

        private System.Timers.Timer m_Timer;
        private string m_LastSelection;

        /// <summary>The object the selection checks run on (a window of the helper object's UI thread).</summary>
        protected abstract void GetSelectedTextSynchronizationObject(ref ISynchronizeInvoke SyncObj);

        /// <summary>True keeps the selection "under the mouse" although the mouse left it (for example for a popup over it).</summary>
        protected virtual bool CancelMouseNoLongerOverSelectedText()
        {
            return false;
        }

        /// <summary>Traces of this helper object carry its id.</summary>
        public ContextAttributeTracer GetClientBHOContextTracer()
        {
            return s_BHOAttribute.create(GetHashCode());
        }

        protected override void BrowserChanged(SHDocVw.WebBrowser OldBrowser)
        {
            base.BrowserChanged(OldBrowser);
            ISynchronizeInvoke sync = null;
            GetSelectedTextSynchronizationObject(ref sync);
            StopChecking();
            m_LastSelection = null;
            m_Timer = new System.Timers.Timer(250);
            m_Timer.SynchronizingObject = sync;
            m_Timer.AutoReset = true;
            m_Timer.Elapsed += delegate { CheckSelection(); };
            m_Timer.Start();
        }

        protected override void BrowserCleared(SHDocVw.WebBrowser OldBrowser)
        {
            StopChecking();
            base.BrowserCleared(OldBrowser);
        }

        private void StopChecking()
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        /// <summary>The browser window is shown.</summary>
        public bool IsVisibleInIEFrame
        {
            get { return Browser != null && Browser.Visible; }
        }

        /// <summary>The browser window is in use: its window (when this process has it) is not minimized.</summary>
        public bool IsActivated
        {
            get
            {
                if (Browser == null)
                {
                    return false;
                }
                Control window = Control.FromHandle(new IntPtr(Browser.HWND));
                Form form = window != null ? window.FindForm() : null;
                return form == null || form.WindowState != FormWindowState.Minimized;
            }
        }

        public bool ShouldShowUI
        {
            get { return IsVisibleInIEFrame && IsActivated; }
        }

        /// <summary>The browser window's rectangle on the screen.</summary>
        public bool GetBrowserWindowRect(ref RECT Rect)
        {
            if (Browser == null)
            {
                return false;
            }
            Rect.left = Browser.Left;
            Rect.top = Browser.Top;
            Rect.right = Browser.Left + Browser.Width;
            Rect.bottom = Browser.Top + Browser.Height;
            return true;
        }

        /// <summary>Lets the derived class reduce the selection to what it needs (for example a phone number).</summary>
        public virtual void PreProcessSelectedText(ref string CurrentlySelectedText)
        {
        }

        /// <summary>The first match of the expression in the text, or null.</summary>
        protected string GetRegExMatchValue(Regex Expression, string Text)
        {
            Match match = Expression.Match(Text);
            return match.Success ? match.Value : null;
        }

        protected virtual void TextSelected(string CurrentSelection, Point TopLeft, Point BottomRight, bool MouseOverCurrentSelection)
        {
        }

        protected virtual void TextSelectionChanged(string CurrentSelection, string LastCheckSelection, Point TopLeft, Point BottomRight, bool MouseOverCurrentSelection)
        {
        }

        protected virtual void TextSelectionCleared(string LastCheckSelection)
        {
        }

        protected virtual void TextStillSelected(string CurrentSelection, Point TopLeft, Point BottomRight, bool MouseOverCurrentSelection)
        {
        }

        /// <summary>Reads the page's selection (document.selection.createRange(): text and bounding box) and reports it.</summary>
        private void CheckSelection()
        {
            try
            {
                SHDocVw.WebBrowser browser = Browser;
                if (browser == null)
                {
                    return;
                }
                string text = null;
                Rectangle bounds = Rectangle.Empty;
                object document = browser.Document;
                if (document != null)
                {
                    object selection = Get(document, "selection");
                    object range = selection != null ? selection.GetType().InvokeMember("createRange", BindingFlags.InvokeMethod, null, selection, null) : null;
                    if (range != null)
                    {
                        text = Get(range, "text") as string;
                        bounds = new Rectangle(browser.Left + Convert.ToInt32(Get(range, "boundingLeft")), browser.Top + Convert.ToInt32(Get(range, "boundingTop")),
                            Convert.ToInt32(Get(range, "boundingWidth")), Convert.ToInt32(Get(range, "boundingHeight")));
                    }
                }
                if (!string.IsNullOrEmpty(text))
                {
                    PreProcessSelectedText(ref text);
                }
                Point topLeft = bounds.Location;
                Point bottomRight = new Point(bounds.Right, bounds.Bottom);
                bool mouseOver = bounds.Contains(Cursor.Position) || CancelMouseNoLongerOverSelectedText();
                string last = m_LastSelection;
                m_LastSelection = string.IsNullOrEmpty(text) ? null : text;
                if (m_LastSelection == null)
                {
                    if (last != null)
                    {
                        TextSelectionCleared(last);
                    }
                }
                else if (last == null)
                {
                    TextSelected(text, topLeft, bottomRight, mouseOver);
                }
                else if (last != text)
                {
                    TextSelectionChanged(text, last, topLeft, bottomRight, mouseOver);
                }
                else
                {
                    TextStillSelected(text, topLeft, bottomRight, mouseOver);
                }
            }
            catch (Exception ex)
            {
                BaseTraceTopics.IntegrationsBase.exception(ex, "SelectedTextBrowserHelperObject.CheckSelection");
            }
        }

        private static object Get(object target, string property)
        {
            return target.GetType().InvokeMember(property, BindingFlags.GetProperty, null, target, null);
        }

        public override void Cleanup()
        {
            StopChecking();
            base.Cleanup();
        }
    }
}
