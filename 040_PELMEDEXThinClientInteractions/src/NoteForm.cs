/*
 * Keeps at most one note editor per interaction in a static map. ShowCommonForm brings the open
 * window forward or creates a new one, and each window removes itself from the map when it closes.
 * The editor loads the interaction's Eic_Note attribute when it is built. On OK it writes the
 * edited text back and logs a warning if the write fails. Both server calls are skipped while the
 * connection is down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Edits the note of an interaction (its Eic_Note attribute): one window per interaction, opened over its owner;
	/// OK writes the text back to the server.
	/// </summary>
	internal class NoteForm : Form
	{
		/// <summary>
		/// Keyed by interaction; every read and write locks the dictionary itself, both in
		/// ShowCommonForm and in the FormClosed handler.
		/// </summary>
		private static readonly Dictionary<Interaction, NoteForm> s_Forms = new Dictionary<Interaction, NoteForm>();
		private readonly Interaction _interaction;
		private readonly TextBox _text = new TextBox();

		private NoteForm( Interaction interaction )
		{
			_interaction = interaction;
			Text = Localization.LoadString( "NOTE_FORM_TITLE" );
			ClientSize = new Size( 360, 220 );
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			_text.Multiline = true;
			_text.ScrollBars = ScrollBars.Vertical;
			_text.AcceptsReturn = true;
			_text.SetBounds( 8, 8, 344, 170 );
			_text.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			string note;
			// With no connection, or no stored note, the box starts empty.
			if( ConnManager.Up && ConnManager.Interactions.QueryAttribute( interaction, "Eic_Note", out note ) )
				_text.Text = note;

			Button ok = new Button { Text = Localization.LoadString( "NOTE_FORM_OK" ), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			ok.SetBounds( 196, 186, 75, 25 );
			ok.Click += OnOk;
			Button cancel = new Button { Text = Localization.LoadString( "NOTE_FORM_CANCEL" ), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			cancel.SetBounds( 277, 186, 75, 25 );
			Controls.AddRange( new Control[] { _text, ok, cancel } );
			CancelButton = cancel;
		}

		/// <summary>Shows the interaction's note window, bringing an open one to the front.</summary>
		public static void ShowCommonForm( Interaction interaction, IWin32Window owner )
		{
			if( interaction == null )
				return;

			NoteForm form;
			lock( s_Forms )
			{
				// A disposed window left in the map is treated like a missing one and replaced.
				if( !s_Forms.TryGetValue( interaction, out form ) || form.IsDisposed )
				{
					form = new NoteForm( interaction );
					s_Forms[ interaction ] = form;
					form.FormClosed += delegate { lock( s_Forms ) s_Forms.Remove( interaction ); };
				}
			}

			// A window that is already showing is only activated; a new one is shown modeless over
			// the given owner.
			if( form.Visible )
				form.Activate();
			else
				form.Show( owner );
		}

		private void OnOk( object sender, EventArgs e )
		{
			// The text is saved only while connected; when disconnected the edits are dropped
			// without a warning. Close also raises FormClosed, which removes this window from
			// s_Forms.
			if( ConnManager.Up && !ConnManager.Interactions.SetAttribute( _interaction, "Eic_Note", _text.Text ) )
				TraceTopics.Interactions.warning( "NoteForm could not set the note of intc:{}", _interaction );
			Close();
		}
	}
}
