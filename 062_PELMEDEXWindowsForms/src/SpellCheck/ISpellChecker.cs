namespace PELMEDEX.Windows.Forms.SpellCheck
{
	/// <summary>A spelling engine as the factory hands it out.</summary>
	public interface ISpellChecker
	{
		/// <summary>True when the engine's dictionaries are installed.</summary>
		bool IsAvailable { get; }
	}
}
