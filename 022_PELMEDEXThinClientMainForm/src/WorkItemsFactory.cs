namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Summary description for WorkItemsFactory.
	/// </summary>
    public class WorkItemsFactory : PELMEDEX.ThinClient.Desktop.ADockPageFactory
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
            // Work items pages take the description itself; anything else returns null for the
            // next factory.
            if (pd.IsWorkItems)
			{
                return new PELMEDEX.ThinClient.ProcessAutomation.WorkItems(pd);
			}
  
			return null;
		}
		#endregion Create methods
    }
}
