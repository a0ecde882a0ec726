using System.ComponentModel;
using System.Drawing;

namespace PELMEDEX.ThinFax.Config
{
	/// <summary>
	/// Font settings as text ("Arial, 9.75pt, style=Bold").
	/// </summary>
	public static class Helpers
	{
		public static readonly Font DefaultFont = new Font("Arial", 9.75f, FontStyle.Regular);

		public static string SerializeFont(Font font)
		{
			return font == null ? string.Empty : TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(font);
		}

		/// <returns>The font, or DefaultFont for an empty or unreadable text.</returns>
		public static Font DeserializeFont(string text)
		{
			if (string.IsNullOrEmpty(text)) return DefaultFont;
			try { return (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(text) ?? DefaultFont; }
			catch (System.Exception) { return DefaultFont; }
		}
	}
}
