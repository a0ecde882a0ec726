/*
 * Shows the colouring regular expressions as lines of a text box and turns the non-blank lines
 * back into Regex objects. The dialog will not close with OK while any line fails to compile: it
 * shows the parse error and stays open.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Edits the regular expressions rows are coloured by, one per line; the first pattern that
    /// matches a message (and its first capture group) picks the colour.
    /// </summary>
    public class color_regex_dialog : Form
    {
        private TextBox m_text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, AcceptsReturn = true };

        public color_regex_dialog()
        {
            DialogLayout.Setup(this, "Color by Regular Expression", m_text, new System.Drawing.Size(420, 240));
            FormClosing += (s, e) =>
            {
                if (DialogResult != DialogResult.OK) return;
                // Compiles into a throwaway list only to check the text; an invalid pattern throws
                // ArgumentException, which cancels the close.
                try { get_expressions(new List<Regex>()); }
                catch (System.ArgumentException ex) { MessageBox.Show(this, ex.Message, Text); e.Cancel = true; }
            };
        }

        public void set_expressions(List<Regex> expressions)
        {
            List<string> lines = expressions.ConvertAll(r => r.ToString());
            m_text.Text = string.Join("\r\n", lines.ToArray());
        }

        public void get_expressions(List<Regex> expressions)
        {
            // Builds a separate list first, so the caller's list is left unchanged when a line
            // fails to compile.
            List<Regex> result = new List<Regex>();
            foreach (string line in m_text.Lines)
                if (line.Trim().Length > 0)
                    result.Add(new Regex(line));
            expressions.Clear();
            expressions.AddRange(result);
        }
    }
}
