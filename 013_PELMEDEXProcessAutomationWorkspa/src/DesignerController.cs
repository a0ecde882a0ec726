/*
 * Serves as the generic base controller for a workflow designer tab. It builds a view of type
 * LayoutType over one designable object and keeps the shared sidebars of the Workflow content
 * group in step with whichever controller is active. Those sidebars are the toolbox, the data
 * grid, the outline and the property editors. Start does one-time setup and then calls Activate.
 * Activate shows the toolbox and data panes, replays the last selection into the property editor
 * and marks the object as open, while Deactivate and Stop hide panes and clear the open object.
 * Sidebar panes are looked up by id and auto-registered and added when absent, so controllers that
 * compute the same id share one pane. The member's check-out state drives Editable and Enabled on
 * the view and panes, both when they are shown and when the member raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using PELMEDEX.ProcessAutomation.Interop.DataBlobs;
using PELMEDEX.ProcessAutomation.Base;
// using PELMEDEX.ProcessAutomation.Base.Expressions;  // binds nothing in the tree
// using PELMEDEX.ProcessAutomation.Base.Surrogates;  // binds nothing in the tree
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using Microsoft.Practices.CompositeUI.EventBroker;

using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Application;
// using PELMEDEX.Cafe.Interface.Plugins;  // binds nothing in the tree
using PELMEDEX.Cafe.Interface.Services;

using PELMEDEX.ProcessAutomation.Base.UI;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.Windows.Forms;
using System.Threading;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    /// <summary>
    /// Start casts the base DesignableObject to DataType, so an object of another type throws
    /// InvalidCastException there. LayoutType needs a parameterless constructor because Start
    /// creates the view with new LayoutType().
    /// </summary>
    public abstract class DesignerController<DataType, LayoutType> : DesignerControllerBase
        where DataType : PELMEDEX.ProcessAutomation.Interface.IDesignableObject
        where LayoutType : DesignerView, new()
    {
        #region Private Members

        /// <summary>
        /// These services are resolved once per controller instance, as it is constructed, rather
        /// than on first use.
        /// </summary>
        private readonly ProcessAutomationService _ProcessAutomationService = ServicesManager.Get<ProcessAutomationService>();
        private readonly ICommandManagerService _commandManagerService = ServicesManager.Get<ICommandManagerService>();
        private readonly IApplicationService _applicationService = ServicesManager.Get<IApplicationService>();
        private readonly IDesignableObjectService _designableObjectService = ServicesManager.Get<IDesignableObjectService>();
        private readonly IContentSpaceService _contentSpaceService = ServicesManager.Get<IContentSpaceService>();

        /// <summary>
        /// Fixed id of the placeholder data pane, used when this controller has no data view of its
        /// own; being constant, every controller refers to the same placeholder pane.
        /// </summary>
        private readonly string NO_ITEMS_TO_SHOW = "NoItemsToShow";
        /// <summary>
        /// Created once per controller and kept across Stop and Start; OutlineView returns this
        /// instance and ShowOutline hands the same instance to the sidebar.
        /// </summary>
        private readonly TreeDesignerView _outline = new TreeDesignerView();
        /// <summary>
        /// Written by OnObjectsSelected so Activate can replay the selection into the property
        /// editor when the tab is focused again.
        /// </summary>
        private ReadOnlyCollection<IDesignableObject> _lastSelectedObjects;
        /// <summary>
        /// Set at the end of Start's setup and cleared in Stop; it keeps PropertyChanged from being
        /// subscribed twice and makes Activate do nothing until Start has run.
        /// </summary>
        private bool _isLoaded;

        #endregion Private Members

        #region Protected Properties

        protected IApplicationService ApplicationService
        {
            get { return _applicationService; }
        }

        protected IProcessAutomationService ProcessAutomationService
        {
            get { return _ProcessAutomationService; }
        }

        protected ICommandManagerService CommandManagerService
        {
            get { return _commandManagerService; }
        }

        protected IDesignableObjectService DesignableObjectService
        {
            get { return _designableObjectService; }
        }

        protected IContentSpaceService ContentSpaceService
        {
            get { return _contentSpaceService; }
        }

        /// <summary>
        /// Every sidebar lookup in this class goes through the Workflow group, not through the
        /// currently active content group.
        /// </summary>
        protected IContentGroup ContentGroup
        {
            get { return ContentSpaceService.ContentGroups[MyContentGroups.Workflow]; }
        }
        
        #endregion Protected Properties

        #region Protected Members

        private DataType _data;
        DesignableObjectPropertyGrid _propertyGrid = null;
        DesignableObjectPropertyGridEx _propertyGridEx = null;
        DesignableObjectValueSourceDataGridView _valueSourceGrid = null;
        DesignableObjectToolbox _toolbox = null;
        /// <summary>
        /// Stays null until ShowToolbox first runs, and HideToolbox skips removal while it is null
        /// or empty.
        /// </summary>
        string _toolboxId;
        /// <summary>
        /// Unique per controller because CreateViewId appends a new Guid; here it appears only in
        /// trace messages.
        /// </summary>
        string _viewId;

        #endregion Protected Members

        #region Public Properties

        public DataType Data
        {
            get { return _data; }
            private set { _data = value; }
        }

        protected DesignableObjectPropertyGrid PropertyGrid
        {
            get { return _propertyGrid; }
            set { _propertyGrid = value; }
        }

        protected DesignableObjectPropertyGridEx PropertyGridEx
        {
            get { return _propertyGridEx; }
            set { _propertyGridEx = value; }
        }

        protected DesignableObjectValueSourceDataGridView ValueSourceGrid
        {
            get { return _valueSourceGrid; }
            set { _valueSourceGrid = value; }
        }

        protected DesignableObjectToolbox Toolbox
        {
            get { return _toolbox; }
            set { _toolbox = value; }
        }

        public override TreeDesignerView OutlineView
        {
            get { return _outline; }
        }

        protected string ToolboxId
        {
            get { return _toolboxId; }
            set { _toolboxId = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The setup block runs only when not loaded, so a second Start just re-activates. Because
        /// Stop clears _isLoaded, a Start after Stop builds a new LayoutType view and subscribes
        /// again.
        /// </summary>
        public override void Start(IDesignerControllerHost host)
        {
            if (!_isLoaded)
            {
                this._Host = host;

                // Data must be set first: CreateViewId reads Data.Name and the outline section
                // reads _data.Children.
                Data = (DataType)DesignableObject;

                this._viewId = CreateViewId();

                this._View = new LayoutType();
                // Controller and Editable are assigned before OnViewCreated, so both are already
                // in place when that callback runs.
                _View.Controller = this;
                if ( null != this.WorkspaceMember )
                {
                    _View.Editable = this.WorkspaceMember.IsCheckedOut;
                }
                _View.OnViewCreated();

                if (null != TabDataView)
                {
                    TabDataView.Controller = this;
                    // The data tab lists plain and external variables together, combined as a flag
                    // set.
                    TabDataView.TreeViewInfo.DataType = DesignableObjectCategories.Variable | DesignableObjectCategories.ExternalVariable;
                    TabDataView.TreeViewInfo.Style = TreeViewStyle.Detail;
                    TabDataView.TreeViewInfo.ShowHeader = true;
                }

                if (null != OutlineView)
                {
                    OutlineView.Controller = this;
                    OutlineView.TreeViewInfo.Style = TreeViewStyle.Detail;
                    OutlineView.TreeViewInfo.ShowSectionNames = false;
                    OutlineView.TreeViewInfo.DataType = TabDataType;
                    // The outline instance survives Stop and Start, so clearing first keeps a
                    // rebuild from adding a second section; the single unnamed section holds the
                    // object's direct children.
                    OutlineView.TreeViewInfo.Sections.Clear();
                    OutlineView.TreeViewInfo.Sections.Add(new DesignableObjectTreeViewSection(string.Empty, _data.Children));
                    OutlineView.RefreshView();
                }

                this.WorkspaceMember.PropertyChanged += OnMemberChanged;
                _isLoaded = true;
            }
            // Runs on every Start, including the first, so panes appear as soon as the controller
            // starts.
            this.Activate();
        }

        public override void Stop()
        {
            // Unsubscribing only while loaded keeps repeated Stop calls from removing the handler
            // more often than it was added.
            if (_isLoaded)
            {
                this.WorkspaceMember.PropertyChanged -= OnMemberChanged;
                _isLoaded = false;
            }

            // Panes are hidden regardless of load state; both hide methods do nothing for panes
            // that are not present.
            HideToolbox();
            HideData();

            // The workspace's open object is cleared only if it is still this controller's object,
            // so stopping a background tab leaves another tab's open object alone.
            if (Data != null && _ProcessAutomationService.InternalWorkspace.OpenObjectId == Workspace.GetNavItemIdFromObject(Data))
            {
                _ProcessAutomationService.InternalWorkspace.SetOpenObject(null);
            }
        }

        /// <summary>
        /// Only IsCheckedOut changes are handled. The new value goes to Editable on the view and to
        /// Enabled on each pane that exists, so checking the member in or out toggles editing
        /// across the whole tab without reopening it. Nothing happens once View is null.
        /// </summary>
        public void OnMemberChanged(object sender, PropertyChangedEventArgs args)
        {
            //Use the SendOrPostCallback to handle the return on the UI Thread
            UISyncContextResolver.Post(new SendOrPostCallback(e =>
            {
                if (this.View != null)
                {
                    if (args.PropertyName == "IsCheckedOut")
                    {
                        bool isLocalAndCheckOut = this.WorkspaceMember.IsCheckedOut;
                        this._View.Editable = isLocalAndCheckOut;
                        if (this.TabDataView != null)
                        {
                            this.TabDataView.Enabled = isLocalAndCheckOut;
                        }
                        if (this.PropertyGrid != null)
                        {
                            this.PropertyGrid.Enabled = isLocalAndCheckOut;
                        }
                        if (this.PropertyGridEx != null)
                        {
                            this.PropertyGridEx.Enabled = isLocalAndCheckOut;
                        }
                        if (this.ValueSourceGrid != null)
                        {
                            this.ValueSourceGrid.Enabled = isLocalAndCheckOut;
                        }
                        if (this.OutlineView != null)
                        {
                            this.OutlineView.Enabled = isLocalAndCheckOut;
                        }
                        if ( this.Toolbox != null )
                        {
                            this.Toolbox.Enabled = isLocalAndCheckOut;
                        }
                    }
                }
            }), null);
        }

        public override void Deactivate()
        {
            TraceTopics.Workspace.verbose("View Deactivated: {}", _viewId);

            // Reads the controller now shown in the active content group; if it is not a
            // DesignerControllerHost or has no controller, neither the toolbox nor the data pane
            // is hidden.
            DesignerControllerHost host = ContentSpaceService.ActiveContentGroup.ActiveView.View as DesignerControllerHost;
            if (host != null && host.ActiveDesignerController != null)
            {
                // The toolbox is kept when the next controller has the same TabDataType, because
                // GetToolboxId defaults to that type and both would use the same pane id.
                if (host.ActiveDesignerController.TabDataType != TabDataType)
                {
                    HideToolbox();
                }
                if (host.ActiveDesignerController.TabDataViewId != TabDataViewId)
                {
                    //Only hide the Data if we are not the new active designer controller
                    HideData();
                }
            }

            if (Data != null && _ProcessAutomationService.InternalWorkspace.OpenObjectId == Workspace.GetNavItemIdFromObject(Data))
            {
                _ProcessAutomationService.InternalWorkspace.SetOpenObject(null);
            }
        }

        public override void Activate()
        {
            // Does nothing before Start or after Stop.
            if (_isLoaded)
            {
                TraceTopics.Workspace.verbose("View Activated: {}", _viewId);

                ShowToolbox();
                ShowData();

                //Update Selected Objects if we had somebefore the deactivation
                DesignableObjectsSelectedEventArgs e = null;
                // A missing or empty remembered selection is replaced by parameterless event args
                // rather than being passed on as null.
                if (_lastSelectedObjects == null || _lastSelectedObjects.Count == 0)
                {
                    e = new DesignableObjectsSelectedEventArgs();
                }
                else
                {
                    e = new DesignableObjectsSelectedEventArgs(_lastSelectedObjects);
                }

                OnObjectsSelected(this, e);

                if (Data != null)
                {
                    _ProcessAutomationService.InternalWorkspace.SetOpenObject(Data);
                }
                // ChangeActiveObject is called even when Data is null, unlike SetOpenObject above.
                _ProcessAutomationService.InternalWorkspace.ChangeActiveObject(Data);
            }
        }

        /// <summary>
        /// The default id is the TabDataType text, so controllers with the same type share one
        /// toolbox pane; override to give a controller its own pane.
        /// </summary>
        protected virtual string GetToolboxId()
        {
            return this.TabDataType.ToString();
        }

        protected virtual DesignableObjectToolbox GetToolbox()
        {
            DesignableServiceToolbox toolbox = new DesignableServiceToolbox();
            toolbox.SetObjectContext(this.TabDataType, _data);
            // The toolbox receives the tab's data type and this controller's object, and it starts
            // disabled unless the member is checked out.
            toolbox.Enabled = this.WorkspaceMember.IsCheckedOut;

            return toolbox;
        }

        /// <summary>
        /// An existing pane with the same id is reused; otherwise GetToolbox builds a new toolbox,
        /// which is added under an auto-registered view.
        /// </summary>
        protected void ShowToolbox()
        {
            ToolboxId = GetToolboxId();

            ISidebarView view;
            if (!ContentGroup.Sidebars[MySidebars.Toolbox].Views.TryGetValue(ToolboxId, out view))
            {
                Toolbox = GetToolbox();
                IRegisteredSidebarView reg = GetAutoRegisterSidebarView(ContentSpaceService.RegisteredSidebars[MySidebars.Toolbox], ToolboxId);
                view = ContentGroup.Sidebars[MySidebars.Toolbox].Views.AddNew(reg, ToolboxId, null, Toolbox);
            }

            // Read back from the pane, so when another controller created the shared pane, its
            // toolbox is the one enabled and tracked here.
            Toolbox = view.GetView<DesignableObjectToolbox>();
            Toolbox.Enabled = this.WorkspaceMember.IsCheckedOut;

            view.Show();
        }

        private void HideToolbox()
        {
            ISidebarView view;
            if (!String.IsNullOrEmpty(ToolboxId))
            {
                if (ContentGroup.Sidebars[MySidebars.Toolbox].Views.TryGetValue(ToolboxId, out view))
                {
                    view.Hide();
                    // Removing the pane after hiding it makes the next ShowToolbox build a fresh
                    // toolbox with the then current object context.
                    ContentGroup.Sidebars[MySidebars.Toolbox].Views.Remove(ToolboxId);
                }
            }
        }

        private void ShowOutline()
        {
            if (OutlineView != null)
            {
                ISidebarView view;
                // The pane id is the object's navigation item id, giving one outline pane per
                // object.
                var outlineId = Workspace.GetNavItemIdFromObject(Data);
                if (!ContentGroup.Sidebars[MySidebars.Outline].Views.TryGetValue(outlineId, out view))
                {
                    IRegisteredSidebarView reg = GetAutoRegisterSidebarView(ContentSpaceService.RegisteredSidebars[MySidebars.Outline], outlineId);
                    view = ContentGroup.Sidebars[MySidebars.Outline].Views.AddNew(reg, outlineId, null, _outline);
                }
                OutlineView.Enabled = this.WorkspaceMember.IsCheckedOut;
                view.Show();
            }
        }

        private void HideOutline()
        {
            ISidebarView view;
            var outlineId = Workspace.GetNavItemIdFromObject(Data);
            if (ContentGroup.Sidebars[MySidebars.Outline].Views.TryGetValue(outlineId, out view))
            {
                view.Hide();
                ContentGroup.Sidebars[MySidebars.Outline].Views.Remove(outlineId);
            }
        }

        /// <summary>
        /// Registering on first use lets callers pass ids made at run time without declaring them
        /// in advance; the note is logged on every call, including when the view was already
        /// registered.
        /// </summary>
        private static IRegisteredSidebarView GetAutoRegisterSidebarView(IRegisteredSidebar registeredSidebar, string sidebarViewId)
        {
            IRegisteredSidebarView reg;

            if (!registeredSidebar.Views.TryGetValue(sidebarViewId, out reg))
            {
                reg = registeredSidebar.Views.Register(registeredSidebar.Module, sidebarViewId);
            }

            TraceTopics.Workspace.note("Auto Registered sidebar view: {}", reg);

            return reg;
        }

        private string CreateViewId()
        {
            // For example, a Data.Name of Order and a TabLabel of Design give
            // "Layout.Order.Design." followed by a new Guid, so two tabs on the same object still
            // get different ids.
            return string.Format("Layout.{0}.{1}.{2}", Data.Name, TabLabel, Guid.NewGuid());
        }

        //This is used to override some weird issues cause by the designer language when dealing with new lines
        protected static string FormatDescription(string format)
        {
            // Turns each literal two-character backslash-n sequence into a real newline, so the
            // text a\nb becomes two lines.
            return format.Replace("\\n", "\n");
        }

        private void ShowData()
        {
            ISidebarView view;
            // Without a data view or an id, the placeholder pane is shown instead, so this tab
            // shows the empty pane rather than whatever the data sidebar held before.
            if (this.TabDataView != null && !String.IsNullOrEmpty(TabDataViewId))
            {
                if (!ContentGroup.Sidebars[MySidebars.DataGrid].Views.TryGetValue(TabDataViewId, out view))
                {
                    IRegisteredSidebarView reg = GetAutoRegisterSidebarView(ContentSpaceService.RegisteredSidebars[MySidebars.DataGrid], TabDataViewId);
                    view = ContentGroup.Sidebars[MySidebars.DataGrid].Views.AddNew(reg, TabDataViewId, null, TabDataView);
                }

                // The grid follows check-out state each time it is shown, not only when the state
                // changes.
                TabDataView.Enabled = this.WorkspaceMember.IsCheckedOut;
            }
            else
            {
                view = GetEmptyPaneSidebarView();
            }
            view.Show();
        }

        private ISidebarView GetEmptyPaneSidebarView()
        {
            ISidebarView view;
            if (!ContentGroup.Sidebars[MySidebars.DataGrid].Views.TryGetValue(NO_ITEMS_TO_SHOW, out view))
            {
                IRegisteredSidebarView reg = GetAutoRegisterSidebarView(ContentSpaceService.RegisteredSidebars[MySidebars.DataGrid], NO_ITEMS_TO_SHOW);
                view = ContentGroup.Sidebars[MySidebars.DataGrid].Views.AddNew(reg, NO_ITEMS_TO_SHOW, null, new EmptyPaneControl());
            }
            return view;
        }

        private void HideData()
        {
            ISidebarView view;
            // The placeholder is removed whenever present, even when another controller showed it,
            // while the data view is removed only when this controller has one.
            if (ContentGroup.Sidebars[MySidebars.DataGrid].Views.TryGetValue(NO_ITEMS_TO_SHOW, out view))
            {
                view.Hide();
                ContentGroup.Sidebars[MySidebars.DataGrid].Views.Remove(NO_ITEMS_TO_SHOW);
            }

            if (this.TabDataView != null && !String.IsNullOrEmpty(TabDataViewId))
            {
                if (ContentGroup.Sidebars[MySidebars.DataGrid].Views.TryGetValue(TabDataViewId, out view))
                {
                    view.Hide();
                    ContentGroup.Sidebars[MySidebars.DataGrid].Views.Remove(TabDataViewId);
                }
            }
        }

        private void ShowPropertyGrid()
        {
            // The editor type is chosen by the view's preference: the value source grid first,
            // then PropertyGridEx, then the plain grid. Each editor is created once and reused on
            // later calls.
            if (ContentGroup.Sidebars[MySidebars.Properties].Views.Contains(MySidebarViews.Properties))
            {
                // Remove the old one so we can bring the new out tot he fron when we add it!
                ContentGroup.Sidebars[MySidebars.Properties].Views.Remove(MySidebarViews.Properties);
            }

            ISidebarView view;
            if (_View.UseValueSourceGrid())
            {
                if (ValueSourceGrid == null)
                {
                    ValueSourceGrid = new DesignableObjectValueSourceDataGridView();
                }
                ValueSourceGrid.Enabled = this.WorkspaceMember.IsCheckedOut;

                view = ContentGroup.Sidebars[MySidebars.Properties].Views.AddNew(ContentSpaceService.RegisteredSidebars[MySidebars.Properties].Views[MySidebarViews.Properties], MySidebarViews.Properties, null, ValueSourceGrid);
            }
            else if (_View.UsePropertyGridEx())
            {
                if (PropertyGridEx == null)
                {
                    PropertyGridEx = new DesignableObjectPropertyGridEx();
                }
                PropertyGridEx.Enabled = this.WorkspaceMember.IsCheckedOut;

                view = ContentGroup.Sidebars[MySidebars.Properties].Views.AddNew(ContentSpaceService.RegisteredSidebars[MySidebars.Properties].Views[MySidebarViews.Properties], MySidebarViews.Properties, null, PropertyGridEx);
            }
            else
            {
                if (PropertyGrid == null)
                {
                    PropertyGrid = new DesignableObjectPropertyGrid();
                }
                PropertyGrid.Enabled = this.WorkspaceMember.IsCheckedOut;

                view = ContentGroup.Sidebars[MySidebars.Properties].Views.AddNew(ContentSpaceService.RegisteredSidebars[MySidebars.Properties].Views[MySidebarViews.Properties], MySidebarViews.Properties, null, PropertyGrid);
            }

            // Brought to front before showing, so the pane just added covers anything already in
            // the properties sidebar.
            view.View.BringToFront();
            view.Show();
        }

        private void HidePropertyGrid()
        {
            ISidebarView view;
            if (ContentGroup.Sidebars[MySidebars.Properties].Views.TryGetValue(MySidebarViews.Properties, out view))
            {
                view.Hide();
                ContentGroup.Sidebars[MySidebars.Properties].Views.Remove(MySidebarViews.Properties);
            }
        }

        #endregion Public Methods

        #region Event Handlers

        protected override void OnObjectsSelected(object sender, DesignableObjectsSelectedEventArgs e)
        {
            // A selection reaches an editor only once one exists. The editor chosen follows the
            // same precedence as ShowPropertyGrid, so it is the one ShowPropertyGrid created.
            if (PropertyGrid != null || PropertyGridEx != null || ValueSourceGrid != null)
            {
                // Zero or several selected objects show the default object instead. For example,
                // selecting two shapes shows GetDefaultObjectForPropertyGrid's result, while
                // selecting one shows that shape.
                if (e.SelectedDesignableObjects.Count != 1)
                {
                    if (_View.UseValueSourceGrid())
                    {
                        this.ValueSourceGrid.DesignableObject = this.GetDefaultObjectForPropertyGrid();
                    }
                    else if (_View.UsePropertyGridEx())
                    {
                        this.PropertyGridEx.DesignableObject = this.GetDefaultObjectForPropertyGrid();
                    }
                    else
                    {
                        this.PropertyGrid.DesignableObject = this.GetDefaultObjectForPropertyGrid();
                    }
                }
                else
                {
                    if (_View.UseValueSourceGrid())
                    {
                        this.ValueSourceGrid.DesignableObject = e.SelectedDesignableObjects[0];
                    }
                    else if (_View.UsePropertyGridEx())
                    {
                        this.PropertyGridEx.DesignableObject = e.SelectedDesignableObjects[0];
                    }
                    else
                    {
                        this.PropertyGrid.DesignableObject = e.SelectedDesignableObjects[0];
                    }
                }
            }

            // Remembered even when no editor exists yet, so a later Activate can still replay it.
            _lastSelectedObjects = e.SelectedDesignableObjects;
            base.OnObjectsSelected(sender, e);
        }

        /// <summary>
        /// Returns null by default, which leaves the editor without an object unless a derived
        /// controller supplies one.
        /// </summary>
        protected virtual IDesignableObject GetDefaultObjectForPropertyGrid()
        {
            return null;
        }

        #endregion Event Handlers

        #region Special Overrides

        /// <summary>
        /// The id joins the Variables view name, the object's navigation id and the top parent's
        /// revision, so a new revision gives a new id and the old data pane is not reused. It is
        /// null when there is no data or no top parent, in which case ShowData uses the placeholder
        /// and HideData skips the data view.
        /// </summary>
        public override string TabDataViewId
        {
            get
            {
                if (Data != null && Data.TopParent != null)
                {
                    return  MySidebarViews.Variables + Workspace.GetNavItemIdFromObject(Data) + Data.TopParent.Revision;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion
    }
}
