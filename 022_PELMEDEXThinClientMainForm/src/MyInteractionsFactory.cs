namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// Summary description for MyInteractionsFactory.
    /// </summary>
    public class MyInteractionsFactory : PELMEDEX.ThinClient.Desktop.ADockPageFactory
    {
        #region Create methods
        /// <summary>
        /// Creates a Dock Page of the appropriate type that can either be loaded from XML or placed directly in a dock zone.
        /// </summary>
        /// <param name="pd">thePageDescription object that represents the page to be created.</param>
        /// <returns>The dock page that matches the page category and page ID's provided in the 
        /// PageDescription argument.</returns>
        public override PELMEDEX.ThinClient.Desktop.DockPage Create(PELMEDEX.ThinClient.Desktop.PageDescription pd)
        {
            // Returns a new My Interactions page without passing the description; the page
            // description is filled in by the caller afterwards.
            if (pd.IsMyInteractions)
            {
                return new PELMEDEX.ThinClient.Interactions.MyInteractions();
            }

            return null;
        }
        #endregion Create methods
    }
}
