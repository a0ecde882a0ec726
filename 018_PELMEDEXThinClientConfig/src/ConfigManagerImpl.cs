/*
 * Exposes the settings dialog through IConfigManagerImpl by handing every argument unchanged to
 * SettingsMain.ShowSettingsDialog and returning its result.
 */
using System.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config
{
    public class ConfigManagerImpl : IConfigManagerImpl
    {
        public ConfigManager.ShowSettingsResult ShowSettingsDialog(
            Form parentForm,
            string initialPageModule,
            string initialPageName,
            ConfigPageCustomAttribute[] initialPageCustomAttributes,
            bool displayModal
            )
        {
            // The class has no fields, so each call is independent of earlier ones.
            return
                SettingsMain.ShowSettingsDialog(
                    parentForm,
                    initialPageModule,
                    initialPageName,
                    initialPageCustomAttributes,
                    displayModal);
        }
    }
}
