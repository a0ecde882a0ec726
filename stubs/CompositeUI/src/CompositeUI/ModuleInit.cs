// Stand-in for Microsoft.Practices.CompositeUI.ModuleInit (Composite UI application block): the base of a module
// that a shell loads; the shell calls AddServices first, then Load.
namespace Microsoft.Practices.CompositeUI
{
    public class ModuleInit
    {
        /// <summary>Registers the module's services with the shell (before any module is loaded).</summary>
        public virtual void AddServices()
        {
        }

        /// <summary>Starts the module.</summary>
        public virtual void Load()
        {
        }
    }
}
