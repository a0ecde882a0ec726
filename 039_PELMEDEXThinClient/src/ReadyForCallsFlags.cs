/*
 * Bit flags that say when to become ready for calls; zero means neither case.
 */
namespace PELMEDEX.ThinClient
{
    public class ReadyForCallsFlags
    {
        public const int ReadyForCallsNone              = 0;
        public const int ReadyForCallsAfterLogin        = 0x00000001;
        public const int ReadyForCallsAfterChangeStation = 0x00000002;
    }
}
