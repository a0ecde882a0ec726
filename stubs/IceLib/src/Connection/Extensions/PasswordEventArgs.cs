// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a password expiry notice (ages in days).
using System;

namespace PELMEDEX.IceLib.Connection.Extensions
{
    public class PasswordEventArgs : EventArgs
    {
        public int PasswordAge { get; set; }
        public int PasswordMaxAge { get; set; }
        public int PasswordNagAge { get; set; }
        public string Text { get; set; } = string.Empty;
    }
}
