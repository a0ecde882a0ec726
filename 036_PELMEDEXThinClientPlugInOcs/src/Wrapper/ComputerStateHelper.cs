// using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper.Resources; (stray: WrapperResources is in PELMEDEX.ThinClient.PlugIn.Ocs)


namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
	public static class ComputerStateHelper
	{
        /// <summary>
        /// Builds the resource key "ComputerState_" plus the enum name, e.g. ComputerState_Custom;
        /// a missing key gives null and any exception gives an empty string.
        /// </summary>
        public static string GetDisplayText(ComputerState state)
        {
            try
            {
                return WrapperResources.ResourceManager.GetString("ComputerState_" + state.ToString());
            }
            catch
            {
                return string.Empty;
            }
        }
	}
}
