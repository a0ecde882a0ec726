using System.Drawing;
using System.Reflection;
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.Integrations.MSCRMClient
{    
    public class CRMConfigPlugIn : PELMEDEX.ThinClient.Config.ConfigPlugIn
    {                
        #region Registration Method

        // Called when MainFrame starts
        public override void RegisterPages(PELMEDEX.ThinClient.Config.ISettingConfiguration UserSettingDialog)
        {            
            // Declare Variables
            Icon iconPageSmall = null;
            Icon iconPageLarge = null;            
            ISettingPage parent = null;

            // Get current assemembly
            Assembly asmExecuting = Assembly.GetExecutingAssembly();
            
            // Create the config page
            CRMConfigPage confPage = new CRMConfigPage();

            // Load the page icons from the embedded resources
            iconPageLarge = new Icon(asmExecuting.GetManifestResourceStream("CRMConfigPage32.ico"));
            iconPageSmall = new Icon(asmExecuting.GetManifestResourceStream("CRMConfigPage16.ico"));

            // Register this page, using this class name as the page name
            UserSettingDialog.RegisterSettingPage(
                    out parent, 
                    "PELMEDEX.Integrations.MSCRMClient", 
                    "CRMConfigPage", 
                    CAppContext.AppContext.GetString("IDS_CRMCONFIGPAGELABEL"), 
                    iconPageLarge,
                    iconPageSmall,
                    null, 
                    confPage);            
        }
        #endregion
    }
}
