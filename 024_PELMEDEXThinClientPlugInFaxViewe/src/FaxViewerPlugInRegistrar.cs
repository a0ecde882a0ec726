/*
 * Registers the fax viewer's settings category and its client page with the user settings dialog,
 * using localized labels.
 */
using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    public class FaxViewerPlugInRegistrar : ConfigPlugIn
    {
        public override void RegisterPages(ISettingConfiguration UserSettingDialog)
        {
            IConfigClientPageCategoryInfo category = UserSettingDialog.RegisterClientPageCategory(
                Localization.LoadString("FAXVIEWER_CATEGORY_LABEL"),
                FaxViewerViewPage.PageCategory,
                Localization.LoadString("FAXVIEWER_PAGE_LABEL"), 
                "FAXVIEWERPAGE",
                false);

            // Attaches the page to the category returned by the first call, so that call must come
            // first.
            UserSettingDialog.RegisterClientPage(Localization.LoadString("FAXVIEWER_CLIENT_PAGE_LABEL"), FaxViewerViewPage.PageID, category, true);
        }
    }
}
