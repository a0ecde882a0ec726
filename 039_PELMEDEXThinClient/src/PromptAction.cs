/*
 * Single-bit prompt actions from 0x0001 to 0x0020, with zero for none, so several actions fit in
 * one mask.
 */
namespace PELMEDEX.ThinClient
{
    public class PromptAction
    {
        public const int ePromptActionNone = 0;
        public const int ePromptActionRecord = 0x0001;
        public const int ePromptActionCommit = 0x0002;
        public const int ePromptActionPlay = 0x0004;
        public const int ePromptActionClear = 0x0008;
        public const int ePromptActionCancel = 0x0010;
        public const int ePromptActionPlayAnswer = 0x0020;
    }
}
