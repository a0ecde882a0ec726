/*
 * Adds a registration hook with ISettingConfiguration2 and page flags; the default implementation
 * does nothing.
 */
namespace PELMEDEX.ThinClient.Config
{
    public class ConfigPlugIn2 : ConfigPlugIn
    {
        public virtual void RegisterPluginConfig(ISettingConfiguration2 ClientConfig, bool RegisterSettingPages, bool RegisterClientPages)
        {
        } //RegisterPluginConfig
    }
}
