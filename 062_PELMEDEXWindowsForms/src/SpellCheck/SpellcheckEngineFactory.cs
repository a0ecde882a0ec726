using System.IO;

namespace PELMEDEX.Windows.Forms.SpellCheck
{
	/// <summary>Creates the spelling engine whose dictionaries (*.dic) lie under the install directory.</summary>
	public static class SpellcheckEngineFactory
	{
		public static ISpellChecker Create(string installDirectory)
		{
			return new DictionaryEngine(installDirectory);
		}

		private class DictionaryEngine : ISpellChecker
		{
			private readonly string _dir;
			public DictionaryEngine(string dir) { _dir = dir; }
			public bool IsAvailable
			{
				get { return !string.IsNullOrEmpty(_dir) && Directory.Exists(_dir) && Directory.GetFiles(_dir, "*.dic", SearchOption.AllDirectories).Length > 0; }
			}
		}
	}
}
