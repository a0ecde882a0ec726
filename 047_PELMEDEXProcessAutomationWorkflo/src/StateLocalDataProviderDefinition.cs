/*
 * Internal definition for the state local data provider. It names the provider by
 * ReservedId.STATE_DATA_PROVIDER_NAME and pairs it with StateController. The constructor only
 * forwards fixed values to the base class.
 */
using PELMEDEX.Client.Resources.BaseClasses;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    internal class StateLocalDataProviderDefinition : DesignableObjectDefinition
    {
        #region Constructors

        public StateLocalDataProviderDefinition()
            : base(typeof(StateLocalDataProviderDefinition), DesignableObjectCategories.NONE,
            string.Empty, ReservedId.STATE_DATA_PROVIDER_NAME,
            string.Empty, string.Empty, null,
             typeof(StateController))
        {
        }

        #endregion
    }
}
