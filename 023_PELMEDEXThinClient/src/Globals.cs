/*
 * Holds one process-wide SynchronizationContext that any code can read or replace.
 */
using System.Threading;

namespace PELMEDEX.ThinClient
{
    public static class Globals
    {
        public static SynchronizationContext UISynchronizationContext;
    }
}
