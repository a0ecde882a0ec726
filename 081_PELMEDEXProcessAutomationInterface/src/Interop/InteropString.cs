namespace PELMEDEX.ProcessAutomation.Interop.DataBlobs
{
    /// <summary>A text value as the runtime passes it.</summary>
    public class InteropString
    {
        public InteropString(string value)
        {
            Value = value ?? string.Empty;
        }

        public string Value { get; private set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
