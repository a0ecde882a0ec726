// Stand-in for PELMEDEX.Cafe.Interface.CafeTracing of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface
{
    /// <summary>Starts the shell's tracing once; modules call Init from their trace-topic classes.</summary>
    public static class CafeTracing
    {
        private static bool _initialized;

        public static bool IsInitialized { get { return _initialized; } }

        public static void Init()
        {
            _initialized = true;
        }
    }
}
