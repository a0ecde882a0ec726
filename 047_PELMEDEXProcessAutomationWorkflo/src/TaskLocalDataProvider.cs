/*
 * Holds a task's local variables as its Children, a VariableDataList, together with both an input
 * and an output manifest; the state provider has only inputs. It presents itself as a
 * user-modifiable data provider, and it is its own SourceProvider. The Task setter keeps the base
 * DesignableObject in step with the typed field. TopParent comes from the task, so Task must be
 * set before that property is read.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class TaskLocalDataProvider : BaseDataProvider, IProvideDataInputs, IProvideDataOutputs
    {
        private TaskData _task;
        private IDataInputOutputManifest _inputManifest;
        private IDataInputOutputManifest _outputManifest;

        /// <summary>
        /// Built inline from this type and the reserved task provider name, rather than through a
        /// separate definition class as the state provider does.
        /// </summary>
        public static DesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION =
           new DesignableObjectDefinition( typeof(TaskLocalDataProvider), 
               DesignableObjectCategories.NONE, 
               string.Empty, 
               ReservedId.TASK_DATA_PROVIDER_NAME,
               string.Empty, 
               string.Empty, 
               null,
               null);

        #region Constructors

        /// <summary>
        /// Both manifests are owned by this provider and differ only in direction. The variable
        /// list is created before it is registered as the container.
        /// </summary>
        private void CommonConstructor()
        {
            Children = new VariableDataList( this );
            _inputManifest = new DataInputOutputManifest( this, DataInputOutputManifest.Direction.Input );
            _outputManifest = new DataInputOutputManifest( this, DataInputOutputManifest.Direction.Output );
            AddObjectListContainer( VariableDataList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER,
                Children );
        }

        public TaskLocalDataProvider()
        {
            CommonConstructor();
        }

        public TaskLocalDataProvider(TaskData task)
        {
            CommonConstructor();
            Task = task;
        }

        #endregion

        #region IProvideDataInputs Members

        /// <summary>
        /// Both manifest setters replace the instance built in CommonConstructor without any check,
        /// so null can be stored.
        /// </summary>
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

        public IDataProvider SourceProvider
        {
            get { return this; }
        }

        #region IProvideDataOutputs Members

        public IDataInputOutputManifest OutputsManifest
        {
            get
            {
                return _outputManifest;
            }

            set
            {
                _outputManifest = value;
            }
        }

        #endregion

        /// <summary>
        /// Reports nothing itself; there is no validation of the variables or manifests here.
        /// </summary>
        protected override void InternalValidate(IValidationResults valiationResults)
        { }

        public TaskData Task
        {
            get { return _task; }
            // Assigning the same task again does nothing. A different task updates both the typed
            // field and the base DesignableObject.
            set
            {
                if( value != _task )
                {
                    _task = value;
                    DesignableObject = value;
                }
            }
        }


        #region IProvideData Members

        public override IRevisionedDesignableObject TopParent
        {
            // Goes through Task, so it throws if no task has been assigned.
            get { return Task.TopParent; }
        }

        public override string DataProviderName
        {
            get { return Definition.DisplayTypeName; }
        }

        public override string ProviderType
        {
            // Fixed type tag that separates task-local data from the state provider's
            // "LocalStateData".
            get { return "LocalTaskData"; }
        }

        public override bool IsUserModifiable
        {
            get { return true; }
        }

        #endregion
    }
}
