namespace PELMEDEX.Windows.Forms.SpellCheck
{
	/// <summary>A misspelled word in a text: where it starts, its length, the word and the engine's suggestions.</summary>
	public class MisspelledWord
	{
		public int iWordStart;
		public int iWordLen;
		public string Word;
		public string[] vecSuggestions;
	}
}
