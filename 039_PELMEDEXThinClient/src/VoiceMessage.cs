/*
 * Declares voice message playback, stopping and deletion, with events for new, updated and deleted
 * voicemails and for play results. Deletion events carry only the message ID string, while new and
 * update events carry a VoicemailMessage.
 */
using System;

namespace PELMEDEX.ThinClient
{
    public delegate void MessagePlayResultEvent(VoiceMessageResult result);
    public delegate void VoicemailEvent(VoicemailMessage voicemail);
    public delegate void VoicemailDeletedEvent(string voicemailID);
    public delegate void VoicemailWaitingChangedEvent(bool p_On);
    
    public interface IVoiceMessage
    {
        bool VoiceMessagePlay(string p_MessageId, string p_AttachmentId, Boolean MarkAsRead);
        bool VoiceMessageStop();
        bool VoiceMessageDelete(string p_MessageId);
        event VoicemailEvent NewVoicemail;
        event VoicemailEvent VoicemailUpdated;
        event VoicemailDeletedEvent VoicemailDeleted;
        event MessagePlayResultEvent MessagePlayResult;
    }
}
