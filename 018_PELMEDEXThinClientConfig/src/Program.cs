/*
 * Plug-in base whose virtual hooks by default register nothing and return an empty page
 * description array.
 */
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config
{
    public class ConfigPlugIn
    {
        public virtual void RegisterPages(ISettingConfiguration ClientConfig)
        {
        } //RegisterPages

        public virtual PageDescription[] GetPageDescriptions()
        {
            return new PageDescription[0];
        } //GetPageDescriptions
    }
}
