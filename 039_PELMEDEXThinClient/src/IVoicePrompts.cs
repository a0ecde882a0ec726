using System;

namespace PELMEDEX.ThinClient
{
    public interface IVoicePrompts
    {
        /// Performs a get/release action on all voice prompts which are available for the user.
        bool ManageVoicePrompts(VoicePromptType p_Type, int p_VoicePromptAction);

        /// <summary>
        /// Asynchronous form of ManageVoicePrompts; pass the returned IAsyncResult to
        /// EndManageVoicePrompts.
        /// </summary>
        IAsyncResult BeginManageVoicePrompts(VoicePromptType p_Type, int p_VoicePromptAction, AsyncCallback p_Callback, object p_State);
        bool EndManageVoicePrompts(IAsyncResult p_Result);
    }
}
