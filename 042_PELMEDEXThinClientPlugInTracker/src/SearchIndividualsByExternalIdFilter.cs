/*
 * Describes a search for individuals by external id, written out by ToString as one key=value
 * clause ending in a semicolon.
 */
using System;
using PELMEDEX.IceLib.Tracker;


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Represents a search operation by external ID.
    /// </summary>
    internal class SearchIndividualsByExternalIdFilter
        : SearchIndividualsFilter
    {
        #region Private Fields

        private string _ExternalId;
        
        #endregion

        #region Constructors
        public SearchIndividualsByExternalIdFilter(string externalId)
        {
            _ExternalId = externalId;
        }

        #endregion

        #region Overrides
        
        public override string ToString()
        {
            // For external id "A17" this yields "IndivExtId=A17;", and a null id formats as empty,
            // giving "IndivExtId=;".
            return String.Format("IndivExtId={0};", _ExternalId);
        }
        #endregion
    }
}
