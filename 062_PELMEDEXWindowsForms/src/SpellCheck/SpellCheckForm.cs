/*
 * Dialog that works through a queue of misspelled words one at a time. SetMispelledWord adds a
 * word and shows it at once when no word is current. Change lets a HandleSpellCheckReplace handler
 * apply the replacement, then shifts the queued word starts by the change in length; Ignore simply
 * moves on. When the queue runs dry, a visible dialog optionally reports completion and closes
 * with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms.SpellCheck
{
	/// <summary>
	/// Steps through the misspelled words given by SetMispelledWord: shows each in its sentence with suggestions;
	/// Change raises HandleSpellCheckReplace, Ignore moves on. Closes with OK after the last word, Cancel when cancelled.
	/// </summary>
	public class SpellCheckForm : Form
	{
		private readonly Queue<SpellingCheck> _words = new Queue<SpellingCheck>();
		/// <summary>
		/// The word now shown. It is null when the queue was empty at the last Next, which lets the
		/// next SetMispelledWord show its word at once.
		/// </summary>
		private SpellingCheck _current;
		private readonly TextBox _context = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Top, Height = 60 };
		private readonly TextBox _changeTo = new TextBox { Dock = DockStyle.Top };
		private readonly ListBox _suggestions = new ListBox { Dock = DockStyle.Fill };
		private readonly Button _change = new Button { Text = "&Change", Dock = DockStyle.Top };
		private readonly Button _ignore = new Button { Text = "&Ignore", Dock = DockStyle.Top };
		private readonly Button _cancel = new Button { Text = "Cancel", Dock = DockStyle.Top, DialogResult = DialogResult.Cancel };

		public SpellCheckForm(string bodyText)
		{
			BodyText = bodyText;
			Text = "Spelling";
			Size = new Size(420, 280);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			CancelButton = _cancel;
			Panel buttons = new Panel { Dock = DockStyle.Right, Width = 100 };
			buttons.Controls.AddRange(new Control[] { _cancel, _ignore, _change });
			Controls.AddRange(new Control[] { _suggestions, _changeTo, _context, buttons });
			// Picking a suggestion copies it into the change box, whose text is what Change sends.
			_suggestions.SelectedIndexChanged += (s, e) => { if (_suggestions.SelectedItem != null) _changeTo.Text = (string)_suggestions.SelectedItem; };
			_change.Click += (s, e) => Change();
			_ignore.Click += (s, e) => Next();
		}

		public string BodyText { get; set; }
		/// <summary>Show a "complete" message when the last word is done.</summary>
		public bool DisplayCompletedMessage { get; set; }
		public event EventHandler<SpellCheckActionArgs> HandleSpellCheckReplace;

		public void SetMispelledWord(SpellingCheck check)
		{
			_words.Enqueue(check);
			if (_current == null) Next();
		}

		private void Change()
		{
			if (_current == null) return;
			var args = new SpellCheckActionArgs(_current, null, _changeTo.Text);
			EventHandler<SpellCheckActionArgs> h = HandleSpellCheckReplace;
			if (h != null) h(this, args);
			// A handler that sets Cancel leaves the queued positions unchanged; either way the
			// form moves to the next word.
			if (!args.Cancel)
			{
				// Later words move by the change in length.
				int delta = _changeTo.Text.Length - _current.MispelledWord.iWordLen;
				// For example, "helo" (4 letters) at 10 changed to "hello" gives a delta of 1, so
				// a queued word at 20 moves to 21, while words at or before 10 stay put.
				foreach (SpellingCheck c in _words)
					if (c.MispelledWord.iWordStart > _current.MispelledWord.iWordStart) c.MispelledWord.iWordStart += delta;
			}
			Next();
		}

		private void Next()
		{
			if (_words.Count == 0)
			{
				_current = null;
				// While the form is not shown, only the current word is cleared and the dialog
				// stays open.
				if (Visible)
				{
					if (DisplayCompletedMessage) LocalizedMessageBox.Show(this, "The spelling check is complete.", Text);
					DialogResult = DialogResult.OK;
					Close();
				}
				return;
			}
			_current = _words.Dequeue();
			MisspelledWord w = _current.MispelledWord;
			string body = BodyText ?? string.Empty;
			// Shows up to 40 characters on each side of the word, clamped to the body. A 5-letter
			// word at 10 in a 100-character body shows characters 0 to 55.
			int from = Math.Max(0, Math.Min(body.Length, w.iWordStart - 40)), to = Math.Min(body.Length, w.iWordStart + w.iWordLen + 40);
			_context.Text = body.Substring(from, to - from);
			_suggestions.Items.Clear();
			_suggestions.Items.AddRange(w.vecSuggestions ?? new string[0]);
			// The change box starts with the first suggestion, or with the word itself when there
			// are none.
			_changeTo.Text = w.vecSuggestions != null && w.vecSuggestions.Length > 0 ? w.vecSuggestions[0] : w.Word;
		}
	}
}
