/*
 * Wraps one checkbox in a user control that stands for a single workgroup, with Text mirrored into
 * the checkbox label. A user click sends an asynchronous activate-self request for that workgroup
 * with the new checked state, and the callback reverts the checkbox when the server reports
 * failure.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using PELMEDEX.IceLib.Interactions;

using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Status
{
/// <summary>
/// Summary description for QueueActivationItem.
/// </summary>
internal class QueueActivationItem : UserControl
{

  private System.Windows.Forms.CheckBox _checkbox;

  private Container components = null;

  public QueueActivationItem()
  {
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();
  
    // Keeps the checkbox label in step with Text, which QueueActivation sets to the workgroup
    // name.
    TextChanged += new EventHandler(QueueActivationItem_TextChanged);
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  #region Component Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    this._checkbox = new System.Windows.Forms.CheckBox();
    this.SuspendLayout();
    //
    // _checkbox
    //
    this._checkbox.Dock = System.Windows.Forms.DockStyle.Fill;
    this._checkbox.Location = new System.Drawing.Point(0, 0);
    this._checkbox.Name = "_checkbox";
    this._checkbox.Size = new System.Drawing.Size(128, 16);
    this._checkbox.TabIndex = 0;
    this._checkbox.Click += new System.EventHandler(this.OnCheckedClicked);
    //
    // QueueActivationItem
    //
    this.Controls.Add(this._checkbox);
    this.Name = "QueueActivationItem";
    this.Size = new System.Drawing.Size(128, 16);
    this.ResumeLayout(false);
  }
  #endregion

  private void QueueActivationItem_TextChanged(object sender, EventArgs e)
  {
    _checkbox.Text = Text;
  }

  private void OnCheckedClicked(object sender, EventArgs e)
  {
    // Click fires after the checkbox has toggled, so _checkbox.Checked is the requested state;
    // with no connection the toggle is undone locally.
    if (ConnManager.Up)
    {
      TraceTopics.Status.note("QueueActivationItem.OnCheckedChanged setting {} to {}", _checkbox.Text, _checkbox.Checked);
      ConnManager.Queue.BeginWorkgroupActivateSelf(new string[]{_checkbox.Text}, new bool[]{_checkbox.Checked}, new AsyncCallback(ActivateCallback), null);
    }
    else
    {
      TraceTopics.Status.warning("QueueActivationItem.OnCheckedChanged conn down, resetting checkbox {}", _checkbox.Text);
      _checkbox.Checked = !_checkbox.Checked;
    }
  }

  /// <summary>
  /// Called when an activation change was asynchronously processed by the server.
  /// </summary>
  /// <param name="result">Information about the call.</param>
  private void ActivateCallback(IAsyncResult result)
  {
    // The async completion can arrive off the UI thread, so the callback reposts itself with the
    // same result before touching the checkbox.
    if (InvokeRequired)
    {
      AsyncCallback ac = new AsyncCallback(ActivateCallback);
      BeginInvoke(ac, new object[] {result});
      return;
    }

    if ((result != null) && ConnManager.Up)
    {
      // On failure the checkbox is flipped back to its state before the click; when the session is
      // down, no result is ended and the checkbox keeps the new value.
      if (!ConnManager.Queue.EndWorkgroupActivateSelf(result))
      {
        TraceTopics.Status.warning("QueueActivationItem.ActivateCallback failed for wg:{} reason:{}",  _checkbox.Text, ConnManager.Session.LastErrorText);
        _checkbox.Checked = !_checkbox.Checked;
      }
      else
      {
        TraceTopics.Status.note("QueueActivationItem.ActivateCallback success wg:{}", _checkbox.Text);
      }
    }
    else
    {
      TraceTopics.Status.warning("QueueActivationItem.ActivateCallback session is down wg:{}", _checkbox.Text);
    }
  }

  /// <summary>
  /// Set by QueueActivation.UpdateCheckedState; assigning it does not raise Click, so no request is
  /// sent.
  /// </summary>
  public bool Checked
  {
    get
    {
      return (_checkbox.Checked);
    }
    set
    {
      _checkbox.Checked = value;
    }
  }
}
}
