using System;
using System.Collections.Generic; 
using System.Collections.ObjectModel;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.ProcessAutomation.ActionDisplay;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Forms.Main;
using PELMEDEX.ProcessAutomation.Workspace;
using PELMEDEX.ProcessAutomation.Interop.DataBlobs;
using PELMEDEX.ProcessAutomation.Workflow.Main.Properties;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
	#region WorkflowData class

	[DoXmlElement("DetailsExpression", "DetailsExpression")]
	[DoXmlList("OutputsManifest", "VariableOutputManifest")]
	[DoXmlOtherChildren("DetailsManifest", "DetailsManifest")]
	[DoXmlList("InputsManifest", "VariableInputManifest")]
	[DoXmlList("WorkflowOutputs", "OutputManifest")]
	[DoXmlName("Workflow")]
	[DoXmlOtherChildren("StateList", "StateList")]
	[DoXmlOtherChildren("TaskList", "TaskList")]
	[DoXmlOtherChildren("LocalVariableList", "VariableList")]
	[DoXmlOtherChildren("Scripts", "ScriptList")]
	[DoXmlOtherChildren("SearchManifest", "SearchManifest")]
	[DoXmlAttribute("LocaleId", "localeId")]
	[DoXmlAttribute("Description", "description")]
	public class WorkflowData : RevisionedDesignableObject, IProvideDataProviders, IDataDetails
	{
		/// <summary>
		/// PI Property constants
		/// </summary>
		public const string PROPERTY_LOCALEID = "LocaleId";
		
		#region Constants and member variables
	
        // Definition is static because it doesn't change per instance
		public static RevisionedDesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION;

		// Session record icon (for export)
		private Icon _icon;

		private StateDataList _stateList;
		private TaskDataList _taskList;
		private ScriptList _scripts;
		private WorkflowLocalDataProvider _localDataProvider;
		private WorkflowInstanceDataProvider _instanceDataProvider;
		private StringValueSource _detailsValueSource;
		private DetailsManifest _detailsManifest;
		private OutputManifestManager _outputManifestManager;
		private string _localeId;

		private ISearchManifest _searchManifest = new SearchManifest();
		#endregion

		#region Create and Dispose Methods
		// Common construction for both constructors
		private void CommonConstructor()
		{
			// Created before the containers and providers. RaiseDetailsManifestChanged writes into
			// this value source, so it must already exist when the details manifest changes.
			_detailsValueSource = new StringValueSource(true, PELMEDEX.ProcessAutomation.Interop.DataBlobs.DataType.BlobSourceType.DefaultValue, true,
				PELMEDEX.ProcessAutomation.Interop.DataBlobs.DataType.BlobSourceType.DefaultValue, this);
			_stateList = new StateDataList(this);
			_taskList = new TaskDataList(this);
			_scripts = new ScriptList(this);
			// The details manifest shares the workflow's search manifest instance.
			// InitializeDesignTime reassigns it, because SearchManifest has a public setter and
			// may have been replaced after construction.
			_detailsManifest = new DetailsManifest(_searchManifest);
			

			PELMEDEX.ProcessAutomation.Interface.ILocale localeFound;
			// If no default locale is found, _localeId stays null. Validation then reports that no
			// locale is specified until one is set.
			if(PELMEDEX.ProcessAutomation.Core.Locales.TryGetDefaultLocale(out localeFound))
			{
				_localeId = localeFound.Id;
			}
			
			// Add the Workflow's containers.  We have to add them now because they will only be instantianted when the designableobject is changed in the UI.
			AddObjectListContainer(StateDataList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER, this._stateList);
			AddObjectListContainer(TaskDataList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER, this._taskList);
			AddObjectListContainer(ScriptList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER, this._scripts);

			// Create the data providers and load the basics
			_localDataProvider = new WorkflowLocalDataProvider(this);
			_instanceDataProvider = new WorkflowInstanceDataProvider(this);
			_localDataProvider.InitializeDesignTime();
			_instanceDataProvider.InitializeDesignTime();
			// The local provider is added first, then the instance provider. Code that reads
			// _DataProviderList by position relies on this order.
			_DataProviderList.Add(_localDataProvider);
			_DataProviderList.Add(_instanceDataProvider);

			// Track changes so that we can cleanse the _detailsManifest
			_localDataProvider.DataList.ListChanged += new DesignableObjectListChangedEventHandler(DataListListChanged);

			// Tell valididation that root workflow object can contain warnings
            StartWatchingChildrenListForValidation(_localDataProvider.DataList);

			// Built last because it takes the state list, which is created earlier in this method.
			_outputManifestManager = new OutputManifestManager(this, _stateList);

			return;
		}
		public override void Dispose()
		{
            try
            {
                // Makes a repeated Dispose call do nothing. The unsubscribe and manager disposal
                // run only once, before base disposal.
                if (IsDisposed == false)
                {
                    // A new delegate over the same instance method compares equal, so this
                    // detaches the handler attached in CommonConstructor.
                    _localDataProvider.DataList.ListChanged -= new DesignableObjectListChangedEventHandler(DataListListChanged);
                    StopWatchingChildrenListForValidation(_localDataProvider.DataList);
                    _outputManifestManager.Dispose();
                    base.Dispose();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Main.exception(ex);
                // The exception is logged here and then rethrown, so callers still see the
                // disposal failure.
                throw;
            }
		}

		/// <summary>
		/// Handles changes in the Designable Object collection as well as protecting us from null user in the engine
		/// </summary>
		/// <param name="changedList"></param>
		/// <param name="args"></param>
		private void DataListListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
		{
			// Only removals are handled. Added or changed variables leave the details manifest as
			// it is.
			if (args.Action == DesignableObjectListChangedAction.Removed)
			{
				bool shouldUpdateDP = false;

				// we've lost variables. Find a dp for each
				// and see if we are now missing that one
				// if so delete it. Mark the workflow as dirty.
				foreach (IDesignableObject dobj in args.ChangedObjects)
				{
					// Removed objects that are not IDataType are skipped.
					IDataType dtype = dobj as IDataType;

					if (dtype != null)
					{
						// check if it is in the detailsmanifest.
						DetailsItem item = _detailsManifest.Find(dtype.Id);
						
						if (item != null)
						{
							_detailsManifest.RemoveDetailsItem(item);
							shouldUpdateDP = true;
						}
					}
				}
				
				// Rebuilds the expression at most once per list change, however many details items
				// were removed.
				if (shouldUpdateDP)
				{							
					RaiseDetailsManifestChanged();
				}
			}
		}

		public override void InitializeDesignTime()
		{
			// The output manifest manager and the details value source are initialized before the
			// base class, and the search manifest is reattached afterwards.
			_outputManifestManager.InitializeDesignTime();
			_detailsValueSource.Initialize();
			base.InitializeDesignTime();

			_detailsManifest.SearchManifest = _searchManifest;
		}
		public NonDeserializableManifestList WorkflowOutputs
		{
			// Returns null only before CommonConstructor has created the manager.
			get { return this._outputManifestManager != null ? this._outputManifestManager.Outputs : null; }
		}

		#endregion

		#region Validation methods
		protected override void InternalValidate (IValidationResults validationResults)
		{
			// An empty details manifest counts as invalid, so a new workflow fails validation
			// until at least one details item is chosen.
			if(AreDetailsInvalid)
			{
				validationResults.AddValidationError(Resources.Workflow_Error_Details_Invalid);
			}

			// The state checks form one chain. An invalid list reports only an error, and a list
			// with warnings reports only a warning. The empty-list error is reached only when
			// neither of those applies.
			if(! _stateList.IsValid)
			{
				validationResults.AddValidationError(Resources.Workflow_Error_States_Invalid);
			}
			else if(this.StateList.HasWarning)
			{
				validationResults.AddValidationWarning(Resources.Workflow_Warning_States_Have_Warning);
			}
			else if(this.StateList.Count == 0)
			{
				// This situation can occur if schema is removed from this state that displays details.
				validationResults.AddValidationError(Resources.Workflow_Error_States_None_Exist);
			}

			if(! _localDataProvider.DataList.IsValid)
			{
				validationResults.AddValidationError(Resources.Workflow_Error_Schema_Invalid);
			}
			else if (this.LocalDataProvider.DataList.HasWarning)
			{
				validationResults.AddValidationWarning(Resources.Warning_Items_Have_Warnings);
			}

			// The warning branch reuses the "scripts invalid" text, so a scripts warning reads the
			// same as an error.
			if(! _scripts.IsValid)
			{
				validationResults.AddValidationError(Resources.Workflow_Error_Scripts_Invalid);
			}
			else if(this._scripts.HasWarning)
			{
				validationResults.AddValidationWarning(Resources.Workflow_Error_Scripts_Invalid);
			}

			if(! _taskList.IsValid)
			{
				validationResults.AddValidationError(Resources.Workflow_Error_Tasks_Invalid);
			}
			else if(this.TaskList.HasWarning)
			{
				validationResults.AddValidationWarning(Resources.Workflow_Warning_Tasks_Have_Warnings);
			}
			
			// If locale is not specified, we cannot validate with any locale at this point
			if (String.IsNullOrEmpty(_localeId) == true)
			{
				validationResults?.AddValidationError(Resources.Workflow_Error_NoLocaleSpecified);
			}
			else if (Locales.IsLocaleIdValid(_localeId) == false)
			{
				validationResults?.AddValidationError(String.Format(Resources.Workflow_Error_InvalidLocale, _localeId));
			}
		}
		#endregion

		/// <summary>
		/// Returns true when the locale id of this workflow is not a valid locale.
		/// </summary>
		public bool IsLocaleInvalid
		{
			get
			{
				// Locales.IsLocaleIdValid decides the answer, including when _localeId is null.
				return !ProcessAutomation.Core.Locales.IsLocaleIdValid(_localeId);
			}
		}

		#region Properties
		public StateDataList StateList { get { return this._stateList; } }
		public TaskDataList TaskList { get { return this._taskList; } }
		public ScriptList Scripts { get { return this._scripts; } }
		/// <summary>
		/// This is null if Children is not a VariableDataList. The local provider's
		/// CommonConstructor always sets a VariableDataList.
		/// </summary>
		public VariableDataList SchemaList { get { return _localDataProvider.Children as VariableDataList; } }
		#endregion

		#region Constructors
		public WorkflowData() : base(DesignableObjectIdType.Guid)
		{
			CommonConstructor();
		}

		public WorkflowData(string name, string description) : base(DesignableObjectIdType.Guid, name, description)
		{
			CommonConstructor();
		}

		public WorkflowData(string name, string description, Icon icon) : base(DesignableObjectIdType.Guid, name, description)
		{
			CommonConstructor();

			// The icon is set after CommonConstructor. It is not used by construction, only for
			// export.
			Icon = icon;
		}
		#endregion


		#region Designable object definition
		static WorkflowData()
		{
			// Runs once per AppDomain. States, tasks and scripts become the child types that can
			// be created under a workflow.
			DESIGNABLE_OBJECT_DEFINITION = new WorkflowDefinition();
			DESIGNABLE_OBJECT_DEFINITION.NewableSubDesignableObjectDefinitions.Add(StateData.DESIGNABLE_OBJECT_DEFINITION);
			DESIGNABLE_OBJECT_DEFINITION.NewableSubDesignableObjectDefinitions.Add(TaskData.DESIGNABLE_OBJECT_DEFINITION);
			DESIGNABLE_OBJECT_DEFINITION.NewableSubDesignableObjectDefinitions.Add(ScriptData.DESIGNABLE_OBJECT_DEFINITION);
		}
		#endregion

		#region Icons
		public Icon Icon
		{
			get { return _icon; }
			set { _icon = value; }
		}
		#endregion

		#region Workflow Properties
		/// <summary>
		/// Add a new state to this workflow
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		public bool AddState (StateData state)
		{
			// Always returns true, whatever the list does with the state.
			this.StateList.Add(state);
			return true;
		}
		/// <summary>
		/// Remove a state from this workflow
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		public bool RemoveState (StateData state)
		{
			if (this.StateList.Remove(state))
				return true;
			else
				return false;
		}
		/// <summary>
		/// Add a task to this workflow
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		public bool AddTask (TaskData task)
		{
			this.TaskList.Add(task);
			return true;
		}
		/// <summary>
		/// Remove a task from this workflow
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		public bool RemoveTask (TaskData task)
		{
			if (this.TaskList.Remove(task))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Add a script to this workflow.
		/// </summary>
		/// <param name="script">The script to add.</param>
		/// <returns>True if the script was added.</returns>
		public bool AddScript (ScriptData script)
		{
			this.Scripts.Add(script);
			return true;
		}

		/// <summary>
		/// Remove a script from this workflow.
		/// </summary>
		/// <param name="script">The script to remove.</param>
		/// <returns>True if the script was removed.</returns>
		public bool RemoveScript (ScriptData script)
		{
			// Returns whatever the list's Remove reports, so an empty script list or a script not
			// in the list gives false rather than throwing.
			if (this._scripts.Remove(script))
				return true;
			else
				return false;
		}
		#endregion

		#region IProvideSearch
		/// <summary>
		/// The search manifest allows us to search on indexed variables within this workflow.
		/// </summary>
		public ISearchManifest SearchManifest
		{
			get
			{
				return _searchManifest;
			}
			set
			{
				_searchManifest = value;
			}
		}

		#endregion
		

		#region Locale
        public string LocaleId
		{
            get
			{
                return this._localeId; 
            }
            set
			{
				// The change notifications fire only when the value actually differs.
				// IsLocaleInvalid is derived from the locale id, so it is raised as well.
				if(value != _localeId)
				{
					_localeId = value;
					OnPropertyChanged(PROPERTY_LOCALEID);
					OnPropertyChanged(nameof(IsLocaleInvalid));
				}
            }
        }
		#endregion

		#region IDataDetails
		/// <summary>
		/// Serialization purposes only
		/// </summary>
		public DetailsManifest DetailsManifest
		{
			get
			{
				return _detailsManifest;
			}
			set
			{
				// Setting the manifest, for example while loading, rebuilds the details expression
				// straight away. _detailsValueSource must therefore be set before this runs.
				_detailsManifest = value;
				RaiseDetailsManifestChanged();
			}
		}

		private void RaiseDetailsManifestChanged()
		{
			// Update the DetailsExpression

			DetailsExpression.SetExpressionText(PELMEDEX.ProcessAutomation.Workspace.DynamicDetailsHelper.BuildDetailsExpression(this, DetailsManifest));
			// Details depend on the manifest, so a change refreshes both the preview and the
			// validity state.
			OnPropertyChanged("DetailsPreview", false);
			OnPropertyChanged("AreDetailsInvalid", true);
		}

		/// <summary>
		/// Serialization purposes only
		/// </summary>
		public StringValueSource DetailsExpression
		{
			get
			{
				return _detailsValueSource;
			}
			set
			{
				_detailsValueSource = value;
			}
		}
		/// <summary>
		/// When the manifests do not match the loaded workflow schema so we can't display details
		/// </summary>
		public bool AreDetailsInvalid
		{
			get
			{
				// Details are invalid if there are no items, or if the expression fails
				// validation.
				if(_detailsManifest.Count == 0)
				{
					return true;
				}

				if(! PELMEDEX.ProcessAutomation.Workspace.DynamicDetailsHelper.ValidateDynamicDetailsStringValueSource(this.DetailsExpression, null))
				{
					return true;
				}
				return false;
			}
		}

		public string DetailsPreview
		{
			get
			{
				return PELMEDEX.ProcessAutomation.Workspace.DynamicDetailsHelper.BuildDetailsPreview(this, _detailsManifest); ;
			}
		}
		#endregion

		#region IProvideDataProviders

		/// <summary>
		/// The user modifiable data provider
		/// </summary>
		public override IDataProvider LocalDataProvider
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

		/// <summary>
		/// The user modifiable data provider is the source of this workflow's data.
		/// </summary>
		public IDataProvider SourceProvider
		{
			get
			{
				return _localDataProvider;
			}
		}

        /// <summary>
        /// Getter for the list of Locales that are available.
        /// </summary>
		public ReadOnlyCollection<ILocale> AvailableLocales { get { return Locales.AvailableLocales; } }
		#endregion
	}
	#endregion

	#region WorkflowInitiators
	/// <summary>
	/// This class determines whether all the initiators for a workflow are client or email or both etc.
	/// </summary>
	public class WorkflowInitiators
	{
		/// <summary>
		/// Indicates whether the workflow is manually launched from the Client UI
		/// </summary>
		private bool _clientInitiated;
		/// <summary>
		/// Indicates whether the workflow is initiated from email
		/// </summary>
		private bool _emailInitiated;

		public bool ClientInitiated
		{
			get { return _clientInitiated; }
			set { _clientInitiated = value; }
		}

		public bool EmailInitiated
		{
			get { return _emailInitiated; }
			set { _emailInitiated = value; }
		}

		public WorkflowInitiators()
		{
			_clientInitiated = false;
			_emailInitiated = false;
		}
	}
	#endregion

	#region Definition
	/// <summary>
	/// A class defining the workflow.  Used by Cafe to understand a workflow
	/// </summary>
	public class WorkflowDefinition : RevisionedDesignableObjectDefinition
	{
		public static readonly string COMMAND_VIEW_XSD = "View XSD";
        public static readonly string COMMAND_TEST = "Test";

        public WorkflowDefinition():
			base(FlowItemCategory.WORKFLOW, typeof(WorkflowData), Workflow.Main.Properties.Resources.ObjectType_Name_Workflow, 
			Workflow.Main.Properties.Resources.ObjectType_Plural_Name_Workflows, Client.Resources.ProcessAutomation.General.Process, 100, 
			Workflow.Main.Properties.Resources.ObjectType_ShortCut_Workflow_New, Workflow.Main.Properties.Resources.ObjectType_ShortCut_Workflow_Add, typeof(WorkflowController))
		{
		}
		/// <summary>
		/// Create a new instance of a workflow, based on this definition
		/// </summary>
		/// <param name="parentList"></param>
		/// <returns></returns>
		public override IDesignableObject CreateInstanceFromDefinition(IRevisionedDesignableObject parent, IDesignableObjectList parentList)
		{
			NewDesignableObjectDialog newWorkflowDialog = new NewDesignableObjectDialog(this, parentList);

			newWorkflowDialog.IsNameValidDelegate = new NewDesignableObjectDialog.NameCheckDelgate(CheckNameValidation);
			newWorkflowDialog.DescriptionRequired = true;

			if (newWorkflowDialog.ShowDialog() == DialogResult.OK)
			{
				// Only the name, description and icon from the dialog are used. A cancelled dialog
				// creates nothing and returns null.
				WorkflowData wf = new WorkflowData(newWorkflowDialog.DisplayName, newWorkflowDialog.Description, newWorkflowDialog.Icon);

				// Provide default state
				StateData workflowDetailsState = new StateData(Resources.States_Main, Resources.States_Description);
				// Every new workflow starts with one default state. Without it, validation would
				// report that no states exist.
				wf.AddSubDesignableObject(workflowDetailsState);

				return wf;
			}
			else
			{
				return null;
			}
		}

		#region Check valid name method for NewProcessDialog
		public string CheckNameValidation(string name)
		{
			string message = null;
			// The error code is thrown away. Only the message is returned, and the dialog takes a
			// null message as a valid name.
			NameValidationError error = NameValidationError.None;
			IsValidName(name, ref error, out message);

			return message;
		}
		#endregion


		public override ICommandItem[] AddCommands(ICommandManagerService cms)
		{
			// Create the command, including specifying text for display to the user
			cms.Commands.Create(WorkflowDefinition.COMMAND_VIEW_XSD, Resources.Workflow_XSD_Export_XSD, string.Empty);
			// Get the command and attach an event handler for the "Execute" command
			ICommandItem exportXSD = cms.Commands[WorkflowDefinition.COMMAND_VIEW_XSD];
			exportXSD.Execute += delegate(object sender, CafeEventArgs<object> e)
			{
				using (ScopeTrace st = TraceTopics.Main.scope("WorkflowDefinition.AddCommands"))
				{
					INavTreeItem currentItem = e.Data as INavTreeItem;
					if (currentItem != null)
					{
						// The command is meant for the nav item holding a data provider. Its
						// provider and top-level workflow give the schema and the flow id, name
						// and revision.
						IDataProvider dataProvider = currentItem.Tag as IDataProvider;
						XMLFlowInfo flowInfo = new XMLFlowInfo();
						// If Tag is not an IDesignableObject, this dereference throws.
						IRevisionedDesignableObject topParent = (currentItem.Tag as PELMEDEX.ProcessAutomation.Interface.IDesignableObject).TopParent;
						flowInfo.strFlowId = topParent.Id;
						flowInfo.strFlowName = topParent.Name;
						flowInfo.strFlowVersion = topParent.Revision;
						flowInfo.strFlowExecId = "";
						ArrayList dataTypes = new ArrayList();
						// Every variable of the provider goes into the XSD, in list order.
						foreach (IDataType dataType in dataProvider.DataList)
						{
							dataTypes.Add(dataType.GetInteropDataType());
						}
						string xsdStr = XmlSchema.GenerateXSD(flowInfo, dataTypes);
						SaveFileDialog saveDialog = new SaveFileDialog();
						saveDialog.Filter = Resources.Workflow_XSD_SaveAs_Filter;
						saveDialog.Title = Resources.Workflow_XSD_SaveAs_Title;
						// The default file name is built as "<flow name>-<revision>.xsd".
						// Characters not allowed in file names are stripped from the name first,
						// so "A/B" at revision 3 gives "AB-3.xsd".
						saveDialog.FileName = String.Format("{0}-{1}.xsd", RemoveInvalidFilenameCharacters(flowInfo.strFlowName), flowInfo.strFlowVersion);

						if (saveDialog.ShowDialog() == DialogResult.OK)
						{
							if (saveDialog.FileName != "")
							{
								try
								{
									// Written as UTF-8. File.WriteAllText creates the file or
									// overwrites an existing one.
									File.WriteAllText(saveDialog.FileName, xsdStr, System.Text.Encoding.UTF8);
								}
								catch (Exception ex)
								{
									// On a write failure the error is logged and shown to the
									// user, and the exception does not propagate.
									TraceTopics.Main.exception(ex, "Unable to save exported .xsd to '{}'", saveDialog.FileName);

									IProcessAutomationService service = ServicesManager.Get<IProcessAutomationService>(true);
									service.ShowMessage(null, Resources.Workflow_XSD_Export_Failed, System.Windows.Forms.MessageBoxButtons.OK,
										MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
								}
							}
						}
					}
				}
			};

			// This is for developmental purposes only not a required command for all products
			cms.Commands.Create("Toggle Script Mode", "Toggle Script Mode", string.Empty);
			// This toggle flips the shared script definition's ScriptMode for every script. It is
			// not in the returned command array, so only View XSD is offered through it.
			ICommandItem toggleMode = cms.Commands["Toggle Script Mode"];
			toggleMode.Execute += delegate(object sender, CafeEventArgs<object> e)
			{
				using(ScopeTrace st = TraceTopics.Main.scope("WorkflowDefinition.AddCommands"))
				{
					(ScriptData.DESIGNABLE_OBJECT_DEFINITION as ScriptDefinition).ScriptMode = !(ScriptData.DESIGNABLE_OBJECT_DEFINITION as ScriptDefinition).ScriptMode;
				}
			};

			return (new ICommandItem[] { cms.Commands[WorkflowDefinition.COMMAND_VIEW_XSD] });
		}
		/// <summary>
		/// This defines what the Nav Item is for a WorkflowData in this case.  
		/// </summary>
		/// <remarks>
		/// For advanced, multi-provider products, this could be a number of navitems for the various providers contained here.
		/// </remarks>
		/// <param name="rootNavItem"></param>
		/// <param name="workspace"></param>
		public override void AddNavItems(INavTreeItem rootNavItem, IWorkspace workspace, IWorkspaceMember parentMember)
		{
			// This assumes the member holds a WorkflowData. Any other type gives null here, and
			// the next line then throws.
			WorkflowData myWorkflow = parentMember.RevisionedDesignableObject as WorkflowData;

			// Add our local variables
			workspace.AddNavItem(parentMember.RevisionedDesignableObject, myWorkflow.LocalDataProvider as IDesignableObject, rootNavItem);
		}

		
        private static string RemoveInvalidFilenameCharacters(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                // The characters are removed one at a time. A name made only of invalid characters
                // ends up empty.
                char[] cInvalidChars = Path.GetInvalidFileNameChars();
                foreach (char c in cInvalidChars)
                    filename = filename.Replace(c.ToString(), string.Empty);
            }
            return filename;
        }

    }
    #endregion

	#region WorkflowLocalDataProvider
	public class WorkflowLocalDataProvider : BaseDataProvider, IProvideDataInputs, IProvideDataOutputs
	{
		public static DesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION = new WorkflowLocalDataProviderDefinition();
		private WorkflowData _workflow;
		private IDataInputOutputManifest _inputManifest;
		private IDataInputOutputManifest _outputManifest;

		#region Constructors
		public WorkflowLocalDataProvider() : base()
		{
			CommonConstructor();
		}
		public WorkflowLocalDataProvider(WorkflowData workflow) : base()
		{
			CommonConstructor();
			this.Workflow = workflow;
		}
		private void CommonConstructor()
		{
			// Add the container.  We have to add it now because it will only be instantianted when the designableobject is changed in the UI.
			Children = new VariableDataList(this);
			// The input and output manifests are both bound to this provider and differ only in
			// direction.
			_inputManifest = new DataInputOutputManifest(this, DataInputOutputManifest.Direction.Input);
			_outputManifest = new DataInputOutputManifest(this, DataInputOutputManifest.Direction.Output);
			// The variable container is registered at construction, like the workflow's own lists.
			AddObjectListContainer(VariableDataList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER, Children);


		}
		#endregion

		#region Properties
		public override string Id
		{
			get
			{
				// The id is derived from the owning workflow, for example "Schema-" plus the
				// workflow's GUID, and the setter ignores assignments. This getter throws while
				// Workflow is null, which is the case after the parameterless constructor.
				return "Schema-" + Workflow.Id;
			}
			set
			{}
		}

		public override string Name
		{
			get
			{
				return Resources.WorkflowLocalDataProvider_Name;
			}
			// The name always comes from resources, and assignments are ignored.
			set
			{}
		}

		public WorkflowData Workflow 
		{ 
			get { return this._workflow; } 
			set
			{
				if(this._workflow != value)
				{
					this._workflow = value;
					// Keeps the base DesignableObject linked to the owning workflow. Reassigning
					// the same workflow does nothing.
					this.DesignableObject = value;
				}
			}
		}
		#endregion

		#region Validation
		/// <summary>
		/// Validation adds nothing at this level.
		/// </summary>
		protected override void InternalValidate(IValidationResults validationResults)
		{
			return;
		}
		#endregion

		#region IDataProvider
		public override IRevisionedDesignableObject TopParent
		{
			get
			{
				// The top parent is the owning workflow, or null if none has been set.
				return this.Workflow;
			}
		}

		/// <summary>
		/// Indentifies the data source provider
		/// </summary>
		public override string DataProviderName
		{
			get
			{
				return this.Definition.DisplayTypeName;
			}
		}

		public override string ProviderType
		{
			get
			{
				return "LocalWorkflowData";
			}
		}

        /// <summary>
        /// Users can edit this provider's variables.
        /// </summary>
        public override bool IsUserModifiable
        {
            get
            {
                return true;
            }
        }
		#endregion

		#region IProvideDataInputs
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

		#region IProvideDataSources
		/// <summary>
		/// The data may originally come from this provider or another provider, but is 
		/// really initinated by this one.  This returns the provider that was the source
		/// of the data returned by this provider.
		/// </summary>
		public IDataProvider SourceProvider
		{
			get
			{
				return this;
			}
		}
		#endregion

		#region IDataOutputs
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
	}
	#endregion
}
