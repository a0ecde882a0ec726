using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>A button of a ButtonPanel; AbsolutePosition orders the buttons from the left (0 first).</summary>
    public class ButtonPanelButton : Button
    {
        private int _absolutePosition;

        [DefaultValue(0)]
        public int AbsolutePosition
        {
            get { return _absolutePosition; }
            set
            {
                _absolutePosition = value;
                ButtonPanel panel = Parent as ButtonPanel;
                if (panel != null)
                {
                    panel.PerformLayout();
                }
            }
        }
    }
}
