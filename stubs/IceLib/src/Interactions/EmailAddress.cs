// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an e-mail address with its display name; lists of them are kept on the
// stand-in server as one attribute, "Name <address>" entries separated by ';'.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailAddress
    {
        public EmailAddress(string address, string displayName) { Address = address; DisplayName = displayName; }
        public string Address { get; private set; }
        public string DisplayName { get; private set; }
        public override string ToString() { return string.IsNullOrEmpty(DisplayName) || DisplayName == Address ? Address : DisplayName + " <" + Address + ">"; }

        /// <summary>Same address (ignoring case) and same display name.</summary>
        public override bool Equals(object obj)
        {
            EmailAddress o = obj as EmailAddress;
            return o != null && string.Equals(o.Address, Address, StringComparison.OrdinalIgnoreCase) && string.Equals(o.DisplayName ?? string.Empty, DisplayName ?? string.Empty);
        }

        public override int GetHashCode() { return (Address ?? string.Empty).ToLowerInvariant().GetHashCode(); }

        /// <summary>"Name &lt;address&gt;" or a bare address; null for empty text.</summary>
        internal static EmailAddress Parse(string text)
        {
            text = (text ?? string.Empty).Trim();
            if (text.Length == 0) return null;
            int lt = text.IndexOf('<');
            string address = lt < 0 ? text : text.Substring(lt + 1).TrimEnd('>', ' ');
            string name = lt <= 0 ? address : text.Substring(0, lt).Trim().Trim('"');
            return new EmailAddress(address, name);
        }

        internal static Collection<EmailAddress> ParseList(string text)
        {
            return new Collection<EmailAddress>((text ?? string.Empty).Split(';').Select(Parse).Where(a => a != null).ToList());
        }

        internal static string FormatList(IEnumerable<EmailAddress> addresses)
        {
            return addresses == null ? string.Empty : string.Join("; ", addresses.Where(a => a != null).Select(a => a.ToString()).ToArray());
        }
    }
}
