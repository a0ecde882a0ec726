/*
 * Holds a state's local variables as its Children, a VariableDataList, together with a single
 * input manifest. It presents itself as a user-modifiable data provider. StateData builds one per
 * state through the state-taking constructor, then reads its DataList and InputsManifest. The
 * State setter also updates the base DesignableObject, and TopParent is taken from the owning
 * state, so an instance made with the parameterless constructor needs State set before TopParent
 * is read.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class StateLocalDataProvider : BaseDataProvider, IProvideDataInputs
    {
        private StateData _state;
        private IDataInputOutputManifest _inputManifest;

        public static DesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION =
           new StateLocalDataProviderDefinition();

        #region Constructors

        /// <summary>
        /// The variable list is created before being registered as the provider's object list
        /// container. The input manifest receives this provider as its owner.
        /// </summary>
        private void CommonConstructor()
        {
            Children = new VariableDataList( this );
            _inputManifest = new DataInputOutputManifest( this, DataInputOutputManifest.Direction.Input );
            AddObjectListContainer( VariableDataList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER,
                Children );
        }

        public StateLocalDataProvider()
        {
            CommonConstructor();
        }

        public StateLocalDataProvider(StateData state)
        {
            CommonConstructor();
            State = state;
        }

        #endregion

        /// <summary>
        /// Assigning the same state again does nothing. A different state replaces both the typed
        /// field and the base DesignableObject together.
        /// </summary>
        public StateData State
        {
            get { return _state; }
            set
            {
                if( _state != value )
                {
                    _state = value;
                    DesignableObject = value;
                }
            }
        }

        /// <summary>
        /// Reports nothing itself; StateData checks DataList validity when it validates.
        /// </summary>
        protected override void InternalValidate(IValidationResults validationResults)
        {}

        #region IProvideData Members

        public override IRevisionedDesignableObject TopParent
        {
            // Dereferences the state, so reading this with no State assigned throws.
            get { return _state.TopParent; }
        }

        public override string DataProviderName
        {
            // The provider's name is its definition's display type name.
            get { return Definition.DisplayTypeName; }
        }

        public override string ProviderType
        {
            get { return "LocalStateData"; }
        }

        public override bool IsUserModifiable
        {
            get { return true; }
        }

        #endregion

        #region IProvideDataInputs Members

        public IDataInputOutputManifest InputsManifest
        {
            get
            {
                return _inputManifest;
            }

            set
            {
                _inputManifest = value;
            }
        }
        #endregion


        /// <summary>
        /// The provider is its own source, so StateData.SourceProvider and this property resolve to
        /// the same object.
        /// </summary>
        public IDataProvider SourceProvider
        {
            get { return this; }
        }
    }
}
