/*
 * Defines the design-time object for one workflow state. It owns three lists: its actions as
 * Children, its terminating actions, and the local variables kept by a single
 * StateLocalDataProvider. CommonConstructor, shared by every instance constructor, builds these
 * lists and registers them as object list containers. It also hooks the terminating-action wrapper
 * so that changes there surface as a TerminatingActions property change. InitializeDesignTime is
 * what makes the terminating list load and start watching. Validation checks both the action list
 * and the local variable list, and Dispose unhooks what the constructor hooked before handing off
 * to the base class.
 */
#pragma warning disable 618

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workflow.Main.Properties;
using PELMEDEX.ProcessAutomation.Workspace;
using PELMEDEX.Client.Resources;
using PELMEDEX.Cafe.Interface;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    #region class StateData

    #region description

    /// <summary>
    /// This class serves as the state definition object.  It groups the actions,
    /// terminating actions and local data variable definitions of a state.
    /// </summary>
    /// 
    #endregion

    [DoXmlName("State")]
    [DoXmlAttribute("Description", "description")]
    [DoXmlChildren("ActionList")]
    [DoXmlList("InputsManifest", "VariableInputManifest")]
    [DoXmlOtherChildren("LocalVariableList", "VariableList")]
    public class StateData : BaseDesignableObject, IProvideDescription, IProvideDataProviders, IProvideDataInputs
    {
        #region constants

        /// <summary>
        /// Property name passed to OnPropertyChanged whenever the wrapped terminating action list
        /// reports a change, so anything bound to TerminatingActions refreshes.
        /// </summary>
        public const string PROPERTY_TERMINATING_ACTIONS = "TerminatingActions";

        #endregion

        #region public members

        #region constructors

        public StateData()
            : base(DesignableObjectIdType.STATE)
        {
            CommonConstructor();
        }

        /// <summary>
        /// Runs once per type before any instance is built or any static member is read.
        /// StateDataList's static initializer reads DESIGNABLE_OBJECT_DEFINITION, and that read
        /// triggers this constructor first, so the container never sees an unset definition.
        /// </summary>
        static StateData()
        {
            DESIGNABLE_OBJECT_DEFINITION =
                new StateDefinition();
            // NewShortcut is assigned after construction, so the definition object exists before
            // its shortcut is attached.
            DESIGNABLE_OBJECT_DEFINITION.NewShortcut =
                PELMEDEX.ProcessAutomation.Workflow.Main.Properties.Resources.SubObjectType_ShortCut_State_New;
        }

        /// <summary>
        /// Relays any change from the wrapper as a single TerminatingActions change, whatever
        /// property name the wrapper raised.
        /// </summary>
        private void TerminatingActionListChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged( PROPERTY_TERMINATING_ACTIONS );
        }

        /// <summary>
        /// Each read wraps the wrapper's current snapshot in a new read-only collection. A null
        /// snapshot yields an empty collection, so callers never receive null.
        /// </summary>
        public ReadOnlyCollection<IDesignableObject> TerminatingActions
        {
            get
            {
                var list = _teminatingActionListPropertyWrapper.ListViewSnapshot;
                if (list != null)
                    return new ReadOnlyCollection<IDesignableObject>(list);
                else
                    return new ReadOnlyCollection<IDesignableObject>(new List<IDesignableObject>());
            }
        }

        /// <summary>
        /// Same setup as the parameterless constructor, with the name forwarded to the base class.
        /// </summary>
        public StateData(string name)
            : base(DesignableObjectIdType.STATE, name){ CommonConstructor(); }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        public StateData(string name, string description)
            : base(DesignableObjectIdType.STATE, name)
        { 
            // The lists must exist before the Description setter runs, because the setter raises
            // OnPropertyChanged.
            CommonConstructor();
            // Goes through the setter, so a null description is stored as an empty string.
            this.Description = description;
        }

        

        #endregion constructors

        /// <summary>
        /// The base initialization runs first. Only then does the terminating list load its entries
        /// and start watching, which CommonConstructor deliberately leaves undone.
        /// </summary>
        public override void InitializeDesignTime()
        {
            base.InitializeDesignTime();
            _terminatingActionList.LoadAndWatch();
        }

        #region properties

        /// <summary>
        /// Description of the StateData, a description of its actions, events, tasks,
        /// etc.
        /// </summary>
        public string Description
        {
            get
            {
                // Returns null until the setter has run once, for example after the parameterless
                // or name-only constructor.
                return _description;
            }
            set
            {
                // Descriptions are editable only outside runtime mode; any assignment in runtime
                // mode throws, even one that matches the current value.
                if (Mode == DesignableObjectMode.Runtime)
                    throw new InvalidOperationException("Cannot set the Description in runtime mode.");

                // The check compares the raw incoming value. Assigning null while the field holds
                // an empty string therefore still passes, stores an empty string and raises the
                // event.
                if (_description != value)
                {
                    _description = value ?? string.Empty;
                    // Call OnPropertyChanged whenever the property is updated
                    OnPropertyChanged("Description");
                }
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// The three action checks form one chain, so at most one of them is reported, in order: no
        /// actions, then invalid actions, then warnings. The local variable check is independent.
        /// Example: an empty action list together with an invalid local variable yields two errors.
        /// </summary>
        protected override void InternalValidate(IValidationResults validationResults)
        {
            if (Children.Count == 0)
            {
                validationResults.AddValidationError(Resources.Error_No_Actions);
            }
            else if (!Children.IsValid)
            {
                validationResults.AddValidationError(Resources.Error_Items_Invalid);
            }
            else if (Children.HasWarning)
            {
                validationResults.AddValidationWarning(Resources.Warning_Items_Have_Warnings);
            }
            if (!_stateLocalDataProvider.DataList.IsValid)
            {
                validationResults.AddValidationError(Resources.Error_Local_Variable);
            }    
        }

        #endregion

        /// <summary>
        /// cleans up this instance
        /// </summary>
        public override void Dispose()
        {
            // The IsDisposed guard makes repeated calls no-ops. Any exception is traced and then
            // rethrown unchanged.
            try
            {
                if( !IsDisposed )
                {
                    // remove the local variable list from the validation watch list
                    StopWatchingChildrenListForValidation( _stateLocalDataProvider.DataList );

                    // Detaches the handler added in CommonConstructor so the wrapper no longer
                    // calls back into this state.
                    _teminatingActionListPropertyWrapper.PropertyChanged -= TerminatingActionListChanged;

                    base.Dispose();
                }
            }
            catch (Exception e)
            {
                TraceTopics.Main.exception( e );
                throw;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy. The constructor adds only the local provider
        /// to it, so a caller's additions change this state's provider set.
        /// </summary>
        public List<IDataProvider> DataProviders
        {
            get { return this._dataProviderList; }
        }

        public IDataProvider LocalDataProvider
        {
            get { return _stateLocalDataProvider; }
        }

        /// <summary>
        /// Both LocalVariableList and InputsManifest forward to the single local provider built in
        /// CommonConstructor.
        /// </summary>
        public IDataTypeList LocalVariableList
        {
            get { return _stateLocalDataProvider.DataList; }
        }

        public IDataInputOutputManifest InputsManifest
        {
            get { return _stateLocalDataProvider.InputsManifest; }
        }

        /// <summary>
        /// Returns the same object as LocalDataProvider.
        /// </summary>
        public IDataProvider SourceProvider
        {
            get { return _stateLocalDataProvider; }
        }

        #endregion

        #region private members

        #region fields

        private readonly List<IDataProvider> _dataProviderList = new List<IDataProvider>();
        /// <summary>
        /// Shared by all states and set once by the static constructor.
        /// </summary>
        public static NavPaneDesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION;

        private string _description;
        private TerminatingActionList _terminatingActionList;
        private DesignableObjectListViewPropertyWrapper _teminatingActionListPropertyWrapper;
        private StateLocalDataProvider _stateLocalDataProvider;

        #endregion

        #region methods

        /// <summary>
        /// The order matters: each list is created before it is registered as a container. The
        /// wrapper's handler is attached before anything can change the terminating list. The local
        /// provider is initialized for design time right away, unlike the terminating list, which
        /// waits for InitializeDesignTime.
        /// </summary>
        private void CommonConstructor()
        {
            Children = new ActionList( this );
            // Two actions within one state may not share a name.
            Children.AreChildrenNamesUnique = true;
            AddObjectListContainer( ActionList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER,
                Children );

            _terminatingActionList = new TerminatingActionList( this );
            _teminatingActionListPropertyWrapper =
                new DesignableObjectListViewPropertyWrapper(_terminatingActionList.TerminatingActions);
            _teminatingActionListPropertyWrapper.PropertyChanged += TerminatingActionListChanged;
            AddObjectListContainer( TerminatingActionList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER,
                _terminatingActionList );

            _stateLocalDataProvider = new StateLocalDataProvider( this );
            _stateLocalDataProvider.InitializeDesignTime();
            _dataProviderList.Add( _stateLocalDataProvider );
            // watch local variable list for validation
            StartWatchingChildrenListForValidation( _stateLocalDataProvider.DataList );
        }

        #endregion

        #endregion
    }
    #endregion
}
#pragma warning restore 618
