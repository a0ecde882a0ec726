// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the server's number of a conference (attribute Eic_ConferenceId).
namespace PELMEDEX.IceLib.Interactions
{
    public class ConferenceId
    {
        public ConferenceId(long id) { Id = id; }

        public long Id { get; private set; }

        public override bool Equals(object obj) { ConferenceId o = obj as ConferenceId; return o != null && o.Id == Id; }
        public override int GetHashCode() { return Id.GetHashCode(); }
        public override string ToString() { return Id.ToString(); }
    }
}
