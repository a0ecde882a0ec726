namespace PELMEDEX.Windows.Forms
{
    /// <summary>One token of an AutoCompleteSquiggleRichTextBox: its text and the object it was resolved to (null while unresolved).</summary>
    public class TokenItem
    {
        public TokenItem(string text, object tag) { Text = text; Tag = tag; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public override string ToString() { return Text; }
    }
}
