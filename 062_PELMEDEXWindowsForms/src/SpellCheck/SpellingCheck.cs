namespace PELMEDEX.Windows.Forms.SpellCheck
{
	/// <summary>The result of checking one word: right (IsWordOK) or misspelled (MispelledWord).</summary>
	public class SpellingCheck
	{
		public SpellingCheck(bool isWordOK, MisspelledWord misspelled) { IsWordOK = isWordOK; MispelledWord = misspelled; }
		public bool IsWordOK { get; private set; }
		public MisspelledWord MispelledWord { get; private set; }
		public string Word { get { return MispelledWord == null ? null : MispelledWord.Word; } }
	}
}
