// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the general part of a reverse-whitepages match.
namespace PELMEDEX.IceLib.Tracker
{
    public class ReverseWhitepagesGeneralInfo
    {
        public string DisplayName { get; set; }
        public bool? IsPrivate { get; set; }
        /// <summary>The match is the one the number was resolved to before.</summary>
        public bool? IsDefinitiveResult { get; set; }
        public bool Replicate { get; set; }
    }
}
