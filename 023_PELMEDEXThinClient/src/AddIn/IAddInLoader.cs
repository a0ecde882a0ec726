/*
 * Exposes two parameterless operations, Load and Unload, neither returning a value.
 */
namespace PELMEDEX.ThinClient.AddIn
{
    public interface IAddInLoader
    {
        void Load();
        void Unload();
    }
}
