/*
 * Builds the call control toolbar's controls and tears them down again. FixButtons adds the
 * disabled caller-info caption, then eleven call buttons recorded in m_buttons, then a help icon
 * that starts a new group. Cleanup reverses this. It first stops the call control callbacks, then
 * cleans up each recorded button, detaches the click handlers of caller info and help, and finally
 * deletes the toolbar.
 */
using System;
using Microsoft.Office.Core;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	public partial class CallControlToolbar
	{
		/// <summary>
		/// Puts the controls on the call control toolbar, in order: caller information, the eleven call
		/// buttons (with their action images), then help. Called through OfficeBase.SetImages, which keeps the
		/// user's clipboard safe while images are pasted.
		/// </summary>
		private void FixButtons()
		{
			using( TraceTopics.OfficeBase.scope("FixButtons") )
			{
				// Without a toolbar nothing is created.
				if( m_callControlToolbar == null )
					return;

				// Passed by ref to both GetButton calls; its value is not read here.
				bool created = false;
				// CREATE_DEFAULT lets GetButton create the caller-info control when the toolbar
				// has none.
				m_callerInfo = ToolbarHelpers.GetButton(null, m_callControlToolbar.Controls, s_noCallerInfo, I3_CALL_CONTROL_CALLER_INFO, true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
				if( m_callerInfo != null )
				{
					m_callerInfo.Style = MsoButtonStyle.msoButtonCaption;
					// Disabled, so the caption only shows text. It is still wired to
					// CallerInfo_Click.
					m_callerInfo.Enabled = false;
					m_callerInfo.Button.Click += new _CommandBarButtonEvents_ClickEventHandler(CallerInfo_Click);
				}

				// Track records each button in m_buttons so Cleanup can clean it up.
				m_pickup = Track(new OfficeBarPickupButton(m_callControlToolbar));
				m_hold = Track(new OfficeBarHoldButton(m_callControlToolbar));
				m_transfer = Track(new OfficeBarTransferButton(m_callControlToolbar));
				m_voicemail = Track(new OfficeBarVoicemailButton(m_callControlToolbar));
				m_disconnect = Track(new OfficeBarDisconnectButton(m_callControlToolbar));
				m_listen = Track(new OfficeBarListenButton(m_callControlToolbar));
				m_record = Track(new OfficeBarRecordButton(m_callControlToolbar));
				m_pause = Track(new OfficeBarPauseButton(m_callControlToolbar));
				m_mute = Track(new OfficeBarMuteButton(m_callControlToolbar));
				m_assistance = Track(new OfficeBarAssistanceButton(m_callControlToolbar));
				m_private = Track(new OfficeBarPrivateButton(m_callControlToolbar));

				m_help = ToolbarHelpers.GetButton(null, m_callControlToolbar.Controls, s_helpButtonCaption, I3_CALL_CONTROL_HELP, true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
				if( m_help != null )
				{
					m_help.Style = MsoButtonStyle.msoButtonIcon;
					m_help.TooltipText = s_helpButtonCaption;
					// BeginGroup puts a separator before help, setting it apart from the call
					// buttons.
					m_help.BeginGroup = true;
					m_help.SetButtonImage(s_helpButtonCommandBarButtonImage, true);
					m_help.Button.Click += new _CommandBarButtonEvents_ClickEventHandler(m_help_click);
				}
			}
		}

		private OfficeBarCallControlButton Track(OfficeBarCallControlButton Button)
		{
			m_buttons.Add(Button);
			return Button;
		}

		/// <summary>
		/// Stops the toolbar's updates and clicks, and removes its controls and the toolbar itself.
		/// </summary>
		private void Cleanup()
		{
			// Callbacks stop first, so no call update reaches buttons that are being removed.
			CallControlMultiBase.Instance().RemoveCallControlCallback(this);
			foreach( OfficeBarCallControlButton button in m_buttons )
			{
				button.Cleanup();
			}
			m_buttons.Clear();
			if( m_callerInfo != null )
			{
				// Removed with a new delegate to the same method, which matches the handler added
				// in FixButtons.
				m_callerInfo.Button.Click -= new _CommandBarButtonEvents_ClickEventHandler(CallerInfo_Click);
				m_callerInfo.Dispose();
				m_callerInfo = null;
			}
			if( m_help != null )
			{
				m_help.Button.Click -= new _CommandBarButtonEvents_ClickEventHandler(m_help_click);
				m_help.Dispose();
				m_help = null;
			}
			if( m_callControlToolbar != null )
			{
				// Delete removes the toolbar from the Office command bars before the wrapper is
				// disposed.
				m_callControlToolbar.Delete();
				m_callControlToolbar.Dispose();
				m_callControlToolbar = null;
			}
		}
	}
}
