/*
 * Token-list text box whose text is kept in step with TokenItems, where each token's Tag marks it
 * as resolved. Typing re-splits the text in OnTextChanged and restarts a debounce timer. When the
 * timer fires, Lookup asks the provider for completions of the token before the caret, and
 * OnLookupCompleted fills a ListBox placed under the caret in a host control. Picking an entry
 * (click or Enter) runs AcceptCompletion. It rebuilds the list with the chosen value and rewrites
 * the text through SetTokenText, which sets _settingText so the box's own handlers ignore the
 * rewrite.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>
    /// A rich text box whose text is a list of tokens split by TokenSeparator. Resolved tokens (with a Tag) are shown in
    /// LinkColor, unresolved ones underlined in SquiggleColor. While typing, the provider is asked (after KeyTimerDelay ms)
    /// for completions of the current token; a drop-down list under the box offers them.
    /// </summary>
    public class AutoCompleteSquiggleRichTextBox : RichTextBox
    {
        private readonly Timer _keyTimer = new Timer();
        private readonly ListBox _dropDown = new ListBox { Visible = false, IntegralHeight = true };
        /// <summary>
        /// Control that hosts the drop-down list; when null, the box's own Parent is used at lookup
        /// time.
        /// </summary>
        private Control _dropDownParent;
        private IAutoCompleteProvider _provider;
        /// <summary>
        /// True while code changes the text or selection, so OnTextChanged and OnSelectionChanged
        /// skip re-tokenizing and raising clicks.
        /// </summary>
        private bool _settingText;

        public AutoCompleteSquiggleRichTextBox()
        {
            TokenItems = new List<TokenItem>();
            TokenSeparator = ';';
            KeyTimerDelay = 150; DropDownMaxItems = 15; MaxQueryLookupEntries = 50;
            SquiggleColor = Color.Red; LinkColor = Color.Blue;
            Multiline = true;
            // The timer stops before the lookup, so one burst of typing makes a single request.
            _keyTimer.Tick += (s, e) => { _keyTimer.Stop(); Lookup(); };
            _dropDown.Click += (s, e) => AcceptCompletion();
            _dropDown.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { AcceptCompletion(); e.Handled = true; } else if (e.KeyCode == Keys.Escape) _dropDown.Visible = false; };
        }

        public List<TokenItem> TokenItems { get; private set; }
        public bool TokenizeTextbox { get; set; }
        public char TokenSeparator { get; set; }
        public int KeyTimerDelay { get; set; }
        public int DropDownMaxItems { get; set; }
        public int MaxQueryLookupEntries { get; set; }
        public bool ShowSquiggle { get; set; }
        public Color SquiggleColor { get; set; }
        public bool ShowLink { get; set; }
        public Color LinkColor { get; set; }
        public event EventHandler<TokenItemClickEventArgs> TokenItemClicked;

        public IAutoCompleteProvider AutoCompleteProvider
        {
            get { return _provider; }
            set
            {
                // Detaching from the old provider keeps its late completions out of this box.
                if (_provider != null) _provider.LookupEntryCompleted -= OnLookupCompleted;
                _provider = value;
                if (_provider != null) _provider.LookupEntryCompleted += OnLookupCompleted;
            }
        }

        /// <summary>Sets the provider; the drop-down list is shown in parent (the box's own parent when null).</summary>
        public void SetProvider(IAutoCompleteProvider provider, Control parent)
        {
            AutoCompleteProvider = provider;
            _dropDownParent = parent;
        }

        /// <summary>Shows the tokens as the text ("a; b; "), coloured by resolution when colorize is set.</summary>
        public void SetTokenText(List<TokenItem> items, bool colorize)
        {
            _settingText = true;
            try
            {
                TokenItems = items ?? new List<TokenItem>();
                // Each token is followed by the separator and a space: tokens a and b give "a; b;
                // " with the default separator.
                Text = string.Concat(TokenItems.Select(t => t.Text + TokenSeparator + " ").ToArray());
                if (colorize || ShowLink || ShowSquiggle) Colorize();
            }
            finally { _settingText = false; }
        }

        /// <returns>The token under the point (client co-ordinates), or null.</returns>
        public string GetSelectedTokenizedString(Point p)
        {
            TokenItem t = TokenAt(GetCharIndexFromPosition(p));
            return t == null ? null : t.Text;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (_settingText || !TokenizeTextbox) return;
            // Re-split the text; tokens whose text is unchanged keep their resolution.
            var old = TokenItems;
            // A token whose text matches an existing item keeps that item, so its Tag survives
            // edits elsewhere in the text. New text becomes an unresolved item with a null Tag.
            TokenItems = Text.Split(TokenSeparator).Select(s => s.Trim()).Where(s => s.Length > 0)
                .Select(s => old.FirstOrDefault(t => t.Text == s) ?? new TokenItem(s, null)).ToList();
            // Restarting on every change delays the lookup until KeyTimerDelay ms after the last
            // keystroke. The interval is kept at least 1 because a Timer rejects zero. Only edits
            // made while focused start a lookup.
            if (_provider != null && Focused) { _keyTimer.Interval = Math.Max(1, KeyTimerDelay); _keyTimer.Stop(); _keyTimer.Start(); }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            EventHandler<TokenItemClickEventArgs> h = TokenItemClicked;
            if (h != null && !_settingText) h(this, new TokenItemClickEventArgs(TokenAt(SelectionStart)));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Down moves focus into the visible list and selects its first entry. The key is
            // handled here and not passed on.
            if (_dropDown.Visible && e.KeyCode == Keys.Down) { _dropDown.Focus(); if (_dropDown.Items.Count > 0) _dropDown.SelectedIndex = 0; e.Handled = true; return; }
            if (e.KeyCode == Keys.Escape) _dropDown.Visible = false;
            base.OnKeyDown(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Leaving for the list itself keeps it open so the keyboard can be used in it.
            if (!_dropDown.Focused) _dropDown.Visible = false;
        }

        private TokenItem TokenAt(int index)
        {
            int start = 0;
            foreach (string part in Text.Split(TokenSeparator))
            {
                int end = start + part.Length;
                // Ranges include the end index, so a caret sitting on a separator belongs to the
                // token before it. In "ab; cd; ", indexes 0 to 2 give ab and 3 to 6 give cd.
                // Duplicate texts resolve to the first matching item.
                if (index >= start && index <= end && part.Trim().Length > 0) return TokenItems.FirstOrDefault(t => t.Text == part.Trim());
                start = end + 1;
            }
            return null;
        }

        private string CurrentTokenText()
        {
            // Takes the text from just after the last separator before the caret up to the caret.
            // In "ab; cd" with the caret at 6, the separator is at 2, so the token is "cd".
            int from = Text.LastIndexOf(TokenSeparator, Math.Max(0, SelectionStart - 1)) + 1;
            return Text.Substring(from, SelectionStart - from).Trim();
        }

        private void Lookup()
        {
            string text = CurrentTokenText();
            // An empty token closes the list instead of querying the provider.
            if (text.Length == 0) { _dropDown.Visible = false; return; }
            _provider.LookupEntry(text, MaxQueryLookupEntries);
        }

        private void OnLookupCompleted(object sender, CompletedListEventArgs e)
        {
            // The provider may report from another thread, so the handler re-posts itself to the
            // UI thread before touching controls.
            if (InvokeRequired) { BeginInvoke(new EventHandler<CompletedListEventArgs>(OnLookupCompleted), sender, e); return; }
            // Results for text other than the current token are stale because typing moved on, so
            // they close the list.
            if (e.List.Count == 0 || e.LookupText != CurrentTokenText()) { _dropDown.Visible = false; return; }
            Control parent = _dropDownParent ?? Parent;
            if (parent == null) return;
            if (_dropDown.Parent != parent) parent.Controls.Add(_dropDown);
            _dropDown.Items.Clear();
            _dropDown.Items.AddRange(e.List.Take(DropDownMaxItems).Cast<object>().ToArray());
            // The caret's character position is converted to screen co-ordinates, then to the
            // host's client co-ordinates. The list is placed one font height plus 2 px below it.
            Point at = parent.PointToClient(PointToScreen(GetPositionFromCharIndex(SelectionStart)));
            // The height fits the shown items plus 4 px, capped at DropDownMaxItems rows.
            _dropDown.SetBounds(at.X, at.Y + Font.Height + 2, 250, _dropDown.ItemHeight * Math.Min(_dropDown.Items.Count, DropDownMaxItems) + 4);
            _dropDown.Visible = true;
            _dropDown.BringToFront();
        }

        private void AcceptCompletion()
        {
            ReturnedValue v = _dropDown.SelectedItem as ReturnedValue;
            _dropDown.Visible = false;
            if (v == null) return;
            int from = Text.LastIndexOf(TokenSeparator, Math.Max(0, SelectionStart - 1)) + 1;
            // Only the tokens before the current one are kept. The partial token being typed is
            // replaced by the chosen entry, whose Value becomes the new item's Tag.
            var items = Text.Substring(0, from).Split(TokenSeparator).Select(s => s.Trim()).Where(s => s.Length > 0)
                .Select(s => TokenItems.FirstOrDefault(t => t.Text == s) ?? new TokenItem(s, null)).ToList();
            items.Add(new TokenItem(v.Text, v.Value));
            // Rewrites the text in the "a; b; " form and colours it. The caret then goes to the
            // end, after the new token's separator.
            SetTokenText(items, true);
            SelectionStart = TextLength;
            Focus();
        }

        private void Colorize()
        {
            int sel = SelectionStart, start = 0;
            foreach (string part in Text.Split(TokenSeparator))
            {
                string t = part.Trim();
                TokenItem item = TokenItems.FirstOrDefault(i => i.Text == t);
                if (t.Length > 0 && item != null)
                {
                    // IndexOf skips the part's leading spaces, so only the token's own characters
                    // are selected.
                    Select(start + part.IndexOf(t, StringComparison.Ordinal), t.Length);
                    // Resolved tokens take LinkColor when ShowLink is set, and unresolved ones
                    // SquiggleColor when ShowSquiggle is set. Both cases are underlined;
                    // everything else reverts to ForeColor and regular style.
                    SelectionColor = item.Tag != null && ShowLink ? LinkColor : item.Tag == null && ShowSquiggle ? SquiggleColor : ForeColor;
                    SelectionFont = new Font(Font, item.Tag == null && ShowSquiggle || item.Tag != null && ShowLink ? FontStyle.Underline : FontStyle.Regular);
                }
                // Adds one for the separator character that Split consumed.
                start += part.Length + 1;
            }
            // Colouring moves the selection, so the caret is put back, clamped to the text length.
            Select(Math.Min(sel, TextLength), 0);
        }
    }
}
