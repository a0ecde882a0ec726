/*
 * Reads strings from the PELMEDEX.ThinClient.Interactions.Strings resources in this assembly
 * through one static ResourceManager, created when the class is first used, and turns such strings
 * into Windows Forms Keys through KeysParser.
 */
using System.Text;
using System.Resources;
using PELMEDEX.Client.Common.UI;

namespace PELMEDEX.ThinClient.Interactions
{
    internal class Localization
    {
        static Localization m_Instance = new Localization();
        ResourceManager m_Resman;

        private Localization()
        {
            m_Resman = new ResourceManager("PELMEDEX.ThinClient.Interactions.Strings", GetType().Assembly);
        }

        public static string LoadString(string resourceId)
        {
            return m_Instance.m_Resman.GetString(resourceId);
        }

        public static System.Windows.Forms.Keys LoadKeys(string resourceId)
        {
            return KeysParser.Parse(LoadString(resourceId));
        }
    }
}
