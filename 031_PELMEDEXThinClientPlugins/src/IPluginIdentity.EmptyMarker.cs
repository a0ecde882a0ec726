// ReSharper disable once CheckNamespace
namespace PELMEDEX.ThinClient.Plugins
{
    /// <summary>
    /// Marker interface. Plug-in identity types are found by this interface's full name.
    /// </summary>
    public interface IPluginIdentity
    {
        
    }
}
