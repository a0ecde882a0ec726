using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Standard TextBox class that allows us to control whether or not to use
	/// TABs, ESCAPEs, and/or ENTERs (useful for grid in/outs) as well as allow
    /// overriding to just limit to numbers.
	/// </summary>
    internal class TabEscEnter_TextBox : TextBox
    {
        // private data
        private bool m_bLimitToNumbers;

        /// <summary>
        /// Returning true for these keys delivers Tab, Escape and Enter to this box's key events
        /// instead of letting the form use them for focus moves or default buttons. Grid-style
        /// editing can then handle them.
        /// </summary>
        protected override bool IsInputKey(Keys k)
        {
            // LButton|Back is 1|8 = 9, the value of Tab, so the last test matches Shift+Tab.
            return (base.IsInputKey(k) || k == Keys.Tab || k == Keys.Escape ||
              k == Keys.Return || k == Keys.ShiftKey || k == (Keys.LButton | Keys.Back | Keys.Shift));
        }

        public bool LimitToNumbers 
        {
            get
            {
                return m_bLimitToNumbers;
            }
            set
            {
                m_bLimitToNumbers = value;                    
            }
        }
    }

    /// <summary>
    /// Standard ComboBox class that allows us to control whether or not to use
    /// TABs, ESCAPEs, and/or ENTERs (useful for grid in/outs).
    /// </summary>
    internal class TabEscEnter_ComboBox : ComboBox
    {
        /// <summary>
        /// Same key set as the text box, so both editors behave alike in a grid.
        /// </summary>
        protected override bool IsInputKey(Keys k)
        {
            return (base.IsInputKey(k) || k == Keys.Tab || k == Keys.Escape ||
              k == Keys.Return || k == Keys.ShiftKey || k == (Keys.LButton | Keys.Back | Keys.Shift));
        }
    }
}
