using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>The panel of one page in a ConfigurationForm.</summary>
    public class PropertyPage : UserControl
    {
        /// <summary>Called when the user asks for help on the page.</summary>
        public virtual void OnHelp()
        {
        }
    }
}
