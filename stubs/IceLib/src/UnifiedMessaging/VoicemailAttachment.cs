// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the recording (audio file) attached to a voicemail.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class VoicemailAttachment
    {
        public VoicemailAttachment(string id, string name) { Id = id; Name = name; }
        public string Id { get; private set; }
        /// <summary>File name with extension (.wav).</summary>
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }
}
