/*
 * Treats two strings as equal when they match ignoring case under ordinal, current-culture or
 * invariant-culture rules, and shares one instance through Instance.
 */
using System;
using System.Collections.Generic;

namespace PELMEDEX.ThinClient.ClientLib
{
	internal class OcsStatusStringComparer : IEqualityComparer<string>
	{
		private OcsStatusStringComparer()
		{
		}

		public bool Equals(string x, string y)
		{
			return 0 == string.Compare(x, y, StringComparison.OrdinalIgnoreCase) ||
				0 == string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase) ||
				0 == string.Compare(x, y, StringComparison.InvariantCultureIgnoreCase);
		}

		public int GetHashCode(string obj)
		{
			// Hashes the invariant upper-case form, so strings that differ only in case get the
			// same hash.
			return obj.ToUpperInvariant().GetHashCode();
		}

		public static readonly OcsStatusStringComparer Instance = new OcsStatusStringComparer();
	}
}
