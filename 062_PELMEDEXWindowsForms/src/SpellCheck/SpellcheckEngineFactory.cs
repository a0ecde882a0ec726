/*
 * Spelling engine backed by plain word lists. Every *.dic file under the directory, searched
 * recursively, is read into one case-insensitive set. A word is correct when the set holds it;
 * otherwise the suggestions are all dictionary words one edit away, in the order they are found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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
				// Searches the whole directory tree on every call.
				get { return !string.IsNullOrEmpty(_dir) && Directory.Exists(_dir) && Directory.GetFiles(_dir, "*.dic", SearchOption.AllDirectories).Length > 0; }
			}

			private HashSet<string> _words;
			public bool IsInitialized { get { return _words != null; } }

			/// <summary>Reads every *.dic (one word a line; a leading count line and "/flags" are skipped).</summary>
			public bool Initialize()
			{
				if (!IsAvailable) return false;
				var words = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				foreach (string f in Directory.GetFiles(_dir, "*.dic", SearchOption.AllDirectories))
					foreach (string line in File.ReadAllLines(f))
					{
						string w = line.Split('/')[0].Trim();
						// Text after the first '/' is dropped and lines of digits only are
						// skipped, so "colour/MS" adds "colour" and a count line such as "5000"
						// adds nothing.
						if (w.Length > 0 && !w.All(char.IsDigit)) words.Add(w);
					}
				_words = words;
				// The set is kept even when it is empty, so IsInitialized becomes true although
				// false is returned.
				return words.Count > 0;
			}

			/// <summary>Suggestions are the dictionary words one edit (delete, swap, change, insert) away.</summary>
			public bool GetSpellingSuggestions(string word, out Dictionary.ISpellingSuggestion[] suggestions)
			{
				suggestions = null;
				// True means no mistake, so before Initialize, or after Terminate, every word
				// passes.
				if (_words == null || string.IsNullOrEmpty(word) || _words.Contains(word)) return true;
				var found = new List<string>();
				string letters = "abcdefghijklmnopqrstuvwxyz'";
				// TryGetValue yields the dictionary's own spelling, and a word reached by several
				// different edits is added only once.
				Action<string> test = c => { string m; if (c.Length > 0 && _words.TryGetValue(c, out m) && !found.Contains(m)) found.Add(m); };
				// i runs up to word.Length inclusive, so a letter can also be inserted after the
				// last one. Swapping at i=1 turns "teh" into "the".
				for (int i = 0; i <= word.Length; i++)
				{
					if (i < word.Length) test(word.Remove(i, 1));
					if (i < word.Length - 1) test(word.Substring(0, i) + word[i + 1] + word[i] + word.Substring(i + 2));
					foreach (char ch in letters)
					{
						if (i < word.Length) test(word.Substring(0, i) + ch + word.Substring(i + 1));
						test(word.Insert(i, ch.ToString()));
					}
				}
				suggestions = found.Select(w => (Dictionary.ISpellingSuggestion)new Suggestion(w)).ToArray();
				// False marks the word as misspelled even when no suggestion was found.
				return false;
			}

			public void Terminate() { _words = null; }

			public override string ToString() { return "Dictionary engine (" + _dir + ")"; }
		}

		private class Suggestion : Dictionary.ISpellingSuggestion
		{
			public Suggestion(string result) { Result = result; }
			public string Result { get; private set; }
		}
	}
}
