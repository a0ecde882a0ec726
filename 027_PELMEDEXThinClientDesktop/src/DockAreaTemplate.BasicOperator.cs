namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// Summary description for BasicOperatorLayoutTemplate.
    /// </summary>
    public class BasicOperatorLayoutTemplate : ClientDockAreaTemplate
    {
        /// <summary>
        /// Constructs the bas Operator layout template.  Does not allow for off ramping to default client layout
        /// from this layout.
        /// </summary>
        public BasicOperatorLayoutTemplate()
            : base()
        {
            ShortDescription = Localization.LoadString("LAYOUT_OPERATOR_BASIC_SHORT");
            LongDescription = Localization.LoadString("LAYOUT_OPERATOR_BASIC_LONG");
        }

        /// <summary>
        /// Configures all passed in DockAreas for a Basic Operator Layout.
        /// </summary>
        /// <param name="DockAreasToProcess">The DockAreas to process.</param>
        protected override bool ApplyInternal(ClientDockAreaArrayList DockAreasToProcess)
        {
            bool bSuccess = true;

            using (TraceTopics.Desktop.scope("ClientDockAreaTemplate.ApplyInternal()"))
            {
                // Iterate through the list and configure all of the dockareas.
                foreach (ClientDockArea myDockArea in DockAreasToProcess)
                {
                    // Unlike the basic template, this loop does not lock the list.
                    myDockArea.ConfigureForOperatorClient();
                }
            }

            return bSuccess;
        }
    }
}
