using System.Collections.Generic;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Parses raw screen pop data into name/value pairs.
	/// </summary>
	public interface IScreenPopDataParser
	{
		/// <summary>
		/// Turns raw screen pop data into a dictionary of names to values.
		/// </summary>
		IDictionary<string, string> Parse(string rawData);
	}
}
