namespace PELMEDEX.ThinClient.Config.DataHelper
{
	/// <summary>
	/// A settings page together with the assemblies that own it.
	/// </summary>
	internal class ConfigPage : ObjectWithOwners
	{
		/// <summary>
		/// Empty until the constructor sets it; the constructor stores whatever it is given, null
		/// included.
		/// </summary>
		private string m_settingPageID = "";

		/// <summary>
		/// Parametrized Constructor
		/// </summary>
		/// <param name="IsInternal"></param>
		/// <param name="AssemblyName"></param>
		/// <param name="SettingPageID"></param>
		public ConfigPage(bool IsInternal, string AssemblyName, string SettingPageID)
			: base(IsInternal, AssemblyName)
		{
			this.m_settingPageID = SettingPageID;
		}

		/// <summary>
		/// Identifier of the setting page.
		/// </summary>
		public string PageIdentifier
		{
			get { return m_settingPageID; }
		}
	}
}
