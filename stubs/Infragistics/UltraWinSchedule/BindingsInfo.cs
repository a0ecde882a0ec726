// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): data binding settings of a calendar (the control whose binding context is used).
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public class BindingsInfo
    {
        public Control BindingContextControl { get; set; }
    }
}
