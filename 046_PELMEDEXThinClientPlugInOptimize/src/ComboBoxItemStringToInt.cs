namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// this class is a helper class for the various preference page combo
    /// boxes to avoid code reuse
    /// </summary>
    public class ComboBoxItemStringToInt        
    {
        /// <summary>
        /// Pairs an integer value with its display text for a combo box item. Both are set only by
        /// the constructor and cannot be changed afterwards.
        /// </summary>
        private int _value;
        public int Value
        {
            get { return _value; }
        }

        private string _text;
        public string Text
        {
            get { return _text; }
        }

        public ComboBoxItemStringToInt(int cValue, string cText)
        {
            _value = cValue;
            _text = cText;
        }
    }

}
