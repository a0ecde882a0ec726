/*
 * Shows a single tool window that lists the user's ACD and Custom workgroups as checkboxes, and
 * also sets whether other registered UI objects are visible and enabled. The form listens for
 * membership, activated-workgroup and user-setting changes. On a membership change it rebuilds its
 * items, then refreshes their checked and enabled state; each such handler reposts itself to the
 * UI thread with BeginInvoke. Connection callbacks close the form, and Instance() builds a fresh
 * one once the old one is disposed. A nested watcher, created on first use and reached through
 * static methods, sets the state of registered objects from connection status and ACD/Custom
 * membership.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;

using PELMEDEX.ThinClient.Desktop;

using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Status
{
/// <summary>
/// Summary description for QueueActivation.
/// </summary>
public class QueueActivation : Form, IConnManagerCallback, IUserSettingsCallback
{
  /// <summary>
  /// Shows the QueueActivation Window..
  /// </summary>
  static public void ShowMe()
  {
    TraceTopics.Status.note("QueueActivation.ShowMe Showing QueueActivation dialog");
    // Reuses the live form if there is one; otherwise Instance() builds a new form owned by
    // PrimeForm.Form.
    _instance = Instance();
    _instance.CenterToParent();
    _instance.Show();
  }

  private Panel _panelBorder;
  private Button _btOK;
  private GroupBox _group;
  private Panel _checkboxes;

  private Container components = null;

  static private readonly object syncRoot = new object();

  /// <summary>
  /// Created on the first AddAvailabilityWatcher call and never cleared afterwards; it subscribes
  /// to connection and membership events itself.
  /// </summary>
  static private QueueActivationAvailabilityWatcher _watcher = null;

  private class QueueActivationAvailabilityWatcher : IConnManagerCallback
  {
    public QueueActivationAvailabilityWatcher()
    {
      WorkgroupDetailsManager.MemberOf.WorkgroupsChanged += new EventHandler(OnWorkgroupsChanged);
      ConnManager.Subscribe(this);
    }

    /// <summary>
    /// We need to call SetAvailability from ResetMembership and from ConnUp.
    /// In both cases there is a chance that ConnUp was called after ResetMembership.
    /// To prevent SetAvailability overwriting _visible and _enabled set by OnConnUp
    /// we need to keep track of _visible and _enabled in this class and apply it
    /// for all objects we are tracking.  This also means entering the lock any time
    /// we want to affect a control.
    /// </summary>
    private bool _visible;
    private bool _enabled;


    /// <summary>
    /// Pushes the cached _visible and _enabled flags onto each registered object, first reposting
    /// itself to PrimeForm.Form's thread when called from another thread. A ToolStripItem is tested
    /// separately because it is not a Control.
    /// </summary>
    private void SetAvailability()
    {

      if ((PrimeForm.Form != null) && (PrimeForm.Form.InvokeRequired))
      {
        PrimeForm.Form.BeginInvoke(new MethodInvoker(SetAvailability));
        return;
      }
      TraceTopics.Status.note("visible:{} enabled:{}", _visible, _enabled);
      // The lock keeps AddObject and RemoveObject from changing the list while it is walked.
      lock (_arrObjects)
      {

        object o = null;
        try
        {
          for(int i = 0; i < _arrObjects.Count; i++)
          {
            o = _arrObjects[i];
            if (o is ToolStripItem)
            {
              ToolStripItem tsi = o as ToolStripItem;
              tsi.Visible = _visible;
              tsi.Enabled = _enabled;
            }

            if (o is MenuItem)
            {
              MenuItem mi = o as MenuItem;
              mi.Visible = _visible;
              mi.Enabled = _enabled;
            }
            else if (o is Control)
            {
              Control c = o as Control;
              c.Visible = _visible;
              c.Enabled = _enabled;
            }
            else if (o is IQueueActivationCallback)
            {
              (o as IQueueActivationCallback).SetAvailability(_visible, _enabled);
            }
          }


        }
        catch (Exception e)
        {
          // The try wraps the whole loop, so an exception from one object leaves any later objects
          // untouched until the next call; o names the object that threw.
          TraceTopics.Status.exception(e, "Exception caught processing SetAvailability for '{}'",
            (o != null) ? (o.GetType().FullName) : ("<unknown object type>"));
        }
      }
      TraceTopics.Status.note("Returning");
    }

    private ArrayList _arrObjects = new ArrayList();

    public void AddObject(object o)
    {

      lock (_arrObjects)
      {
        // Adding the same object twice is ignored; the object then receives the current state from
        // SetAvailability below.
        if (!_arrObjects.Contains(o))
        {
          _arrObjects.Add(o);
        }
      }
      SetAvailability();
    }

    public void RemoveObject(object o)
    {
      lock (_arrObjects)
      {
        // Removing an object that was never added does nothing; a removed object keeps whatever
        // visibility and enabled state it last had.
        _arrObjects.Remove(o);
      }
    }

    private void OnWorkgroupsChanged(object sender, EventArgs e)
    {
      ResetMembership();
    }

    private void ResetMembership()
    {

      // The membership list is not read until it is being watched; the WorkgroupsChanged event
      // calls back here later.
      if (!WorkgroupDetailsManager.MemberOf.IsWatching)
      {
        TraceTopics.Status.status("WorkgroupDetailsManager is not watching, no action taken (waiting for the WorkgroupsChanged event)");
        return;
      }

      // Visible only if at least one workgroup has queue type ACD or Custom, compared ignoring
      // case; e.g. types {"X", "custom"} give true, and an empty list gives false.
      _visible = false;
      foreach (WorkgroupDetails wgd in WorkgroupDetailsManager.MemberOf.WorkgroupDetails)
      {
        if (string.Compare(wgd.QueueType, "ACD", true, CultureInfo.InvariantCulture) == 0 ||
            string.Compare(wgd.QueueType, "Custom", true, CultureInfo.InvariantCulture) == 0)
        {
          _visible = true;
          TraceTopics.Status.note("Found at least one ACD queue {}", wgd.Name);
          break;
        }
      }

      TraceTopics.Status.note("Calling SetAvailability()");
      SetAvailability();
    }

    #region "IConnManagerCallback"
    public void NewConn()
    {
      // Enables the objects first, then ResetMembership recomputes visibility and applies both
      // flags again.
      _enabled = true;
      SetAvailability();
      ResetMembership();
    }

    public void ConnKilled()
    {
      _enabled = false;
      SetAvailability();
    }

    public void ConnDown()
    {
      _enabled = false;
      SetAvailability();
    }

    public void ConnUp()
    {
      _enabled = true;
      SetAvailability();
    }
    #endregion "IConnManagerCallback"
  }

  static public QueueActivation Instance()
  {
    lock (syncRoot)
    {
      // A form closed by the user or by a connection callback is disposed, so IsDisposed leads to
      // a fresh instance; the lock stops two threads from both creating one.
      if (_instance == null || _instance.IsDisposed)
      {
        _instance = new QueueActivation();
        _instance.Owner = PrimeForm.Form;
      }
      return (_instance);
    }
  }

  public QueueActivation()
  {
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();
    // These subscriptions are released in Dispose; the user-settings watch is started only in
    // NewConn.
    ActivatedWorkgroupsManager.Instance.ActivatedWorkgroupsChanged += new EventHandler(OnActivatedWorkgroupsChanged);
    WorkgroupDetailsManager.MemberOf.WorkgroupsChanged += new EventHandler(OnWorkgroupsChanged);
    // Close the queue activation screen together with the other windows when the connection goes away
    ConnManager.Subscribe(this);
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
    if (disposing)
    {
      TraceTopics.Status.note("QueueActivation.Dispose");
      // Handlers are removed with new delegates, which works because delegate equality compares
      // target and method.
      ConnManager.Unsubscribe(this);
      WorkgroupDetailsManager.MemberOf.WorkgroupsChanged -= new EventHandler(OnWorkgroupsChanged);
      // The activated-workgroups handler and the settings watch are released only while
      // ConnManager.Up is true.
      if (ConnManager.Up)
      {
        ActivatedWorkgroupsManager.Instance.ActivatedWorkgroupsChanged -= new EventHandler(OnActivatedWorkgroupsChanged);
        ConnManager.UserSettings.WatchUserSettingsChanges(this, false, true);
      }
      if (components != null)
      {
        components.Dispose();
      }
    }
    base.Dispose( disposing );
  }

  #region Windows Form Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueActivation));
    this._panelBorder = new System.Windows.Forms.Panel();
    this._group = new System.Windows.Forms.GroupBox();
    this._checkboxes = new System.Windows.Forms.Panel();
    this._btOK = new System.Windows.Forms.Button();
    this._panelBorder.SuspendLayout();
    this._group.SuspendLayout();
    this.SuspendLayout();
    //
    // _panelBorder
    //
    this._panelBorder.Controls.Add(this._group);
    this._panelBorder.Controls.Add(this._btOK);
    resources.ApplyResources(this._panelBorder, "_panelBorder");
    this._panelBorder.Name = "_panelBorder";
    //
    // _group
    //
    resources.ApplyResources(this._group, "_group");
    this._group.Controls.Add(this._checkboxes);
    this._group.FlatStyle = System.Windows.Forms.FlatStyle.System;
    this._group.Name = "_group";
    this._group.TabStop = false;
    //
    // _checkboxes
    //
    resources.ApplyResources(this._checkboxes, "_checkboxes");
    this._checkboxes.Name = "_checkboxes";
    //
    // _btOK
    //
    resources.ApplyResources(this._btOK, "_btOK");
    this._btOK.Name = "_btOK";
    this._btOK.Click += new System.EventHandler(this._btOK_Click);
    //
    // QueueActivation
    //
    this.AcceptButton = this._btOK;
    resources.ApplyResources(this, "$this");
    this.Controls.Add(this._panelBorder);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
    this.Name = "QueueActivation";
    this.ShowInTaskbar = false;
    this._panelBorder.ResumeLayout(false);
    this._group.ResumeLayout(false);
    this.ResumeLayout(false);
  }
  #endregion

  private void OnActivatedWorkgroupsChanged(object sender, EventArgs e)
  {
    TraceTopics.Status.note("");
    UpdateCheckedState();
  }

  /// <summary>
  /// Set the checked state of the activation widgets.
  /// </summary>
  private void UpdateCheckedState()
  {
    // Marshals to the form's thread first; the disposed check then drops calls that were queued
    // before the form closed.
    if (InvokeRequired)
    {
      BeginInvoke(new MethodInvoker(UpdateCheckedState));
      return;
    }
    if (IsDisposed)
    {
      return;
    }

    bool isActive;
    // An item is checked when its text matches an activated workgroup by ordinal case-insensitive
    // comparison; a null activated list leaves every item unchecked.
    foreach (QueueActivationItem item in _checkboxes.Controls)
    {
      isActive = false;
      IList<string> activatedWorkgroups = ActivatedWorkgroupsManager.Instance.ActivatedWorkgroups;
      if (activatedWorkgroups != null)
      {
        foreach (string workgroup in activatedWorkgroups)
        {
          if (workgroup.Equals(item.Text, StringComparison.OrdinalIgnoreCase))
          {
            TraceTopics.Status.note("QueueActivation.AgentActivationEvent setting:{} to {}", item.Text, true);
            isActive = true;
            break;
          }
        }
      }
      // Setting Checked from code does not raise the checkbox's Click, so this refresh never sends
      // an activation request; the comparison skips redundant assignments.
      if (item.Checked != isActive)
      {
        item.Checked = isActive;
      }
    }
  }

  /// <summary>
  /// Reset the which queues can be activated, based on the activate-self permissions.
  /// </summary>
  private void ResetActivatePermissions()
  {
    if (IsDisposed)
    {
      return;
    }

    if (InvokeRequired)
    {
      BeginInvoke(new MethodInvoker(ResetActivatePermissions));
      return;
    }

    string[] permissions = null;
    // If the connection is down or WORKGROUP_ACTIVATE_SELF cannot be read, only a warning is
    // logged, and the loop below disables every item because permissions is null.
    if ((!ConnManager.Up) ||
        (!ConnManager.UserSettings.UserSettingsGetValue(Permissions.WORKGROUP_ACTIVATE_SELF, out permissions)) ||
        permissions == null)
    {
      TraceTopics.Status.warning("Failed to get active self permissions");
    }

    bool found;
    // An item is enabled only when its text matches a permission, compared ignoring case in the
    // current culture; e.g. permissions {"Sales"} enable "sales" and disable "Support".
    foreach (QueueActivationItem item in _checkboxes.Controls)
    {
      found = false;
      if (permissions != null)
      {
        foreach (string permission in permissions)
        {
          if (string.Compare(permission, item.Text, true) == 0)
          {
            TraceTopics.Status.verbose("Setting {} to enabled", item.Text);
            item.Enabled = true;
            found = true;
            break; // on to next permission
          }
        }
      }
      if (!found)
      {
        TraceTopics.Status.verbose("Setting {} to disabled", item.Text);
        item.Enabled = false;
      }
    }
  }

  /// <summary>
  /// If the membership of the user changes, we need to reset which queues we can be members of.
  /// </summary>
  private void OnWorkgroupsChanged(object sender, EventArgs e)
  {
    ResetMembership();
  }

  private void ResetMembership()
  {
    if (IsDisposed)
    {
      return;
    }

    if (InvokeRequired)
    {
      BeginInvoke(new MethodInvoker(ResetMembership));
      return;
    }

    if (!WorkgroupDetailsManager.MemberOf.IsWatching)
    {
      TraceTopics.Status.status("QueueActivation.ResetMembership WorkgroupDetailsManager is not watching, no action taken (waiting for the WorkgroupsChanged event)");
      return;
    }

    _checkboxes.SuspendLayout();
    try
    {
      // Items are rebuilt from scratch on each call; each starts disabled and stays so until
      // ResetActivatePermissions finds a matching permission.
      _checkboxes.Controls.Clear();
      // Get the workgroup details where I'm a member
      QueueActivationItem item;
      foreach (WorkgroupDetails wgd in WorkgroupDetailsManager.MemberOf.WorkgroupDetails)
      {
        if (string.Equals(wgd.QueueType, "ACD", StringComparison.InvariantCultureIgnoreCase) ||
            string.Equals(wgd.QueueType, "Custom", StringComparison.InvariantCultureIgnoreCase))
        {
          item = new QueueActivationItem();
          item.Dock = DockStyle.Top;
          item.Text = wgd.Name;
          item.Enabled = false;
          _checkboxes.Controls.Add(item);
          TraceTopics.Status.note("Adding item for {}", item.Text);
        }
      }
      // Both refreshes must follow the rebuild, since the new items start unchecked and disabled.
      UpdateCheckedState();
      ResetActivatePermissions();
    }
    finally
    {
      // Layout is resumed in finally so the panel is laid out again even if building the list
      // throws.
      _checkboxes.ResumeLayout();
      _checkboxes.PerformLayout();
    }
  }

  public void UserSettingsValuesChanged(string[] names, string[][] values)
  {
    foreach (string name in names)
    {
      // Only the WORKGROUP_ACTIVATE_SELF setting matters here, matched ignoring case; other
      // changed names are ignored.
      if (string.Compare(name, Permissions.WORKGROUP_ACTIVATE_SELF, true, CultureInfo.InvariantCulture) == 0)
      {
        TraceTopics.Status.verbose("QueueActivation.UserSettingsValuesChanged WORKGROUP_ACTIVATE_SELF changed");
        ResetActivatePermissions();
      }
    }
  }

  public void UserSettingsFileChanged(string p_FileName)
  {
    // NA. This is a required function.
  }

  #region IConnManagerCallback Members

  public void NewConn()
  {
    using (TraceTopics.Status.scope("QueueActivation.NewConn"))
    {
      // Starts the settings watch that delivers UserSettingsValuesChanged; Dispose stops it while
      // connected.
      ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
      ResetMembership();
      UpdateCheckedState();
    }
  }

  /// <summary>
  /// Any connection state change closes the form, which disposes it; the next ShowMe builds a fresh
  /// one.
  /// </summary>
  public void ConnKilled()
  {
    Close();
  }

  public void ConnDown()
  {
    Close();
  }

  public void ConnUp()
  {
    Close();
  }

  #endregion

  private void _btOK_Click(object sender, EventArgs e)
  {
    Close();
  }

  /// <summary>
  /// Registers o with the shared watcher, creating the watcher under syncRoot on first use; o gets
  /// the current state at once. ToolStripItem, MenuItem, Control and IQueueActivationCallback
  /// objects are updated; other types are stored but never changed.
  /// </summary>
  static public void AddAvailabilityWatcher(object o)
  {
    lock (syncRoot)
    {
      if (_watcher == null)
      {
        _watcher = new QueueActivationAvailabilityWatcher();
      }
    }

    _watcher.AddObject(o);
  }

  /// <summary>
  /// Does nothing when no watcher exists yet; removal stops future updates only.
  /// </summary>
  static public void RemoveAvailabilityWatcher(object o)
  {
    lock (syncRoot)
    {
      if (_watcher != null)
      {
        _watcher.RemoveObject(o);
      }
    }
  }

  static private QueueActivation _instance;
}
}
