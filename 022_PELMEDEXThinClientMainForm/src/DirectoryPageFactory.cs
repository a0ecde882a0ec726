namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Factory class that creates directory dock pages.
	/// </summary>
    public class DirectoryPageFactory : PELMEDEX.ThinClient.Desktop.ADockPageFactory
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
            // Only directory descriptions are handled here; any other description returns null so
            // the next factory in the list gets its turn.
            if (pd.IsDirectory)
			{
                try
                {
                    return new PELMEDEX.ThinClient.Directory.DirectoryPage(pd);
                }
                catch (System.Exception e)
                {
                    // A failing directory page is only traced and yields null, so the caller never
                    // sees this exception and moves on to the next factory.
                    TraceTopics.ThinClient.exception(e, "Exception caught in DirectoryPageFactory.Create.");
                }
			}
  
			return null;
		}
		#endregion Create methods
    }
}
