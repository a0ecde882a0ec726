namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// Summary description for BasicClientLayoutTemplate.
    /// </summary>
    public class BasicClientLayoutTemplate : ClientDockAreaTemplate
    {
        /// <summary>
        /// Constructs a basic layout template with no way to get out of the default layout.
        /// </summary>
        public BasicClientLayoutTemplate()
            : base()
        {
            ShortDescription = Localization.LoadString("LAYOUT_CLIENT_BASIC_SHORT");
            LongDescription = Localization.LoadString("LAYOUT_CLIENT_BASIC_LONG");
        }

        /// <summary>
        /// Configures all dock areas for a basic client layout.
        /// </summary>
        /// <param name="DockAreasToProcess">List of DockAreas to work with.</param>
        protected override bool ApplyInternal(ClientDockAreaArrayList DockAreasToProcess)
        {
            bool bSuccess = true;

            using (TraceTopics.Desktop.scope("ClientDockAreaTemplate.ApplyInternal()"))
            {
                // Get a lock on the passed in DockAreasToProcess arraylist to make sure that
                // it is not touched while we are iterating.
                lock (DockAreasToProcess)
                {
                    // Iterate through the list and configure all of the dockareas.
                    foreach (ClientDockArea myDockArea in DockAreasToProcess)
                    {
                        // This always returns true; a failure inside the configure call surfaces
                        // as an exception, not a false result.
                        myDockArea.ConfigureForBasicClient();
                    }
                }
            }

            return bSuccess;
        }
    }
}
