using System.Reflection;
using Outlook9;
using PELMEDEX.ThinClient;

namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	/// <CodeDoc>
	/// <remarks runat="server">
	/// This class allows Outlook Contact Pop Engine assemblies to register themselves with an application that hosts the Interaction Client.
	/// <para/>See this sample code to prime yourself how to inherit from this class:
	/// <code>
	///   using System;
	///   using System.Collections;
	///   using PELMEDEX.ThinClient;
	///   using PELMEDEX.Integrations.MSOutlook.Interfaces;
	/// 
	///   namespace Sample
	///   {
	///     public class SampleContactPopEngineRegistrar : AContactPopEngineRegistrar
	///     {
	///       public override void RegisterContactPopEngine(OutlookClientAdministration admin)
	///       {
	///         ContactPopEngineInfo info = admin.RegisterContactPopEngine(System.Reflection.Assembly.GetEntryAssembly().GetName().Name,
	///                                     "Sample Contact Pop Engine", "1.0.0", new SampleContactPopEngine(), true, null);
	///       }
	///     }
	///   }
	/// </code>
	/// </remarks>
	/// </CodeDoc>
	public abstract class AContactPopEngineRegistrar
	{
		/// <CodeDoc>
		/// <remarks runat="server">
		/// Derive from this class and implement this function to perform all your registration operations.  Using  the OutlookClientAdministration object,
		/// call the RegisterContactPopEngine to register your Contact Engine in the Outlook client.
		/// <para/>See this sample code to prime yourself how to inherit from this class:
		/// <code>
		///   using System;
		///   using System.Collections;
		///   using PELMEDEX.ThinClient;
		///   using PELMEDEX.Integrations.MSOutlook.Interfaces;
		/// 
		///   namespace Sample
		///   {
		///     public class SampleContactPopEngineRegistrar : AContactPopEngineRegistrar
		///     {
		///       public override void RegisterContactPopEngine(OutlookClientAdministration admin)
		///       {
		///         ContactPopEngineInfo info = admin.RegisterContactPopEngine(System.Reflection.Assembly.GetEntryAssembly().GetName().Name,
		///                                     "Sample Contact Pop Engine", "1.0.0", new SampleContactPopEngine(), true, null);
		///       }
		///     }
		///   }
		/// </code>
		/// </remarks>
		/// </CodeDoc>
		public virtual void RegisterContactPopEngine(OutlookClientAdministration admin)
		{
		}
	}
}
