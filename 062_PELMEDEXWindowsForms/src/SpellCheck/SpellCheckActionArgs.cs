using System;

namespace PELMEDEX.Windows.Forms.SpellCheck
{
	/// <summary>A replacement the user chose: the checked word, the word to replace (when not CheckedWord's own) and the new text.
	/// The receiver sets Cancel when it could not replace.</summary>
	public class SpellCheckActionArgs : EventArgs
	{
		public SpellCheckActionArgs(SpellingCheck checkedWord, MisspelledWord mispelledSuggestionWord, string suggestion)
		{
			CheckedWord = checkedWord; MispelledSuggestionWord = mispelledSuggestionWord; Suggestion = suggestion;
		}
		public SpellingCheck CheckedWord { get; private set; }
		public MisspelledWord MispelledSuggestionWord { get; private set; }
		public string Suggestion { get; private set; }
		public bool Cancel { get; set; }
	}
}
