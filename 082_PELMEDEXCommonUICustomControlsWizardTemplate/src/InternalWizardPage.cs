namespace PELMEDEX.Common.UI.CustomControls.WizardTemplate
{
    /// <summary>An inner wizard page: a banner (title and subtitle) at the top, the page's controls below it.</summary>
    public class InternalWizardPage : WizardPage
    {
        protected WizardBanner Banner;

        public InternalWizardPage()
        {
            Banner = new WizardBanner();
            Banner.Name = "Banner";
            Controls.Add(Banner);
        }
    }
}
