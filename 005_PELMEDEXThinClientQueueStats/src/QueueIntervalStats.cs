/*
 * User control laid out by InitializeComponent from localized resources; Title reads and writes
 * the Caption row's StatName.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.QueueStats
{
    internal partial class QueueIntervalStats : UserControl
    {
        public QueueIntervalStats()
        {
            // Creates Caption, so Title can be used only after this call.
            InitializeComponent();
        }

        [Localizable(true)]
        public string Title
        {
            get
            {
                return Caption.StatName;
            }
            set
            {
                Caption.StatName = value;
            }
        }
    }
}
