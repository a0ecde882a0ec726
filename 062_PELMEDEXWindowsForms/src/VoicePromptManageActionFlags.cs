using System;

namespace PELMEDEX.Windows.Forms
{
	/// <summary>Actions on a user's voice prompt, sent to the server as the action code of IVoicePrompts.ManageVoicePrompts.</summary>
	[Flags]
	public enum VoicePromptManageActionFlags
	{
		RECORD = 1,
		PLAY = 2,
		RESET = 4,
		SAVE = 8,
		DONE = 16
	}
}
