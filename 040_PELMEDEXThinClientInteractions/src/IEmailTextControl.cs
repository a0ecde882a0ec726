using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Common interface for the controls that edit the text of an e-mail.
	/// </summary>
	public interface IEmailTextControl
	{
		/// <summary>
		/// The control that does the editing, for layout and focus.
		/// </summary>
		Control TextControl { get; }

		string Body { get; set; }

		void InsertText(string insert, bool selectInsertText);
		/// <summary>
		/// replaceLineBreaks chooses whether line breaks in the inserted text are converted.
		/// </summary>
		void InsertText(string insert, bool selectInsertText, bool replaceLineBreaks);

		/// <summary>
		/// Raised when the body text changes.
		/// </summary>
		event EventHandler TextModified;

		void SetFocus();

		bool Enabled { get; set; }

		void HandleSpellCheckReplace(PELMEDEX.Windows.Forms.SpellCheck.SpellCheckActionArgs args);
	}
}
