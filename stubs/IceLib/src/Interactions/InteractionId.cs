// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the server's number of an interaction.
namespace PELMEDEX.IceLib.Interactions
{
    public struct InteractionId
    {
        public InteractionId(long id) { Id = id; }

        public long Id { get; }

        public static bool operator ==(InteractionId a, InteractionId b) { return a.Id == b.Id; }
        public static bool operator !=(InteractionId a, InteractionId b) { return a.Id != b.Id; }
        public override bool Equals(object obj) { return obj is InteractionId && ((InteractionId)obj).Id == Id; }
        public override int GetHashCode() { return Id.GetHashCode(); }
        public override string ToString() { return Id.ToString(); }
    }
}
