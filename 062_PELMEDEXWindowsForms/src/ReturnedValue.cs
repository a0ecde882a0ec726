namespace PELMEDEX.Windows.Forms
{
    /// <summary>One completion: the text shown and inserted, and the object it stands for.</summary>
    public class ReturnedValue
    {
        public ReturnedValue(string text, object value) { Text = text; Value = value; }
        public string Text { get; private set; }
        public object Value { get; private set; }
        public override string ToString() { return Text; }
    }
}
