/*
 * Exposes a workflow's built-in instance variables as a read-only data provider. Each constructor
 * first builds a WorkflowInstanceVariableList owned by this provider and registers it as Children
 * under the default variable list container. Assigning Workflow keeps the private field and the
 * base DesignableObject in step, and TopParent reports that same workflow. The provider reports
 * its type as "SystemWorkflowData", takes its name from its definition's display type name and is
 * not user-modifiable.
 */
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Client.Resources.BaseClasses;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
	/// <summary>
	///		WorkflowInstanceDataProvider
	/// </summary>
	public class WorkflowInstanceDataProvider : BaseDataProvider
	{
		/// <summary>
		/// Shared static definition that registers this type under the reserved process data
		/// provider name, with empty strings and no image.
		/// </summary>
		public static DesignableObjectDefinition DESIGNABLE_OBJECT_DEFINITION = 
			new DesignableObjectDefinition(typeof(WorkflowInstanceDataProvider), 0, string.Empty, ReservedId.PROCESS_DATA_PROVIDER_NAME, string.Empty, string.Empty, (ImageContainer)null, null);

		private WorkflowData _workflow = null;

		//****************************************************************************************
		#region Public overloaded members
		#region Overridden IBaseObject Properties
		#endregion

		#region Overridden IDesignableObject properties
		#endregion

		#region Overridden IRevisionedDesignableObject properties
		#endregion

		#region Overridden IDataProvider properties
		#endregion

		#region Overridden Public Methods
		#endregion
		#endregion

		#region Public properties
		public WorkflowData Workflow
		{
			get { return _workflow; }
			set
			{ 
				// The equality check skips reassigning the same workflow. Any new value, including
				// null, updates both the field and the base DesignableObject.
				if(value != _workflow)
				{
					_workflow = value;
					DesignableObject = value;
				}
			}
		}
		#endregion

		#region Public members
		#endregion

		//****************************************************************************************
		#region Protected overloaded members
		#region Overridden IBaseObject properties
		#endregion

		#region Overridden IDesignableObject properties
		#endregion

		#region Overridden IRevisionedDesignableObject properties
		public override IRevisionedDesignableObject TopParent
		{
			// Returns whatever Workflow holds, so it stays null after the parameterless
			// constructor until a workflow is assigned.
			get { return Workflow; }
		}
		#endregion

		#region Overridden IDataProvider properties
		public override string DataProviderName
		{
			get { return Definition.DisplayTypeName; }
		}

		public override string ProviderType
		{
			get { return "SystemWorkflowData"; }
		}

		public override bool IsUserModifiable
		{
			get { return false; }
		}
		#endregion

		#region Overridden Protected Methods
		protected override void InternalValidate(IValidationResults valiationResults)
		{
		}
		#endregion
		#endregion

		#region Protected properties
		#endregion

		#region Protected members
		#endregion

		//****************************************************************************************
		#region Private members
		private void CommonConstructor()
		{
			Children = new WorkflowInstanceVariableList(this);
			AddObjectListContainer(VariableDataList.DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER, Children);
		}
		#endregion

		//****************************************************************************************
		#region Constructors and Destructors
		public WorkflowInstanceDataProvider() : base()
		{
			CommonConstructor();
		}

		public WorkflowInstanceDataProvider(WorkflowData workflow) : base()
		{
			// The variable list is created before the workflow is assigned, so Children already
			// exists when DesignableObject changes.
			CommonConstructor();
			Workflow = workflow;
		}

		public override void Dispose()
		{
			base.Dispose();
		}
		#endregion
	}
}
