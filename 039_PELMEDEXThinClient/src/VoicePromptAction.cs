/*
 * Single-bit voice prompt actions from 0x0001 to 0x0010; unlike PromptAction, it has no
 * zero-valued entry for none.
 */
namespace PELMEDEX.ThinClient
{
    public class VoicePromptAction
    {
        public const int eVoicePromptActionRecord = 0x0001;
        public const int eVoicePromptActionCommit = 0x0002;
        public const int eVoicePromptActionPreview = 0x0004;
        public const int eVoicePromptActionClear = 0x0008;
        public const int eVoicePromptActionCancel = 0x0010;
    }
}
