/*
 * Hosts the designers for one workspace member inside one content view of the workflow content
 * group, keeping one cached controller per designable object. Open and nav bar selections both go
 * through ShowObject, which creates the content view on first use, gets a cached or new controller
 * from GetController, starts it and shows its view in the host panel; only Open also records the
 * object in DesignerNavBar. A warning strip shows lock and check-out state and is refreshed on the
 * UI thread after each member PropertyChanged. Closing the content view disposes the host, which
 * stops each cached controller and closes the member in the workspace.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using Cafe = PELMEDEX.Cafe;
using PELMEDEX.ProcessAutomation.Interface;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.ProcessAutomation.Workspace.Properties;
using System.Drawing;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    public class DesignerControllerHost : UserControl, IDesignerControllerHost
    {
        private readonly IContentSpaceService _contentSpaceService = Cafe.Interface.Services.ServicesManager.Get<IContentSpaceService>();
        private readonly IWorkspaceMember _workspaceMember;
        /// <summary>
        /// Keyed by designable object Id; entries stay until Close or Dispose, so showing an object
        /// again reuses its controller and view.
        /// </summary>
        private readonly Dictionary<string, IDesignerController> _openControllers = new Dictionary<string, IDesignerController>();
        private readonly IProcessAutomationService _processAutomationService = Cafe.Interface.Services.ServicesManager.Get<IProcessAutomationService>();
        private DesignerNavBar _navbar;
        private Panel _panelHost;
        private Panel _panelWarning;
        private Label _labelWarning;
        private IContentView _contentView;
        private IDesignerController _activeDesignerController;
        private readonly SynchronizationContext _syncContect;

        public DesignerControllerHost(IWorkspaceMember member)
        {
            _workspaceMember = member;
            InitializeLayout();
            // Captured after the layout is built; the layout calls CheckedInCheck directly, so it
            // does not need this context.
            _syncContect = SynchronizationContext.Current;
        }

        private void WorkspaceMember_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_contentView != null)
            {
                if (e.PropertyName == "Name")
                {
                    _contentView.Title = _workspaceMember.Name;
                }
                else if (e.PropertyName == "Description")
                {
                    _contentView.Description = _workspaceMember.Description;
                }
            }

            // Posted rather than called, so the warning controls are changed on the captured
            // context even if the member raises the event on another thread; this runs for every
            // property, not only Name and Description.
            _syncContect.Post(CheckedInCheck, null);
        }


        /// <summary>
        /// A lock by another user takes priority over the not-checked-out warning; the strip is
        /// hidden only when the member is checked out and not locked by someone else.
        /// </summary>
        private void CheckedInCheck(object state)
        {
            if (_workspaceMember.IsLockedByOther)
            {
                _labelWarning.Text = String.Format(Properties.Resources.Error_Flow_Locked, _workspaceMember.Name, _workspaceMember.LockedUserId);
                _panelWarning.Visible = true;
            }
            else
            {
                if (!_workspaceMember.IsCheckedOut)
                {
                    _labelWarning.Text = Properties.Resources.Not_Checked_Out_Warning;
                    _panelWarning.Visible = true;
                }
                else
                {
                    _panelWarning.Visible = false;
                }
            }

        }

        private void InitializeLayout()
        {
            Dock = DockStyle.Fill;

            _navbar = new DesignerNavBar();
            _navbar.Dock = DockStyle.Top;
            _navbar.ItemSelected += NavBarItemSelected;

            _panelHost = new Panel();
            _panelHost.BackColor = Color.LightGray;
            _panelHost.Dock = DockStyle.Fill;

            _labelWarning = new Label();
            _labelWarning.Text = "X";
            _labelWarning.BackColor = SystemColors.Info;
            _labelWarning.ForeColor = SystemColors.InfoText;
            _labelWarning.BorderStyle = BorderStyle.None;
            _labelWarning.Dock = DockStyle.Top;
            _labelWarning.Height = 15;
            _labelWarning.Margin = new Padding(5);
            _labelWarning.TextAlign = ContentAlignment.MiddleLeft;

            // Filler under the label: the label is docked first at the top with height 15, and
            // this panel fills the remaining pixel of the 16-pixel strip, drawing a one-pixel
            // ControlDark line beneath the message.
            var panelWarning = new Panel();
            panelWarning.BorderStyle = BorderStyle.None;
            panelWarning.BackColor = SystemColors.ControlDark;
            panelWarning.Dock = DockStyle.Fill;

            _panelWarning = new Panel();
            _panelWarning.Visible = false;
            _panelWarning.BackColor = SystemColors.Info;
            _panelWarning.BorderStyle = BorderStyle.None;
            _panelWarning.Dock = DockStyle.Top;
            _panelWarning.Height = _labelWarning.Height + 1;
            _panelWarning.Controls.Add(panelWarning);
            _panelWarning.Controls.Add(_labelWarning);

            // Controls added later are docked first, so the nav bar takes the top edge, the
            // warning strip sits below it and the host panel fills the rest.
            Controls.Add(_panelHost);
            Controls.Add(_panelWarning);
            Controls.Add(_navbar);

            // Sets the initial warning state directly, since no member change has been posted yet.
            CheckedInCheck(null);
        }

        public IDesignerController ActiveDesignerController
        {
            get { return _activeDesignerController; }
        }

        public IDesignableObject ActiveDesignableObject
        {
            // Reads the revisioned object of the active controller's member, not the controller's
            // own DesignableObject; because GetController gives every controller this host's
            // member, it yields the member's revisioned object whatever sub-object is shown, or
            // null before anything is opened.
            get { return ActiveDesignerController != null && ActiveDesignerController.WorkspaceMember != null ? ActiveDesignerController.WorkspaceMember.RevisionedDesignableObject : null; }
        }

        public IWorkspaceMember WorkspaceMember
        {
            get { return _workspaceMember; }
        }

        /// <summary>
        /// Returns false when no controller is obtained or its view is not a Control; the current
        /// view then stays in place. The content view is created before these checks, so it can
        /// exist even if the first call fails.
        /// </summary>
        private bool ShowObject(IDesignableObject designableObject)
        {                       
            var isInitialOpen = false;

            if (_contentView == null)
            {
                var workflowGroup = _contentSpaceService.ContentGroups[MyContentGroups.Workflow];

                _contentView = workflowGroup.Views.AddNew(
                    _workspaceMember.Id + "-" + _workspaceMember.Name, 
                    _workspaceMember.Name, 
                    _workspaceMember.Description, 
                    null, 
                    null, 
                    this);

                isInitialOpen = true;
            }

            var controller = GetController(designableObject);
            if (controller == null)
            {
                return false;
            }

            controller.Start(this);
            var ctl = controller.View as Control;
            if (ctl == null)
            {
                return false;
            }

            if (_activeDesignerController != null)
            {
                _activeDesignerController.Deactivate();
            }
            
            ctl.Dock = DockStyle.Fill;
            // Clear removes the previous view without disposing it, because its controller stays
            // cached and the view is reused later; views are disposed only in Dispose.
            _panelHost.Controls.Clear();
            _panelHost.Controls.Add(ctl);

            _activeDesignerController = controller;

            _contentView.Show();

            // Handlers are attached only on the call that created the content view, so repeated
            // shows add no duplicates; Dispose removes them.
            if (isInitialOpen)
            {
                _workspaceMember.PropertyChanged += WorkspaceMember_PropertyChanged;
                _contentView.Activated += _contentView_Activated;
                _contentView.Deactivated += _contentView_Deactivated;
                _contentView.Closed += _contentView_Closed;
            }

            return true;
        }

        public bool Open(IDesignableObject designableObject)
        {
            var result = ShowObject(designableObject);

            if (result)
            {
                // Runs only after a successful show; the nav bar's public SetCurrentItem clears
                // forward history and does not raise ItemSelected, so this does not loop back into
                // NavBarItemSelected.
                _navbar.SetCurrentItem(designableObject);
            }

            return result;
        }

        private void NavBarItemSelected(object sender, EventArgs e)
        {
            // The nav bar raises ItemSelected with the designable object as sender and has already
            // updated its own history, so only the view is switched here.
            var designableObject = sender as IDesignableObject;

            if (designableObject != null)
            {
                ShowObject(designableObject);
            }
        }

        /// <summary>
        /// Drops the object's cached controller; if its view is the active one, the member's
        /// revisioned object is opened first so a view stays shown, and only then is the removed
        /// controller stopped.
        /// </summary>
        public void Close(IDesignableObject designableObject)
        {            
            IDesignerController controller;
            if (!_openControllers.TryGetValue(designableObject.Id, out controller))
            {
                return;
            }
            _openControllers.Remove(designableObject.Id);
            var ctl = controller.View as Control;
            if (_activeDesignerController.View != ctl)
            {
                return;
            }

            Open(WorkspaceMember.RevisionedDesignableObject);

            Controls.Remove(controller.View as Control);
            controller.Stop();
        }

        private void _contentView_Closed(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Activation changes reach only the active controller; other cached controllers get no
        /// calls.
        /// </summary>
        private void _contentView_Deactivated(object sender, EventArgs e)
        {
            if (ActiveDesignerController != null)
            {
                ActiveDesignerController.Deactivate();
            }
        }

        private void _contentView_Activated(object sender, EventArgs e)
        {
            if (ActiveDesignerController != null)
            {
                ActiveDesignerController.Activate();
            }
        }

        /// <summary>
        /// A miss creates the controller from the object's definition and caches it under the Id.
        /// Both references are reassigned on every call, so a cached controller always points at
        /// this host's member and the instance passed now, even a different instance with the same
        /// Id.
        /// </summary>
        private IDesignerController GetController(IDesignableObject designableObject)
        {
            IDesignerController controller;
            if (!_openControllers.TryGetValue(designableObject.Id, out controller))
            {
                controller = designableObject.Definition.GetController();
                _openControllers.Add(designableObject.Id, controller);
            }
            controller.WorkspaceMember = WorkspaceMember;
            controller.DesignableObject = designableObject;
            return controller;
        }

        /// <summary>
        /// Cleanup runs only once the content view exists, and nulling it makes a second Dispose
        /// skip it. Each cached controller has its view disposed and is stopped, handlers are
        /// removed, the cache is emptied and the member is closed in the workspace.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _contentView != null)
            {
             foreach (var controller in _openControllers)
                {
                    var ctl = controller.Value.View as Control;
                    if (ctl != null)
                    {
                        Controls.Remove(ctl);
                        ctl.Dispose();
                    }

                    controller.Value.Stop();
                }

                _workspaceMember.PropertyChanged -= WorkspaceMember_PropertyChanged;
                _contentView.Activated -= _contentView_Activated;
                _contentView.Deactivated -= _contentView_Deactivated;
                _contentView.Closed -= _contentView_Closed;
                _contentView = null;
                _openControllers.Clear();
                _processAutomationService.Workspace.Close(_workspaceMember);
            }

            base.Dispose(disposing);
        }
    }
}
