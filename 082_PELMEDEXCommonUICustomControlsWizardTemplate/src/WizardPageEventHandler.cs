/*
 * Signature for wizard page events, passing the sender and a WizardPageEventArgs.
 */
namespace PELMEDEX.Common.UI.CustomControls.WizardTemplate
{
    public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);
}
