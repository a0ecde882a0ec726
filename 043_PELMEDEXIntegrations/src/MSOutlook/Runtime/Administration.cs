/*
 * Exposes contact-pop engine administration to COM clients by passing each call unchanged to the
 * shared OCRuntime.Instance. Every member wraps that call in a trace scope on the
 * OutlookInteractionClient topic, so the trace records entry into and exit from each call. The
 * using block ends the scope even when the runtime throws or the value is returned from inside it.
 * This class keeps no state of its own: registration results, the engine table and the inbound and
 * outbound enablement flags all come from the runtime.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using PELMEDEX.Integrations.MSOutlook.Interfaces;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// COM clients create this class through the ProgId and the fixed Guid, so changing either one
	/// breaks callers that already use them.
	/// </summary>
	[ComVisible(true), ProgId("PELMEDEX.Integrations.Outlook.Administration"), Guid("4A3E1E89-A287-478d-90D1-1CB9CDA584F7")]
	public class Administration
		: OutlookClientAdministration
	{
		/// <summary>
		/// COM activation needs a public parameterless constructor, and this class needs nothing
		/// else set up.
		/// </summary>
		public Administration()
		{
		}

		public ContactPopEngineInfo RegisterContactPopEngine(string Name, string DisplayString, string Version, ContactPopEngineRuntime Engine, bool IsConfigurable, UserCancelledContactPopLookupDelegate LookupCancelDelegate)
		{
		    ContactPopEngineInfo cpei;

		    using (TraceTopics.OutlookInteractionClient.scope("Administration::RegisterContactPopEngine"))
		    {
		        cpei = OCRuntime.Instance.RegisterContactPopEngine(Name, DisplayString, Version, Engine, IsConfigurable, LookupCancelDelegate);
		    }
		    return cpei;
		}

		public Hashtable RegisteredContactPopEngines
		{
			get
			{
			    using (TraceTopics.OutlookInteractionClient.scope("Administration::RegisteredContactPopEngines"))
			    {
			        return OCRuntime.Instance.RegisteredContactPopEngines;	
			    }
			}
		}

		public void UnregisterContactPopEngine(string EngineName)
		{
		    using (TraceTopics.OutlookInteractionClient.scope("Administration::UnregisterContactPopEngine(EngineName='{}')", EngineName))
		    {
		        OCRuntime.Instance.UnregisterContactPopEngine(EngineName);
		    }
		}

		public ContactPopEngineInfo GetRegisteredContactPopEngineInfo(string EngineName)
		{
		    using (TraceTopics.OutlookInteractionClient.scope("Administration::GetRegisteredContactPopEngineInfo(EngineName='{}')", EngineName))
		    {
		        return OCRuntime.Instance.GetRegisteredContactPopEngineInfo(EngineName);	
		    }
		}

		public bool IsInboundContactPopEnabled()
		{
			bool b;

		    using(TraceTopics.OutlookInteractionClient.scope("Administration::IsInboundContactPopEnabled"))
		    {
		        b = OCRuntime.Instance.IsInboundContactPopEnabled();
		    }
		    return b;
		}

		public bool IsOutboundContactPopEnabled()
		{
			bool b;

		    using(TraceTopics.OutlookInteractionClient.scope("Administration::IsOutboundContactPopEnabled"))
		    {
		        b = OCRuntime.Instance.IsOutboundContactPopEnabled();
		    }
			return b;
		}
	}
}
