using System;
using System.Collections.ObjectModel;

using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	/// <summary>
	/// This class is required to tell the PELMEDEX Client how to load your custom code/UI.
	/// </summary>
	public class OcsPluginIdentity : APluginIdentity
	{
		/// <summary>
		/// Returns a key name that can be used as a unique identifier
		/// </summary>
		public override string GetKeyName()
		{
			// Unique key for this plugin; changing it makes the client treat it as a different
			// plugin.
			return "OcsPlugin";
		}

		/// <summary>
		/// Description will be used to present your PlugIn to the PELMEDEX Client users
		/// </summary>
		public override string GetDescription()
		{
			return Strings.OcsPluginDescription;
		}

		/// <summary>
		/// Long description will be used to present your PlugIn to the PELMEDEX Client users
		/// when there's more room
		/// </summary>
		public override string GetLongDescription()
		{
			return Strings.OcsPluginLongDescription;
		}

		/// <summary>
		/// The baseType will be PlugIn or PageFactory or some other PELMEDEX Client class you're inheriting
		/// from in order to add new functionality
		/// </summary>
		public override Type GetImplementedType(Type baseType)
		{
			// Both config plugin base types map to OcsConfigPlugin so either lookup finds it.
			if(baseType == typeof(PELMEDEX.ThinClient.Config.ConfigPlugIn2) || 
				baseType == typeof(PELMEDEX.ThinClient.Config.ConfigPlugIn))
				return typeof(OcsConfigPlugin);
			if(baseType == typeof(PELMEDEX.ThinClient.Desktop.ADockPageFactory))
				return typeof(OcsPageFactory);
			if(baseType == typeof(PELMEDEX.ThinClient.Plugins.APluginTransition))
				return typeof(OcsPluginTransition);
			if(baseType == typeof(PELMEDEX.ThinClient.Directory.DirectoryActionHandler))
				return typeof(OcsDirectoryActionHandler);

			// Null tells the client this plugin implements no type for that base.
			return null;
		}

		/// <summary>
		/// If set to true, setup the PlugIn cannot be deselected or removed during installation
		/// </summary>
		public override bool ShouldBeRequired()
		{
			// Required plugins cannot be deselected or removed during installation.
			return true;
		}

		/// <summary>
		/// Specify additional licenses the plugin needs. Use null if there are no requirements.
		/// </summary>
		public override ReadOnlyCollection<string> GetLicenses()
		{
			// Null means the plugin needs no additional licenses.
			return null;
		}
	}
}
