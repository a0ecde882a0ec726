/*
 * Finds text in a text box. search asks for the term, defaulting to the last one, and then runs
 * search_again. search_again looks forward or backward from the current selection, without regard
 * to case, selects the match and scrolls to it. When nothing is found it beeps and leaves the
 * selection as it was.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>Find and find-again in a text box: asks for the text, then selects the next match.</summary>
    public class SimpleTextSearcher
    {
        private TextBoxBase m_text;
        private string m_lastSearch = string.Empty;

        public SimpleTextSearcher(TextBoxBase text)
        {
            m_text = text;
        }

        public void search(FilteredReader.EScanDirection direction)
        {
            using (InputStringDialog dlg = new InputStringDialog())
            {
                dlg.Text = "Find";
                dlg.labelInputLabel.Text = "Find what:";
                dlg.textInputString.Text = m_lastSearch;
                // Cancelling or entering empty text keeps the previous term and searches nothing.
                if (dlg.ShowDialog(m_text.FindForm()) != DialogResult.OK || dlg.textInputString.Text.Length == 0)
                    return;
                m_lastSearch = dlg.textInputString.Text;
            }
            search_again(direction);
        }

        public void search_again(FilteredReader.EScanDirection direction)
        {
            // With no term yet, find-again falls back to asking for one.
            if (string.IsNullOrEmpty(m_lastSearch))
            {
                search(direction);
                return;
            }
            string all = m_text.Text;
            int found;
            if (direction == FilteredReader.EScanDirection.eScanDirection_Forward)
            {
                // Searching starts after the current selection, so repeating a find steps past the
                // match just selected. For example, in "abcabc" with 0..3 selected, the search
                // starts at 3 and finds the match at 3.
                int from = Math.Min(all.Length, m_text.SelectionStart + m_text.SelectionLength);
                found = all.IndexOf(m_lastSearch, from, StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                // Backward search starts one before the selection, so the match must end before
                // the selected text. In "abcabc" with 3..6 selected, from is 2 and the match at 0
                // is found. At position 0 there is nothing before, so it counts as no match.
                int from = m_text.SelectionStart - 1;
                found = from < 0 ? -1 : all.LastIndexOf(m_lastSearch, from, StringComparison.CurrentCultureIgnoreCase);
            }
            if (found < 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            m_text.Select(found, m_lastSearch.Length);
            m_text.ScrollToCaret();
        }
    }
}
