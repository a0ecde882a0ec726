using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Pairs display text with an arbitrary payload so a drop-down can show a label while the
    /// selection hands back its associated object.
    /// </summary>
    public class ComboBoxItem
    {
        //private member variables
        private string _Text;

        private object _Tag = null;

        public ComboBoxItem(string text, System.Object tag)
        {
            _Text = text;
            _Tag = tag;
        }

        #region public properties
        /// <summary>
        /// The text that will be shown on the ComboBox.
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        /// <summary>
        /// Where to store extra information about this item.  Will be returned
        /// when item is selected.
        /// </summary>
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
        #endregion

        /// <summary>
        /// ComboBox lists call ToString to render items, so this returns the display text; a null
        /// text shows as an empty entry.
        /// </summary>
        public override string ToString()
        {
            return _Text;
        }
    }
}
