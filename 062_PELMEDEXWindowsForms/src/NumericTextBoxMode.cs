namespace PELMEDEX.Windows.Forms
{
    /// <summary>Which numbers a NumericTextBox accepts.</summary>
    public enum NumericTextBoxMode
    {
        Integer,
        PositiveInteger,
        UnsignedIntegerGreaterThanZero
    }
}
