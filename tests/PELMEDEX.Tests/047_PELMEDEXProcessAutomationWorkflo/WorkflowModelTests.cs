/*
 * Tests the workflow object model without the designer shell. NewWorkflow builds a workflow with
 * one state and one string variable, and every test starts from it. The tests check name
 * validation, the details manifest and its expression, the XML round trip and XSD export. They
 * also cover the data-schema tree, state and task validation, custom data types and the reserved
 * runtime variables. The XSD test opens a real save dialog and drives it from a timer. Tests in
 * the "Trace" collection do not run in parallel with each other.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Shell;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Interop.DataBlobs;
using PELMEDEX.ProcessAutomation.Workflow.Main;
using Xunit;

namespace PELMEDEX.Tests.Workflow
{
    /// <summary>047's jobs through its own classes (the designer tabs need the shell and are not tested here).</summary>
    [Collection("Trace")]
    public class WorkflowModelTests
    {
        /// <summary>
        /// Builds a fresh workflow named "Orders" that holds one state, "Main", and one string
        /// variable, "Customer", in SchemaList. Each test mutates its own copy, so no state leaks
        /// between tests.
        /// </summary>
        private static WorkflowData NewWorkflow()
        {
            WorkflowData workflow = new WorkflowData("Orders", "Order handling");
            workflow.AddSubDesignableObject(new StateData("Main", "main state"));
            StringDataType customer = new StringDataType();
            customer.Name = "Customer";
            workflow.SchemaList.Add(customer);
            return workflow;
        }

        [Fact]
        public void WorkflowObjectModel_HoldsStatesVariablesAndRoundTripsThroughXml()
        {
            WorkflowData workflow = NewWorkflow();
            NameValidationError error;
            string message;
            // Name checks ignore case: "customer" collides with the existing "Customer" and is
            // reported as Duplicate rather than accepted.
            Assert.False(workflow.SchemaList.IsValidName("customer", out error, out message));   // a name twice
            Assert.Equal(NameValidationError.Duplicate, error);
            Assert.False(workflow.StateList.IsValidName("", out error, out message));            // the harmless mistake: no name
            Assert.Equal(NameValidationError.Empty, error);

            // Right after design-time setup the workflow is invalid: nothing has been chosen for
            // its details yet, and the Validate errors say so.
            workflow.InitializeDesignTime();
            Assert.False(workflow.IsValid);
            Assert.Contains(workflow.Validate().Errors, e => e.Contains("details"));

            // The manifest is built from the workflow's SearchManifest and lists the Customer
            // variable by its Id. Once it is assigned, AreDetailsInvalid clears and the details
            // expression refers to that variable.
            DetailsManifest details = new DetailsManifest(workflow.SearchManifest);
            details.AddDetailsItem(new DetailsItem(workflow.SchemaList[0].Id, true, true));
            workflow.DetailsManifest = details;                                             // the details line: Customer
            Assert.False(workflow.AreDetailsInvalid);
            // The expression may label the group "Process Variables" or "Variables"; the Replace
            // call lets one assertion accept either.
            Assert.Contains("[Variables.Customer]", workflow.DetailsExpression.ExpressionText.Replace("Process Variables", "Variables"));

            // Serializes with the given namespace and reads the bytes back as a new object. Id,
            // description, the state and the variable must all survive the round trip.
            byte[] xml = DoXmlHelper.Serialize(workflow, "urn:pelmedex:processautomation");
            WorkflowData back = (WorkflowData)DoXmlHelper.Deserialize(typeof(WorkflowData), new MemoryStream(xml));
            Assert.Equal(workflow.Id, back.Id);
            Assert.Equal("Order handling", back.Description);
            Assert.Equal("Main", back.StateList[0].Name);
            Assert.Equal("Customer", back.SchemaList[0].Name);
        }

        [Fact]
        public void ExportXsd_HasOneElementPerVariableOfTheWorkflowSchema()
        {
            WorkflowData workflow = NewWorkflow();
            // Each workflow variable is turned into its interop form, and GenerateXSD takes those
            // forms plus the flow's id, name and revision. The flow name reappears in the schema
            // as a flowName element.
            ArrayList dataTypes = new ArrayList();
            foreach (IDataType dataType in workflow.LocalDataProvider.DataList)
            {
                dataTypes.Add(dataType.GetInteropDataType());
            }
            string xsd = XmlSchema.GenerateXSD(new XMLFlowInfo { strFlowId = workflow.Id, strFlowName = workflow.Name, strFlowVersion = workflow.Revision }, dataTypes);
            Assert.Contains("<xs:element name=\"Customer\" type=\"xs:string\"", xsd);
            Assert.Contains("<flowName>Orders</flowName>", xsd);
            Assert.Same(WorkflowData.DESIGNABLE_OBJECT_DEFINITION, workflow.Definition);
            Assert.Equal("View XSD", WorkflowDefinition.COMMAND_VIEW_XSD);

            // the "View XSD" command run on the nav item of the workflow's variables, saved through the file dialog
            ICommandItem viewXsd = ((WorkflowDefinition)workflow.Definition).AddCommands(new CommandManagerService()).Single();
            // A unique temp file name keeps parallel or repeated runs from reading a stale export.
            string file = Path.Combine(Path.GetTempPath(), "pelmedex-" + Guid.NewGuid().ToString("N") + ".xsd");
            const BindingFlags all = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            // Invoke shows a modal save dialog and blocks, so a WinForms timer polls the message
            // loop every 50 ms to find and fill it. The timer has to be started before Invoke.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                // Ticks that fire before the dialog is visible simply return and wait for the next
                // tick.
                if (box == null) return;
                // Disposing the timer on the first successful tick stops it, so the name is typed
                // and Save pressed only once.
                timer.Dispose();
                var save = (FileDialog)box.GetType().GetField("owner", all).GetValue(box);   // Mono's file dialog: type the name, press Save
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", all).GetValue(save)).Text = file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", all).GetValue(save)).PerformClick();
            };
            timer.Start();
            // The item passes the workflow's LocalDataProvider. The command exports that
            // provider's variables to the file chosen in the dialog, which the next assert reads
            // back.
            viewXsd.Invoke(new NavTreeItem(new NavPaneTreeProvider(null), null, "vars", "Process Variables", "", null, workflow.LocalDataProvider));
            Assert.Contains("<xs:element name=\"Customer\" type=\"xs:string\"", File.ReadAllText(file));
            viewXsd.Invoke(null);   // no item selected: nothing to export, no dialog
            File.Delete(file);
        }

        [Fact]
        public void DataSchema_IsTheWorkflowsLocalProvider()
        {
            WorkflowData workflow = NewWorkflow();
            IDataProvider schema = workflow.LocalDataProvider;
            // The local provider's Id is "Schema-" followed by the workflow Id, and its TopParent
            // is the workflow itself.
            Assert.Equal("Schema-" + workflow.Id, schema.Id);
            Assert.True(schema.IsUserModifiable);
            Assert.Equal("LocalWorkflowData", schema.ProviderType);
            Assert.Same(workflow, schema.TopParent);

            // the data-schema tab's tree adds process variables (its add menu), the reserved instance list takes none
            using (DesignableObjectTreeView tree = new DesignableObjectTreeView())
            {
                // The tree is set up as the data-schema tab sets it up, with the schema
                // controller's tab data type and one unnamed section over the provider's
                // variables.
                tree.TreeViewInfo.DataType = new SchemaController().TabDataType;
                tree.TreeViewInfo.Sections.Add(new DesignableObjectTreeViewSection(string.Empty, schema.DataList));
                tree.LoadTree();
                // Each click on "String" adds a variable with a numbered default name. Two clicks
                // give String1 and String2 after the existing Customer.
                tree.AddMenuDropDown.Items.Cast<ToolStripItem>().Single(i => i.Text == "String").PerformClick();
                tree.AddMenuDropDown.Items.Cast<ToolStripItem>().Single(i => i.Text == "String").PerformClick();
                Assert.Equal(new[] { "Customer", "String1", "String2" }, workflow.SchemaList.Select(v => v.Name).ToArray());
                // DataProviders[1] holds the reserved instance variables. Reloading the tree over
                // it leaves the add menu empty.
                tree.TreeViewInfo.Sections[0] = new DesignableObjectTreeViewSection(string.Empty, workflow.DataProviders[1].DataList);
                tree.LoadTree();
                Assert.Empty(tree.AddMenuDropDown.Items);
            }
        }

        [Fact]
        public void States_WithoutActionsAreInvalidAndNamesAreUnique()
        {
            WorkflowData workflow = NewWorkflow();
            StateData state = (StateData)workflow.StateList[0];
            // A freshly made state has no actions, so Validate marks it invalid.
            state.Validate();
            Assert.False(state.IsValid);
            Assert.Same(workflow, state.TopParent);
            NameValidationError error;
            string message;
            // "main" clashes with the existing state "Main" because the comparison ignores case.
            Assert.False(workflow.StateList.IsValidName("main", out error, out message));
            // RemoveState reports success and empties the state list.
            Assert.True(workflow.RemoveState(state));
            Assert.Equal(0, workflow.StateList.Count);
        }

        [Fact]
        public void TasksAndSharedTasks_ValidateAndCarryRevisions()
        {
            WorkflowData workflow = NewWorkflow();
            TaskData task = new TaskData("Approve", "approve the order");
            // AddTask reports success. The new task, like a new state, fails validation until it
            // has actions.
            Assert.True(workflow.AddTask(task));
            task.Validate();
            Assert.False(task.IsValid);                                     // no actions
            Assert.Equal("Approve", workflow.TaskList[0].Name);

            SharedTaskData shared = new SharedTaskData("Notify", "tell the customer");
            // A shared task starts at revision "1" and refuses a state as a sub-object. Its own
            // data provider is of type LocalTaskData.
            Assert.Equal("1", shared.Revision);
            Assert.False(shared.AddSubDesignableObject(new StateData("x")));
            Assert.Equal("LocalTaskData", shared.LocalDataProvider.ProviderType);
        }

        [Fact]
        public void CustomDataTypes_GetAPlaceholderTypeAndTheirOwnKindName()
        {
            // As the designer does when it loads: find the kinds the modules define.
            ProcessAutomationEnvironment.GetInstance().Initialize();
            // Initialize must come before LoadDesignableObjects. Without the loaded definitions,
            // CustomDataTypeData has no revisioned definition to find.
            ProcessAutomationEnvironment.GetInstance().DesignableObjectService.LoadDesignableObjects();
            Assert.NotNull(ProcessAutomationEnvironment.GetInstance().DesignableObjectService.GetRevisionedDefinitionById("DataTypes.CustomDataTypeData"));

            CustomDataTypeData custom = new CustomDataTypeData("Address", "postal address");
            // Design-time setup gives the custom type exactly one placeholder entry in
            // CustomTypeList.
            custom.InitializeDesignTime();
            Assert.Equal(1, custom.CustomTypeList.Count);
            // Renaming the custom type also renames its kind, so the definition's DisplayTypeName
            // follows the new name.
            custom.Name = "PostalAddress";
            Assert.Equal("PostalAddress", custom.Definition.DisplayTypeName);
            // A reference keeps the object's Id and carries its current name in
            // ConfigurationDetails.
            IDesignableObjectReference reference = custom.CreateReference();
            Assert.Equal(custom.Id, reference.Id);
            Assert.Equal("PostalAddress", reference.ConfigurationDetails);
        }

        [Fact]
        public void RuntimeInstanceVariables_AreTheSystemsReservedVariables()
        {
            WorkflowData workflow = NewWorkflow();
            // The second provider holds the system's eight reserved runtime variables, including
            // the current state and the test flag. It is not user-modifiable.
            IDataProvider instance = workflow.DataProviders[1];
            Assert.False(instance.IsUserModifiable);
            Assert.Equal("SystemWorkflowData", instance.ProviderType);
            string[] ids = instance.DataList.Select(d => d.Id).ToArray();
            Assert.Contains(ReservedId.CURRENT_STATE, ids);
            Assert.Contains(ReservedId.IS_TEST, ids);
            Assert.Equal(8, ids.Length);
            NameValidationError error;
            string message;
            // Because the list is reserved, every new name is rejected, even one with no clash.
            Assert.False(instance.DataList.IsValidName("Anything", out error, out message));
        }
    }
}
