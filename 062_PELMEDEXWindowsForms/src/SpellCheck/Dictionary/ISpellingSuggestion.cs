namespace PELMEDEX.Windows.Forms.SpellCheck.Dictionary
{
	/// <summary>One word a spelling engine suggests.</summary>
	public interface ISpellingSuggestion
	{
		string Result { get; }
	}
}
