namespace PELMEDEX.Windows.Forms.SpellCheck
{
	/// <summary>A spelling engine as the factory hands it out.</summary>
	public interface ISpellChecker
	{
		/// <summary>True when the engine's dictionaries are installed.</summary>
		bool IsAvailable { get; }
		bool IsInitialized { get; }
		/// <summary>Loads the dictionaries; false when none could be loaded.</summary>
		bool Initialize();
		/// <returns>True when the word is spelled right; otherwise suggestions holds the nearest dictionary words.</returns>
		bool GetSpellingSuggestions(string word, out Dictionary.ISpellingSuggestion[] suggestions);
		void Terminate();
	}
}
