using System;


namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>Class to hold information about an interaction that is in the process of having contact information retrieved</summary>
	internal class ContactToProcess
	{
		/// <summary>The interaction.</summary>
		public PELMEDEX.ThinClient.Interaction m_Interaction;

		/// <summary>Whether the interaction is incoming.</summary>
		public bool m_bIncoming;


		/// <summary>Constructor.</summary>
		/// <param name="intc">The Interaction.</param>
		/// <param name="Incoming">Whether the interaction is incoming..</param>
		public ContactToProcess(ThinClient.Interaction intc, bool Incoming)
		{
			// Rejecting null here means m_Interaction is never null for any code that receives a
			// ContactToProcess.
			if(null == intc)
				throw new ArgumentNullException("intc", "Interaction was null.  Can't create ContactToProcess with null interaction.");

			m_Interaction = intc;
			m_bIncoming = Incoming;
		}
	} // class ContactToProcess
} // namespace PELMEDEX.Integrations.MSOutlook.Runtime

// DOM-IGNORE-BEGIN
namespace PELMEDEX.Integrations.MSOutlook.Runtime
{

	/// <summary>Implements <see cref="PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineInfo" />.</summary>
	internal class ContactEngine : PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineInfo
	{
		/// <summary>
		/// The empty defaults are always replaced by the constructor. Name and DisplayString end up
		/// non-null, but Version can still be set to null.
		/// </summary>
		private string m_Name = "";
		private string m_DisplayString = "";
		private string m_Version = "";
		private bool m_Configurable;
		private PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineRuntime m_Engine;
		private PELMEDEX.Integrations.MSOutlook.Interfaces.UserCancelledContactPopLookupDelegate m_lookupCancelDelegate;

		/// <summary>Constructor.</summary>
		/// <param name="Name">The name of this engine.</param>
		/// <param name="DisplayString">The string to display when identifying this engine for user configuration.</param>
		/// <param name="Version">The version of the engine.</param>
		/// <param name="Configurable">Whether the engine has user configuration UI.</param>
		/// <param name="Engine">The engine.</param>
		/// <param name="LookupCancelDelegate">Delegate to call when user cancels a lookup.</param>
		public ContactEngine(string Name, string DisplayString, string Version, bool Configurable, PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineRuntime Engine, PELMEDEX.Integrations.MSOutlook.Interfaces.UserCancelledContactPopLookupDelegate LookupCancelDelegate)
		{
			using(TraceTopics.OutlookInteractionClient.scope("ContactEngine ctor"))
			{
				// Only Name and DisplayString are required. Version, Engine and
				// LookupCancelDelegate may each be null.
				if(null == Name)
					throw new ArgumentNullException("Name");

				if(null == DisplayString)
					throw new ArgumentNullException("DisplayString");

				m_Name = Name;
				m_DisplayString = DisplayString;
				m_Version = Version;
				m_Configurable = Configurable;
				m_Engine = Engine;

				m_lookupCancelDelegate = LookupCancelDelegate;

				// This adds the delegate to a runtime-wide event, so Shutdown must be called to
				// remove it. Otherwise it keeps firing on user cancels after the engine is
				// dropped.
				if(null != m_lookupCancelDelegate)
				{
					TraceTopics.OutlookInteractionClient.note("Adding cancel delegate");
					OCRuntime.Instance.UserCancelledLookup += this.m_lookupCancelDelegate;
				}
			}
		} // ContactEngine()


		/// <summary>Shuts the engine down.</summary>
		public void Shutdown()
		{
			using(TraceTopics.OutlookInteractionClient.scope("ContactEngine::Shutdown"))
			{
				// Removes the same delegate instance the constructor added, under the same null
				// condition.
				if(null != m_lookupCancelDelegate)
				{
					TraceTopics.OutlookInteractionClient.note("Removing cancel delegate");
					OCRuntime.Instance.UserCancelledLookup -= this.m_lookupCancelDelegate;
				}
			}
		} // Shutdown()


		/// <summary>Returns <see cref="PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineInfo.DisplayString" />.</summary>
		/// <returns>The display string.</returns>
		public override string ToString()
		{
			// Lists that draw items with ToString therefore show the user-facing display string
			// rather than the type name.
			return m_DisplayString;
		} // ToString()


		/// <summary>The engine.</summary>
		internal PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineRuntime Engine
		{
			get{ return m_Engine; }
		} // Engine


		/// <summary><see cref="PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineInfo.Name" /></summary>
		public string Name 
		{ 
			get { return m_Name; } 
		}

		/// <summary><see cref="PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineInfo.IsConfigurable" /></summary>
		public bool IsConfigurable 
		{ 
			get { return m_Configurable; } 
		}

		/// <summary><see cref="PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineInfo.Version" /></summary>
		public string Version 
		{ 
			get { return m_Version; } 
		}

		/// <summary><see cref="PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineInfo.DisplayString" /></summary>
		public string DisplayString 
		{ 
			get { return m_DisplayString; } 
		}


	} // ContactEngine

} // namespace PELMEDEX.Integrations.MSOutlook.Runtime
// DOM-IGNORE-END
