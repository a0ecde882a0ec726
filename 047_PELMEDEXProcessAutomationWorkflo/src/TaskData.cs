/*
 * Models a workflow task whose actions live in an ActionList with unique names, serialized as
 * WorkflowTask together with its input, output and local variable manifests. Each task owns a
 * TaskLocalDataProvider, added as its data provider, and an OutputManifestManager built over the
 * actions. Every action-list change reruns validation, and the local variable list is passed to
 * StartWatchingChildrenListForValidation. SharedTaskData adds a revision string starting at "1"
 * and a security manifest.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

using Properties = PELMEDEX.ProcessAutomation.Workflow.Main.Properties;
using PELMEDEX.ProcessAutomation.Workspace;

using PELMEDEX.Client.Resources.BaseClasses;


namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    [DoXmlList("InputsManifest", "VariableInputManifest")]
    [DoXmlList("OutputsManifest", "VariableOutputManifest")]
    [DoXmlList("TaskOutputs", "OutputManifest")]
    [DoXmlList("LocalVariableList", "VariableList")]
    [DoXmlAttribute("Description", "description")]
    [DoXmlChildren("ActionList")]
    [DoXmlName("WorkflowTask")]
    public class TaskData : BaseDesignableObject, IProvideDataProviders
    {
        #region Static Defaults, private members

        /// <summary>
        /// Set once by the static constructor to a TaskDefinition and shared by every task,
        /// including SharedTaskData.
        /// </summary>
        public static NavPaneDesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION;

        private TaskLocalDataProvider _localDataProvider;
        private OutputManifestManager _outputManifestManager;
        readonly List<IDataProvider> _dataProviderList = new List<IDataProvider>();
        private string _description;

        #endregion

        #region Constructors and construction helpers
        private void CommonConstructor()
        {
            // The action list is created and hooked up first, and OutputManifestManager is built
            // last because it is given Children.
            Children = new ActionList(this);
            Children.AreChildrenNamesUnique = true;
            Children.ListChanged += ChildrenListChanged;
            // The provider is initialised for design time at construction, regardless of when
            // InitializeDesignTime is later called on the task.
            _localDataProvider = new TaskLocalDataProvider(this);
            _localDataProvider.InitializeDesignTime();
            _dataProviderList.Add(_localDataProvider);

            StartWatchingChildrenListForValidation(_localDataProvider.DataList);

            _outputManifestManager = new OutputManifestManager(this, Children);
        }

        static TaskData()
        {
            // Runs before the first instance or static access, so the definition and its new
            // shortcut already exist when any task is built.
            DESIGNABLE_OBJECT_DEFINITION = new TaskDefinition();
            DESIGNABLE_OBJECT_DEFINITION.NewShortcut = Properties.Resources.SubObjectType_ShortCut_Task_New;
        }

        public TaskData(string name, string description)
            : base(DesignableObjectIdType.FlowItem, name)
        {
            CommonConstructor();
            // Assigned directly, so the setter's runtime-mode check and change notification are
            // skipped, and a null description stays null.
            _description = description;
        }

        public TaskData()
            : base(DesignableObjectIdType.FlowItem)
        {
            CommonConstructor();
        }

        #endregion

        #region Public Properties
        public string Description 
        {
            get { return _description; }
            set
            {
                // Writes in runtime mode throw InvalidOperationException, even when the value is
                // unchanged.
                if (Mode == DesignableObjectMode.Runtime)
                {
                    throw new InvalidOperationException("Cannot set the Description in runtime mode.");
                }

                if (_description != value)
                {
                    // Null is stored as an empty string; setting null while the field already
                    // holds null does nothing, because the comparison sees no change.
                    _description = value ?? string.Empty;
                    OnPropertyChanged("Description");
                }
            }
        }
        #endregion


        #region IProvideDataProviders Implementation

        /// <summary>
        /// Returns the live list, so providers added by callers are also disposed in Dispose.
        /// </summary>
        public List<IDataProvider> DataProviders
        {
            get
            {
                return _dataProviderList;
            }
        }

        public IDataProvider LocalDataProvider
        {
            get
            {
                return _localDataProvider;
            }
        }

        public IDataTypeList LocalVariableList
        {
            get
            {
                return _localDataProvider.DataList;
            }
        }

        public IDataInputOutputManifest InputsManifest
        {
            get
            {
                return _localDataProvider.InputsManifest;
            }
        }

        public IDataInputOutputManifest OutputsManifest
        {
            get
            {
                return _localDataProvider.OutputsManifest;
            }
        }

        public IDataProvider SourceProvider
        {
            get { return LocalDataProvider; }
        }

        #endregion

        public override void InitializeDesignTime()
        {
            // Output manifests are initialised before the base design-time setup.
            _outputManifestManager.InitializeDesignTime();
            base.InitializeDesignTime();

    
        }

        #region Validation Methods

        /// <summary>
        /// The action checks and the variable checks are separate chains, so one task can get both
        /// an action error and a variable error. Within each chain only the first matching case is
        /// reported; for example, an invalid list that also has warnings yields only the error.
        /// </summary>
        protected override void InternalValidate(IValidationResults validationResults)
        {
            //Check to see that the list is populated
            if (Children.Count == 0)
            {
                validationResults.AddValidationError(Properties.Resources.Error_No_Actions);
            }
            else if (!Children.IsValid)
            {
                validationResults.AddValidationError(Properties.Resources.Error_Items_Invalid);
            }
            else if (Children.HasWarning)
            {
                validationResults.AddValidationWarning(Properties.Resources.Warning_Items_Have_Warnings);
            }

            //Check that the data provider (the task variables) is valid
            if (!_localDataProvider.DataList.IsValid)
            {
                validationResults.AddValidationError(Properties.Resources.Error_Local_Variable);
            }
            else if (LocalDataProvider.DataList.HasWarning)
            {
                validationResults.AddValidationWarning(Properties.Resources.Warning_Local_Variable);
            }

            

        }

        #endregion

        private void ChildrenListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
        {
            // Every ListChanged event from the action list reruns validation of the whole task.
            Validate();
        }


        #region Public Methods

        public NonDeserializableManifestList TaskOutputs
        {
            get
            {
                // Returns null only if no manager is set; both constructors set one through
                // CommonConstructor.
                if (_outputManifestManager == null)
                {
                    return null;
                }
                return _outputManifestManager.Outputs;
            }
        }

        public override void Dispose()
        {
            // Handlers are detached before base disposal, and providers are disposed last. Any
            // exception is traced and rethrown, so steps after a failing one do not run.
            try
            {
                _outputManifestManager.Dispose();

                StopWatchingChildrenListForValidation(_localDataProvider.DataList);
                Children.ListChanged -= ChildrenListChanged;

                _outputManifestManager.Dispose();     // Dispose the manager of our outputs
                base.Dispose();

                foreach (IDataProvider dataProvider in _dataProviderList)
                {
                    dataProvider.Dispose();
                }
            }
            catch (Exception e)
            {
                TraceTopics.Main.exception(e);

                throw;
            }

        }
        #endregion
    }

    [DoXmlAttribute("Revision", "revision")]
    [DoXmlOtherChildren("SecSpecManifest", "SecSpecManifest")]
    public class SharedTaskData : TaskData, IRevisionedDesignableObject
    {
        #region Private Members
        /// <summary>
        /// Starts as a new SecSpecManifest; the setter replaces it without any check.
        /// </summary>
        protected ISecSpecManifest _SecSpecManifest = new SecSpecManifest();
        /// <summary>
        /// New shared tasks start at revision "1"; the setter stores any string as given.
        /// </summary>
        private string _Revision = "1";
        #endregion

        #region Public Properties
        public string Revision
        {
            get { return _Revision; }
            set { _Revision = value; }
        }
        #endregion

        #region Constructors
        public SharedTaskData()
        { 
        }

        public SharedTaskData(string name, string description):base(name, description)
        {
            // Reassigns through the property after the base constructor stored the value, which
            // raises a change notification and turns null into an empty string.
            Description = description;
        }

        #endregion

        #region Public methods

        public bool AddSubDesignableObject(IDesignableObject designableObject)
        {
            // Returns false for every argument and adds nothing.
            return false;
        }

        #endregion

        public IDataTypeList CustomTypeList
        {
            // Shared tasks expose no custom type list, so callers receive null.
            get { return null; }
        }

        public ISecSpecManifest SecSpecManifest
        {
            get
            {
                return _SecSpecManifest;
            }
            set
            {
                _SecSpecManifest = value;
            }
        }

    }



}
