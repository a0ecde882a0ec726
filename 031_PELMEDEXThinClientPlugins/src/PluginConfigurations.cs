/*
 * A plain list of plug-in configurations that the transition handlers and filters pass around.
 */
namespace PELMEDEX.ThinClient.Plugins
{
    using System.Collections.Generic;

    public class PluginConfigurations :
        List<PluginConfiguration>
    {
        public PluginConfigurations()
        {
        }
    }
}
