namespace PELMEDEX.ThinClient.Desktop
{
    ///<summary>
    /// This class represents a custom attribute that an OEM can use to add attributes to a configuration page.
    /// This is known as custom config
    ///</summary>
    public class ConfigPageCustomAttribute
    {
        private string _PageModule;
        private string _PageName;
        private string _AttributeName;
        private string _AttributeValue;

        /// <summary>
        /// The constructor for this class.  There is only one and all of the properties must be supplied.
        /// </summary>
        /// <param name="pageModule">The module for a particular page that can have attributes.  E.g. Global or Controls</param>
        /// <param name="pageName">The name of the actual page.  (Global, CCControl, etc.)  Do not use the localized name!</param>
        /// <param name="attributeName">The name of the attribute you are wanting to add.  Do not put spaces in the name, and use only letters and numbers</param>
        /// <param name="attributeValue">The value for the attribute.  It must be a string</param>
        public ConfigPageCustomAttribute( string pageModule, string pageName, string attributeName, string attributeValue )
        {
            // The values are stored as given with no checks, so a null name or value passes
            // through unchanged.
            _PageModule = pageModule;
            _PageName = pageName;
            _AttributeName = attributeName;
            _AttributeValue = attributeValue;
        }

        ///<summary>
        /// A readonly string that represents the module the custom attribute was created for.  E.g. Global or Controls
        ///</summary>
        public string PageModule
        {
            get { return _PageModule; }
        }

        ///<summary>
        /// A readonly string that represents the page the custom attribute was created for.  E.g. Global, CCControl, etc, and never localized.
        ///</summary>
        public string PageName
        {
            get { return _PageName; }
        }

        ///<summary>
        /// A readonly string that represents the name of the custom attribute.
        ///</summary>
        public string AttributeName
        {
            get { return _AttributeName; }
        }

        ///<summary>
        /// A readonly string that represents the custom attribute.  Currently it MUST be a string.
        ///</summary>
        public string AttributeValue
        {
            get { return _AttributeValue; }
        }
    }
}
