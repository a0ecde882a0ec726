using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Asks for the orbit to park a call in: the call is named with the orbit (Eic_OrbitName, the Orbit Queue page's
	/// first column) and parked on the user's own queue, from where the Orbit Queue page lists it.
	/// </summary>
	internal class OrbitPark : Form
	{
		private readonly Interaction _interaction;
		private readonly TextBox _orbit = new TextBox();

		private OrbitPark( Interaction interaction )
		{
			_interaction = interaction;
			Text = Localization.LoadString( "ORBIT_PARK_TITLE" );
			ClientSize = new Size( 300, 90 );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			Label label = new Label { Text = Localization.LoadString( "ORBIT_COLUMN" ), AutoSize = true, Location = new Point( 8, 14 ) };
			_orbit.SetBounds( 90, 10, 200, 20 );
			_orbit.TextChanged += delegate { _ok.Enabled = _orbit.Text.Trim().Length > 0; };
			_ok = new Button { Text = Localization.LoadString( "ORBIT_PARK_OK" ), DialogResult = DialogResult.OK, Enabled = false };
			_ok.SetBounds( 134, 56, 75, 25 );
			Button cancel = new Button { Text = Localization.LoadString( "ORBIT_PARK_CANCEL" ), DialogResult = DialogResult.Cancel };
			cancel.SetBounds( 215, 56, 75, 25 );
			Controls.AddRange( new Control[] { label, _orbit, _ok, cancel } );
			AcceptButton = _ok;
			CancelButton = cancel;
		}

		private readonly Button _ok;

		/// <summary>Asks for the orbit and parks the call there; nothing happens if the user cancels.</summary>
		public static void ShowOrbiteParkForm( IWin32Window owner, Interaction interaction )
		{
			if( interaction == null || !ConnManager.Up )
				return;

			using( OrbitPark form = new OrbitPark( interaction ) )
			{
				if( form.ShowDialog( owner ) == DialogResult.OK )
					form.Park( form._orbit.Text.Trim() );
			}
		}

		private void Park( string orbit )
		{
			TraceTopics.Interactions.note( "OrbitPark parking intc:{} in orbit:{}", _interaction, orbit );
			if( !ConnManager.Interactions.SetAttribute( _interaction, "Eic_OrbitName", orbit ) )
			{
				TraceTopics.Interactions.warning( "OrbitPark could not name the orbit of intc:{}", _interaction );
				return;
			}
			ConnManager.Interactions.BeginPark( _interaction, ConnManager.User, new AsyncCallback( ParkCompleted ), _interaction );
		}

		private static void ParkCompleted( IAsyncResult result )
		{
			if( ConnManager.Up && !ConnManager.Interactions.EndPark( result ) )
				TraceTopics.Interactions.warning( "OrbitPark.ParkCompleted intc:{} error:{}", result.AsyncState, ConnManager.Session.GetLastErrorText() );
		}
	}
}
