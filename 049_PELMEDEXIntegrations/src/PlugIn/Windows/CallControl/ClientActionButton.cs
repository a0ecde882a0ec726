/*
 * Toolstrip button bound to one capability bit and one action type. Callers pass an integer
 * capability mask: a nonzero AND with the button's bit makes it visible (UpdateButtonVisibility)
 * and enabled (UpdateButtonState). For six toggle-style actions, UpdateButtonState also mirrors
 * the matching call-state flag into Checked.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

using PELMEDEX.Integrations;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.Integrations.PlugIn.Windows.CallControl
{
	[ToolStripItemDesignerAvailabilityAttribute( 
		ToolStripItemDesignerAvailability.ToolStrip | 
		ToolStripItemDesignerAvailability.StatusStrip )]

	public class ClientActionButton : System.Windows.Forms.ToolStripButton
	{
        /// <summary>
        /// Each value is a distinct bit, so masks can combine several. COACHING uses bit 31, which
        /// exceeds int.MaxValue and therefore needs the unchecked cast, making it negative.
        /// </summary>
        public enum ClientCapability
        {
            CAPABILITY_NONE = 0,
            CAPABILITY_CONSULT = 1,
            CAPABILITY_DISCONNECT = 2,
            CAPABILITY_HOLD = 4,
            CAPABILITY_LISTEN = 8,
            CAPABILITY_MESSAGING = 16,
            CAPABILITY_MUTE = 32,
            CAPABILITY_PARK = 64,
            CAPABILITY_PAUSE = 128,
            CAPABILITY_PICKUP = 256,
            CAPABILITY_PRIVATE = 512,
            CAPABILITY_RECORD = 1024,
            CAPABILITY_REQUEST_HELP = 2048,
            CAPABILITY_TRANSFER = 4096,
            CAPABILITY_JOIN = 8192,
            CAPABILITY_OBJECTWINDOW = 16384,
            CAPABILITY_COACHING = unchecked((int)0x80000000)
        }

		private ClientCapability m_capability;
		public ClientCapability Capability
		{
			get
			{
				return m_capability;
			}
			set
			{
				m_capability = value;
			}
		}

		/// <summary>
		/// Defaults to eHold, so a button whose action is never set tracks the Held flag.
		/// </summary>
		private eActnType m_action = eActnType.eHold;
		public eActnType ActionType
		{
			get
			{
				return m_action;
			}
			set
			{
				m_action = value;
			}
		}

		public void UpdateButtonState( ButtonStateParams p_Params )
		{

			// Established if the button can be enabled here.													//
			bool bIsEnabled = ( ( (int)m_capability & p_Params.Capabilities ) != 0 );
			
			// Example: a capability of HOLD (4) with Capabilities 6 gives 6 & 4 = 4, so the button
			// is enabled; with Capabilities 1 the result is 0, so it is disabled. CAPABILITY_NONE
			// always yields 0.
			this.Enabled = bIsEnabled;

			// Actions not listed fall to default and keep whatever Checked state they already had.
			switch( m_action )
			{
				// We handle the "checked state" for these buttons ourselves....
				
				case eActnType.eHold:
					this.Checked = p_Params.Held;
					break;

				case eActnType.eListen:
					this.Checked = p_Params.Listening;
					break;

				case eActnType.eMute:
					this.Checked = p_Params.Muted;
					break;

				case eActnType.ePause: // "masquerading" pause!
					this.Checked = p_Params.Paused;
					break;

				case eActnType.ePrivate:
					this.Checked = p_Params.Private;
					break;

				case eActnType.eRecord:
					this.Checked = p_Params.Recorded;
					break;

				default:
					break;

			}

		} // UpdateButtonState( ButtonStateParams p_Params )


		public void UpdateButtonVisibility(int p_Capabilities)
		{
			bool bIsVisible = ( ( p_Capabilities & (int)m_capability ) != 0 );
			
			// Uses the same bit test as UpdateButtonState; Visible is assigned only when it
			// differs from the computed value.
			if(this.Visible != bIsVisible)
			{
				this.Visible = bIsVisible;
			}

		} // UpdateButtonVisibility( int p_Capabilities )

	} // class ClientActionButton : System.Windows.Forms.ToolStripButton
}
