// Stand-in for the vendor client SDK (PELMEDEX.IceLib): who left a voicemail.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class VoicemailSender
    {
        public VoicemailSender(string name) { Name = name ?? string.Empty; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }
}
