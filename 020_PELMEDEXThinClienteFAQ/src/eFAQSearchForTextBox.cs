using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.eFAQ
{
    /// <summary>
    /// Extends a WinForm TextBox, just overriding OnKeyDown; if Key pressed is enter we fire a custom event via OnSearchFor, informing
    /// external consumers that this has occurred.
    /// </summary>
    public class eFAQSearchForTextBox : TextBox
    {
        /// <summary>
        /// Occurs when user hits the enter key without modifiers
        /// </summary>
        public event EventHandler SearchFor;

        /// <summary>
        /// Default Ctor
        /// </summary>
        public eFAQSearchForTextBox()
        {

        }

        /// <summary>
        /// Overridden to detect that enter key was pressed without modifiers; if so event SearchFor is fired.
        /// Ctrl+A selects all text.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter with Shift, Ctrl or Alt falls through to the base handler, so only plain Enter
            // searches.
            if ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return) && e.Modifiers == 0)
            {
                OnSearchFor();
                e.Handled = true;
                // Suppressing the key press stops the TextBox from beeping or adding a line break
                // on Enter.
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                // If ctrl+a was hit, select text in the search for box
                SelectAll();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }

            // Called for every key so the base class still raises KeyDown to other subscribers.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Called to fired event SearchFor where registered external consumers get invoked to do work
        /// </summary>
        protected virtual void OnSearchFor()
        {
            try
            {
                // Handler exceptions are caught and traced so a failing search does not escape the
                // key handling.
                if (SearchFor != null)
                {
                    SearchFor(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQSearchForTextBox.OnSearchFor() threw an exception");
            }
        }
    }
}
