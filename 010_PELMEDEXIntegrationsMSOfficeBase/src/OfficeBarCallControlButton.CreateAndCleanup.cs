using Microsoft.Office.Core;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	internal partial class OfficeBarCallControlButton
	{
		/// <summary>
		/// Adds an icon button for the action to the command bar: disabled until the client reports the
		/// Capability bit, with the action's image, and clicks going to Button_Click.
		/// </summary>
		public OfficeBarCallControlButton(Disp_CommandBar CmdBar, int Capability, eActnType ActionType, string Caption, string Tag)
		{
			m_capability = Capability;
			m_actionType = ActionType;
			bool created = false;
			m_button = ToolbarHelpers.GetButton(null, CmdBar.Controls, Caption, Tag, true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
			if( m_button != null )
			{
				m_button.Style = MsoButtonStyle.msoButtonIcon;
				m_button.TooltipText = Caption;
				m_button.Enabled = false;
				m_button.SetButtonImage(GetOfficeButtonImageForActionType(ActionType), true);
				m_button.Button.Click += new _CommandBarButtonEvents_ClickEventHandler(Button_Click);
			}
		}

		/// <summary>
		/// Unhooks the click and releases the button.
		/// </summary>
		public void Cleanup()
		{
			if( m_button != null )
			{
				m_button.Button.Click -= new _CommandBarButtonEvents_ClickEventHandler(Button_Click);
				m_button.Dispose();
				m_button = null;
			}
		}
	}
}
