/*
 * Edits an HTML body as plain text. SetHtmlWithContent keeps the HTML in _html and shows its
 * ToText conversion in a TextBox, guarded by _loading so that loading does not count as an edit.
 * The first user edit sets _html to null, and GetHtml later rebuilds it from the text, one
 * paragraph per line. GetHtmlWithContent then passes on only the attachments whose cid: is still
 * referenced. Spell checking, image downloads, image changes and file drops are handed to
 * subscribers through events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms.Html.Interfaces;

namespace PELMEDEX.Windows.Forms.Html
{
    /// <summary>
    /// An HTML body editor. It keeps the document's HTML and shows its text view for editing; once the text is edited,
    /// the HTML is rebuilt from the text (one paragraph per line). Content images (cid:) travel with the document.
    /// </summary>
    public class HtmlEditor : UserControl
    {
        public delegate void GetDocHtmlWithContentDelegate(object sender, ProcessDocumentEventArgs args);

        /// <summary>
        /// Script, style and head blocks are matched with their content before any single tag. The
        /// lazy [\s\S]*? crosses line breaks and stops at the first closing tag.
        /// </summary>
        private static readonly Regex s_Tags = new Regex(@"<script[\s\S]*?</script>|<style[\s\S]*?</style>|<head[\s\S]*?</head>|<[^>]*>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Tags that end a line of text; ToText turns each one into a line break.
        /// </summary>
        private static readonly Regex s_Breaks = new Regex(@"<br\s*/?>|</p>|</div>|</tr>|</li>", RegexOptions.IgnoreCase);
        private readonly TextBox _text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, AcceptsReturn = true, AcceptsTab = true, AllowDrop = true };
        private readonly ContextMenuStrip _menu = new ContextMenuStrip();
        private readonly ToolStripMenuItem _spell = new ToolStripMenuItem("Check &Spelling");
        /// <summary>
        /// Null means the text was edited and GetHtml must rebuild the HTML.
        /// </summary>
        private string _html = string.Empty;
        private IList<IContentAttachment> _content = new List<IContentAttachment>();
        private bool _loading;

        public HtmlEditor()
        {
            Controls.Add(_text);
            _menu.Items.Add(_spell);
            _text.ContextMenuStrip = _menu;
            _spell.Click += (s, e) => Raise(OnSpellCheckRequest, EventArgs.Empty);
            // Ignored while loading; otherwise an edit drops the stored HTML and marks the
            // document changed.
            _text.TextChanged += (s, e) => { if (_loading) return; _html = null; TextHasChanged = true; Raise(OnHtmlTextChanged, EventArgs.Empty); };
            _text.DragEnter += (s, e) => e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            // Passes the dropped file paths on; data that is not a string array arrives as null.
            _text.DragDrop += (s, e) => { var h = OnFileDragDropEvent; if (h != null) h(this, new HtmlEditorFileDragDropEventArgs(e.Data.GetData(DataFormats.FileDrop) as string[])); };
        }

        public event EventHandler OnHtmlTextChanged;
        public event EventHandler OnSpellCheckRequest;
        public event EventHandler<ProcessDocumentEventArgs> OnImageDownloadRequest;
        public event EventHandler<ProcessDocumentEventArgs> OnImagesChanged;
        public event EventHandler<HtmlEditorFileDragDropEventArgs> OnFileDragDropEvent;

        public bool ShowOpenFileButton { get; set; }
        public bool ShowSpellCheckMenuOption { get { return _spell.Visible; } set { _spell.Visible = value; } }
        /// <summary>True when images are shown only as the browser options allow (then they are downloaded on request).</summary>
        public bool PerformBrowserOptionImageCheck { get; set; }
        public bool TextHasChanged { get; set; }

        /// <summary>The document as plain text.</summary>
        public string TextView { get { return _text.Text; } }

        public void SetHtml(string html) { SetHtmlWithContent(html, new List<IContentAttachment>()); }

        public void SetHtmlWithContent(string html, IList<IContentAttachment> content)
        {
            _html = html ?? string.Empty;
            _content = content ?? new List<IContentAttachment>();
            _loading = true;
            try { _text.Text = ToText(_html); } finally { _loading = false; }
            // Downloads are requested only when the browser-option check is on and there are
            // content images.
            if (PerformBrowserOptionImageCheck && _content.Count > 0)
            {
                var h = OnImageDownloadRequest;
                if (h != null) h(this, new ProcessDocumentEventArgs(_html, _content));
            }
        }

        /// <summary>New paths for the content images.</summary>
        public void ResetHtmlContent(IList<IContentAttachment> content)
        {
            _content = content ?? new List<IContentAttachment>();
            var h = OnImagesChanged;
            // GetHtml may rebuild the HTML from the text here if it was edited.
            if (h != null) h(this, new ProcessDocumentEventArgs(GetHtml(), _content));
        }

        public string GetHtml()
        {
            if (_html == null)
            {
                StringBuilder sb = new StringBuilder("<HTML><BODY>");
                // Each line is HTML-encoded into its own paragraph: lines "x<y" and "z" give
                // <P>x&lt;y</P><P>z</P>, so earlier formatting is not kept.
                foreach (string line in _text.Text.Replace("\r\n", "\n").Split('\n'))
                    sb.Append("<P>").Append(WebUtility.HtmlEncode(line)).Append("</P>");
                _html = sb.Append("</BODY></HTML>").ToString();
            }
            return _html;
        }

        /// <summary>Hands the HTML and the content images it still refers to to the callback.</summary>
        public void GetHtmlWithContent(GetDocHtmlWithContentDelegate callback)
        {
            string html = GetHtml();
            var used = new List<IContentAttachment>();
            // An attachment counts as used when "cid:" plus its ContentID appears anywhere in the
            // HTML, ignoring case. Attachments with no ContentID are always left out.
            foreach (IContentAttachment c in _content)
                if (!string.IsNullOrEmpty(c.ContentID) && html.IndexOf("cid:" + c.ContentID, StringComparison.OrdinalIgnoreCase) >= 0) used.Add(c);
            callback(this, new ProcessDocumentEventArgs(html, used));
        }

        public void InsertText(string text, bool selectInsertText) { InsertText(text, selectInsertText, false); }

        public void InsertText(string text, bool selectInsertText, bool replaceLineBreaks)
        {
            // Bare \n and \r\n both become Environment.NewLine so the TextBox shows them as line
            // breaks.
            if (replaceLineBreaks) text = (text ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            int start = _text.SelectionStart;
            _text.SelectedText = text ?? string.Empty;
            // The inserted range starts where the selection started, which is why start is read
            // before the insert.
            if (selectInsertText) _text.Select(start, (text ?? string.Empty).Length);
        }

        /// <summary>Replaces word at or after position in the text view.</summary>
        /// <returns>False when the word is not found there.</returns>
        public bool StringReplace(int position, string word, string replacement, bool matchCase, bool wholeWord)
        {
            if (string.IsNullOrEmpty(word) || position < 0 || position > _text.TextLength) return false;
            // Searches from position onward; a position equal to the text length finds nothing and
            // returns false.
            int at = _text.Text.IndexOf(word, position, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (at < 0) return false;
            _text.Select(at, word.Length);
            _text.SelectedText = replacement ?? string.Empty;
            return true;
        }

        /// <summary>Prints the text view with the header and footer lines (values of the tables).</summary>
        public void Print(Hashtable headerText, Hashtable footerText, string userDisplayName, bool showDialog, bool preview)
        {
            StringBuilder sb = new StringBuilder();
            // Hashtable entries come in no fixed order, so header and footer lines may print in
            // any order.
            if (headerText != null) foreach (DictionaryEntry d in headerText) sb.AppendLine(d.Key + ": " + d.Value);
            sb.AppendLine().AppendLine(TextView).AppendLine();
            if (footerText != null) foreach (DictionaryEntry d in footerText) sb.AppendLine(d.Key + ": " + d.Value);
            if (!string.IsNullOrEmpty(userDisplayName)) sb.AppendLine(userDisplayName);
            using (var doc = new MultiPageTextPrintDocument { Text = sb.ToString(), Font = Font })
            {
                // Preview returns without printing, and a cancelled print dialog also returns
                // before Print.
                if (preview) { using (var dlg = new PrintPreviewDialog { Document = doc }) dlg.ShowDialog(this); return; }
                if (showDialog) using (var dlg = new PrintDialog { Document = doc }) if (dlg.ShowDialog(this) != DialogResult.OK) return;
                doc.Print();
            }
        }

        private static string ToText(string html)
        {
            // Source line breaks collapse to spaces as in HTML, and only break tags make new
            // lines. "<p>a&amp;b</p><p>c</p>" yields "a&b" and "c" on two lines once tags are
            // stripped, entities decoded and the ends trimmed.
            string t = s_Breaks.Replace(html.Replace("\r", "").Replace("\n", " "), "\n");
            return WebUtility.HtmlDecode(s_Tags.Replace(t, string.Empty)).Replace("\n", Environment.NewLine).Trim();
        }

        private void Raise(EventHandler h, EventArgs e) { if (h != null) h(this, e); }
    }
}
