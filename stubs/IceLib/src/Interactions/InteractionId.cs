// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the server's number of an interaction (a reference type: callers compare it with null).
namespace PELMEDEX.IceLib.Interactions
{
    public class InteractionId
    {
        public InteractionId(long id) { Id = id; }

        /// <summary>An id as the server writes it (decimal digits).</summary>
        public InteractionId(string id)
        {
            long n;
            if (!long.TryParse(id, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out n)) throw new IceLibException("'" + id + "' is not an interaction id.");
            Id = n;
        }

        public long Id { get; }

        public static bool operator ==(InteractionId a, InteractionId b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(InteractionId a, InteractionId b) { return !(a == b); }
        public override bool Equals(object obj) { InteractionId o = obj as InteractionId; return !ReferenceEquals(o, null) && o.Id == Id; }
        public override int GetHashCode() { return Id.GetHashCode(); }
        public override string ToString() { return Id.ToString(); }
    }
}
