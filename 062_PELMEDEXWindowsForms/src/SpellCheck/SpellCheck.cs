/*
 * Finds the words in SpellcheckText with a regular expression and asks the engine about each one,
 * synchronously on the calling thread. Each misspelled word is raised as a SpellingCheck holding
 * its position, length and suggestions. After the loop, one completion event reports the reason.
 * StopChecking only sets a flag that the loop reads before each word, so it can be called from a
 * result handler or from another thread.
 */
using System;
using System.Text.RegularExpressions;
using PELMEDEX.Windows.Forms.SpellCheck.Dictionary;

namespace PELMEDEX.Windows.Forms.SpellCheck
{
	/// <summary>
	/// Checks SpellcheckText word by word with an engine: raises SpellCheckResults for each misspelled word, then
	/// SpellCheckCompleted (EndOfText after mistakes, NoMistakesFound, or SpellCheckAborted when stopped).
	/// </summary>
	public class SpellCheck
	{
		public enum SpellCompletedReason { EndOfText, NoMistakesFound, SpellCheckAborted }

		public class SpellResultArgs : EventArgs
		{
			public SpellResultArgs(SpellingCheck toCheck) { ToCheck = toCheck; }
			public SpellingCheck ToCheck { get; private set; }
		}

		public class SpellCompletedArgs : EventArgs
		{
			public SpellCompletedArgs(SpellCompletedReason reason) { Reason = reason; }
			public SpellCompletedReason Reason { get; private set; }
			public bool WasCanceled { get { return Reason == SpellCompletedReason.SpellCheckAborted; } }
		}

		/// <summary>
		/// A word is a letter followed by any letters or apostrophes, so "don't" is one word and a
		/// digit ends a word.
		/// </summary>
		private static readonly Regex s_Word = new Regex(@"[\p{L}][\p{L}']*", RegexOptions.Compiled);
		private readonly ISpellChecker _engine;
		private volatile bool _stop;

		public SpellCheck(ISpellChecker engine, string text) { _engine = engine; SpellcheckText = text; }

		public string SpellcheckText { get; set; }
		public event EventHandler<SpellResultArgs> SpellCheckResults;
		public event EventHandler<SpellCompletedArgs> SpellCheckCompleted;

		/// <returns>False when the engine has no dictionaries.</returns>
		public bool StartChecking()
		{
			// An engine that is not yet initialized is initialized here if it is available; when
			// that fails, no event is raised and false is returned.
			if (!_engine.IsInitialized && !(_engine.IsAvailable && _engine.Initialize())) return false;
			_stop = false;
			bool mistakes = false;
			foreach (Match m in s_Word.Matches(SpellcheckText ?? string.Empty))
			{
				if (_stop) break;
				ISpellingSuggestion[] suggest;
				// A true result means the word is spelled correctly, so it is skipped.
				if (_engine.GetSpellingSuggestions(m.Value, out suggest)) continue;
				mistakes = true;
				var word = new MisspelledWord { iWordStart = m.Index, iWordLen = m.Length, Word = m.Value,
					vecSuggestions = Array.ConvertAll(suggest ?? new ISpellingSuggestion[0], s => s.Result) };
				EventHandler<SpellResultArgs> r = SpellCheckResults;
				if (r != null) r(this, new SpellResultArgs(new SpellingCheck(false, word)));
			}
			EventHandler<SpellCompletedArgs> c = SpellCheckCompleted;
			// Aborted wins over the other reasons, even when mistakes were already reported.
			if (c != null) c(this, new SpellCompletedArgs(_stop ? SpellCompletedReason.SpellCheckAborted : mistakes ? SpellCompletedReason.EndOfText : SpellCompletedReason.NoMistakesFound));
			return true;
		}

		public void StopChecking() { _stop = true; }
	}
}
