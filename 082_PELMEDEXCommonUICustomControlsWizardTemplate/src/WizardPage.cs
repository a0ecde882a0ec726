using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.WizardTemplate
{
    /// <summary>
    /// One page of a WizardSheet. The page names itself (WizardPageID) and the pages Next and Back lead to
    /// (WizardNextPageID/WizardBackPageID; empty: the next or previous page in the sheet's list).
    /// </summary>
    public class WizardPage : UserControl
    {
        public WizardPage()
        {
            Dock = DockStyle.Fill;
        }

        public string WizardPageID { get; set; }
        public string WizardNextPageID { get; set; }
        public string WizardBackPageID { get; set; }

        /// <summary>Raised when the page is about to be shown; Cancel skips it.</summary>
        public event CancelEventHandler SetActive;
        public event WizardPageEventHandler WizardNext;
        public event WizardPageEventHandler WizardBack;
        /// <summary>Raised by Finish; Cancel keeps the wizard open.</summary>
        public event CancelEventHandler WizardFinish;

        public virtual void OnSetActive(CancelEventArgs e)
        {
            SetActive?.Invoke(this, e);
        }

        public virtual void OnWizardNext(WizardPageEventArgs e)
        {
            WizardNext?.Invoke(this, e);
        }

        public virtual void OnWizardBack(WizardPageEventArgs e)
        {
            WizardBack?.Invoke(this, e);
        }

        public virtual void OnWizardFinish(CancelEventArgs e)
        {
            WizardFinish?.Invoke(this, e);
        }

        /// <summary>The wizard that shows this page (null before it is added).</summary>
        public WizardSheet GetWizard()
        {
            return FindForm() as WizardSheet ?? (Parent == null ? null : Parent.FindForm() as WizardSheet);
        }

        public void SetWizardButtons(WizardButtons buttons)
        {
            WizardSheet wizard = GetWizard();
            if (wizard != null) wizard.SetWizardButtons(buttons);
        }
    }
}
