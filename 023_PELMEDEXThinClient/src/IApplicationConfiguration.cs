/*
 * Exposes one read-only string property, InstallDirectory, with no setter.
 */
namespace PELMEDEX.ThinClient
{
    public interface IApplicationConfiguration
    {
        string InstallDirectory { get; }
    }
}
