namespace PELMEDEX.SIPSoftStation.Desktop
{
    #region Class: HelpIDs

    /// <summary>
    /// Defines help topic IDs.
    /// </summary>
    abstract class HelpIDs
    {
        #region Protected Methods and Constructor

        /// <summary>
        /// The type only groups static topic IDs. Being abstract with a protected constructor, it
        /// cannot be created directly.
        /// </summary>
        protected HelpIDs()
        {
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the topic ID for the Make Call Interface online help.
        /// </summary>
        internal static int MakeCallInterface = 1;

        /// <summary>
        /// Gets the topic ID for the Configure Options online help.
        /// </summary>
        internal static int ConfigureOptions = 2;

        #endregion
    }

    #endregion
}
