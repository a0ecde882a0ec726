/*
 * Consecutive integer codes 0 to 4 for process automation object kinds, with 0 for none; they are
 * not single bits.
 */
namespace PELMEDEX.ThinClient
{
    public class ProcessAutomationObjectType
    {
        public const int ProcessAutomationObjectTypeNone = 0;
        public const int ProcessAutomationObjectTypeProcess = 1;
        public const int ProcessAutomationObjectTypeAction = 2;
        public const int ProcessAutomationObjectTypeTask = 3;
        public const int ProcessAutomationObjectTypeScript = 4;
    }
}
