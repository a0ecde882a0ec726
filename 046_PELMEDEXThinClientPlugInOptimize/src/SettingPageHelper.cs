using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// class SettingPageHelper.
	/// </summary>
	internal class SettingPageHelper
	{
        /// <summary>
        /// method SettingPageHelper
        /// 
        /// constructor method
        /// </summary>
        public SettingPageHelper()
        {

        }
    }
}
