// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the server's password rules and the age of a user's password (days).
namespace PELMEDEX.IceLib.Connection.Extensions
{
    public class PasswordPolicy
    {
        /// <summary>Days since the password was set; negative when it was never changed (first logon).</summary>
        public int CurrentAge { get; set; }
        public int MinimumAge { get; set; }
        /// <summary>Days a password lasts; 0 or less: it never expires.</summary>
        public int MaximumAge { get; set; }
        /// <summary>Days before expiry in which the user is warned.</summary>
        public int MaximumNagPeriod { get; set; }
        public int MinimumLength { get; set; }
        /// <summary>How many earlier passwords a new one must differ from.</summary>
        public int UniquenessConstraint { get; set; }
        public bool AllSequentialDigitsAllowed { get; set; }
        public bool MustChangePassword { get; set; }
    }
}
