using System;
using System.Globalization;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.Client.Common.Interactions;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// An extension of the ClientDockLayout.
	/// </summary>
	public class DotNetClientDockLayout : ClientDockLayout
	{
		/// <summary>
		/// Response to DockLayout.GetNewDockLayout method.
		/// </summary>
		/// <param name="ContextInfo">Context information.</param>
		/// <returns>A DotNetClientDockLayout.</returns>
		public override DockLayout GetNewDockLayout(string ContextInfo)
		{
			// Nested layouts are also of this type so their zones keep the combo-zone handling.
			return new DotNetClientDockLayout();
		}

		/// <summary>
		/// Response to DockLayout.GetNewDockZone method.
		/// </summary>
		/// <param name="ContextInfo">Context information.</param>
		/// <returns>A DotNetClientDockZoneTabControl.</returns>
		public override PELMEDEX.ThinClient.Docking.DockZone GetNewDockZone(string ContextInfo)
		{
			// If the context is the top dock zone and we're running in the Outlook addin,
			// return a special zone.
			if( (null != ContextInfo) && string.Compare(ContextInfo, "DOCK_ZONE_TOP", true, CultureInfo.InvariantCulture) == 0 &&
				ProcessInfo.RunningInOutlookClient() != ProcessInfo.RIPResult.NO)
			{
				// The combo zone is only produced for the top zone, compared case-insensitively,
				// when the Outlook check does not answer False, so an uncertain answer counts as
				// Outlook.
				return new DotNetClientDockZoneTabControl();
			}
			return new ClientDockZoneTabControl();
		}

		/// <summary>
		/// Response to DockZone.CreateDockCoreInstanceFromCustomXML method.
		/// </summary>
		/// <param name="xtr">The XML data.</param>
		/// <returns>The DockCore instance that was desired or null.</returns>
		public override PELMEDEX.ThinClient.Docking.DockCore CreateDockCoreInstanceFromCustomXML(PELMEDEX.ThinClient.Docking.DockXmlTextReader xtr)
		{
			DockCore core = null;
			try
			{
				if(null != xtr)
				{
					// Layout is checked before zone, so an element flagged both ways becomes a
					// layout.
					if(xtr.GetAttributeAsBool("isDockLayout", false))
					{
						core = new DotNetClientDockLayout();
					}
					else if(xtr.GetAttributeAsBool("isDockZone", false))
					{
						// The flag written by SaveToXMLCustom restores a combo zone when a saved
						// layout is reloaded.
						if(xtr.GetAttributeAsBool("isMakeCallAndStatusZone", false))
						{
							core = new DotNetClientDockZoneTabControl();
						}
						else
						{
							core = new ClientDockZoneTabControl();
						}
					}
				}
			}
			catch( Exception exception )
			{
				// Bad XML is traced and yields null instead of stopping the layout load.
				TraceTopics.ThinClient.exception(exception, "Exception caught in CreateDockCoreInstanceFromCustomXML");
			}
			return core;
		}
	}
}
