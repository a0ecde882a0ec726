/*
 * Registers a voicemail category in the user settings dialog, then places a view page under the
 * category object that the first registration returns.
 */
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    public class VMPlugInRegistrar : PELMEDEX.ThinClient.Config.ConfigPlugIn
    {
        public override void RegisterPages(ISettingConfiguration UserSettingDialog)
        {
            IConfigClientPageCategoryInfo voicemailCategory = UserSettingDialog.RegisterClientPageCategory(Localization.LoadString("VOICEMAIL_CATEGORY_LABEL"), VMViewPage.PageCategory, Localization.LoadString("VOICEMAIL_PAGE_LABEL"),
                "VOICEMAILPAGE", false);

            // This call needs the category returned above, so the two registrations must stay in
            // this order.
            UserSettingDialog.RegisterClientPage(Localization.LoadString("VOICEMAIL_VIEW_CLIENT_PAGE_LABEL"), VMViewPage.PageID, voicemailCategory, true);
        }
    }
}
