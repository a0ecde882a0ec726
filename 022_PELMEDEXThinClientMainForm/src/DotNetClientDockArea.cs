using System;
// using PELMEDEX.Client.Common.Interactions;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// An extension of ClientDockArea that provides a ClientDockLayout that is aware of the MakeCall/Status combo dock zone.
	/// </summary>
	public class DotNetClientDockArea : ClientDockArea
	{
		/// <summary>
		/// Creater for this type of ClientDockArea's corresponding ClientDockLayout.
		/// </summary>
		/// <returns>A DotNetClientDockLayout.</returns>
		protected override PELMEDEX.ThinClient.Docking.DockLayout GetNewCoreDockLayout()
		{
			// Makes layouts built for this area create the Make Call/Status aware zones and XML
			// handling.
			return new DotNetClientDockLayout();
		}

		/// <summary>
		/// Gets the Make Call / Status Combo dock zone instance contained by this layout.
		/// </summary>
		/// <returns>Instance of the DotNetClientDockZoneTabControl or null.</returns>
		public DotNetClientDockZoneTabControl GetDotNetClientDockZoneTabControl()
		{
			// Type stays null until the first combo zone is constructed, so before that no zone
			// can be found and null is returned.
			if(null != DotNetClientDockZoneTabControl.Type)
			{
				DockZoneArrayList list = new DockZoneArrayList();
				if( GetDockZonesForType(DotNetClientDockZoneTabControl.Type, ref list, true) > 0 )
				{
					// Only the first matching zone is used; further combo zones are ignored.
					return list.Item(0) as DotNetClientDockZoneTabControl;
				}
			}
			return null;
		}

		/// <summary>
		/// Sets focus to the Make Call panel in the Make Call Dock Zone.
		/// </summary>
		/// <returns>True if the focus was set (i.e. if the Make Call dock zone is found), false if not.</returns>
		public bool SetFocusToMakeCall()
		{
			// Focus failures are traced and reported as false rather than thrown to the caller.
			try
			{			
				DotNetClientDockZoneTabControl zone = GetDotNetClientDockZoneTabControl();
				if(null != zone)
				{
					// The panels exist only after OnAfterDockTabControlProcessing has run, so a
					// new zone may return false here.
					if(null != zone.MakeCallPanel)
					{
						zone.MakeCallPanel.Focus();
						return true;
					}
				}
			}
			catch( Exception exception )
			{
				TraceTopics.ThinClient.exception(exception, "Exception caught in SetFocusToMakeCall");
			}
			return false;
		}

		/// <summary>
		/// Sets focus to the Status panel in the Make Call Dock Zone.
		/// </summary>
		/// <returns>True if the focus was set (i.e. if the Make Call dock zone is found), false if not.</returns>
		public bool SetFocusToStatus()
		{
			try
			{			
				DotNetClientDockZoneTabControl zone = GetDotNetClientDockZoneTabControl();
				if(null != zone)
				{
					// Status panel null until OnAfterDockTabControlProcessing runs.
					if(null != zone.StatusPanel)
					{
						zone.StatusPanel.Focus();
						return true;
					}
				}
			}
			catch( Exception exception )
			{
				TraceTopics.ThinClient.exception(exception, "Exception caught in SetFocusToStatus");
			}
			return false;
		}
	}
}
