using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// Summary description for GeneralPageFactory.
    /// </summary>
    public class GeneralPageFactory : ADockPageFactory
    {
        /// <summary>
        /// Creates a general page with the description given to us.
        /// </summary>
        /// <param name="pd">The description of the page.</param>
        /// <returns>The dock page or null if the page identifier is unknown.</returns>
        public override DockPage Create(PageDescription pd)
        {
            // Only the "Orbit Queue" page ID is known; any other general page ID falls through to
            // null.
            if (pd.IsGeneralPage)
            {
                switch (pd.PageID)
                {
                    case "Orbit Queue":
                        return new OrbitQueue();
                }
            }

            return null;
        }
    }
}
