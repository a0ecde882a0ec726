/*
 * A modal dialog edits an ordered list of data items, each with a show-name flag, for a details
 * object. On load it copies the existing manifest entries into a working DetailsManifest and adds
 * a matching grid row for each. The add, remove and move buttons and the checkbox column keep the
 * working manifest and the grid rows in the same order, and every change refreshes the preview
 * text and the button states. Only the OK button writes the working manifest back; Cancel leaves
 * the details object unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.DataTypes.Controls;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Help;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Client.Resources;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ProcessAutomation.Workspace;

public class DetailsPrompt : Form
{
  /// <summary>
  /// The object being edited; its DetailsManifest is replaced only when OK is clicked.
  /// </summary>
  private readonly IDataDetails _dataDetails;
  /// <summary>
  /// Working copy built from SearchManifest; its entry order must match the grid row order, because
  /// the checkbox handler and MoveRow address entries by row index.
  /// </summary>
  private readonly DetailsManifest _detailsManifest;

  private IContainer components;
  private Label label1;
  private Label _labelHelp;
  private Label labelPreview;
  private Panel panel;
  private DataGridView dataGridView;
  private ButtonToolStrip _ButtonToolStrip;
  private ToolStripButton buttonAdd;
  private ToolStripButton buttonRemove;
  private ToolStripButton buttonUp;
  private ToolStripButton buttonDown;
  private TextAndImageColumn Variable;
  private DataGridViewCheckBoxColumn ShowName;
  private ButtonPanel _buttonPanel;
  private ButtonPanelButton _StandardOKButton;
  private ButtonPanelButton _StandardCancelButton;

  public DetailsPrompt(IDataDetails dataDetails)
  {
    GuardTrace.ArgumentNotNull(dataDetails, "dataDetails", TraceTopics.Workspace);

    InitializeComponent();
    _dataDetails = dataDetails;
    _detailsManifest = new DetailsManifest(dataDetails.SearchManifest);
    // The designer text is a format string; its placeholder receives the definition's display type
    // name.
    _labelHelp.Text = string.Format(_labelHelp.Text, dataDetails.Definition.DisplayTypeName);
    // Set resource images separately because they can"t be set in the designer
    buttonAdd.Image = Generic.Add.Image16;
    buttonRemove.Image = Generic.Delete.Image16;
    buttonUp.Image = Generic.MoveUp.Image16;
    buttonDown.Image = Generic.MoveDown.Image16;
  }

  private void OnLoad(object sender, EventArgs e)
  {
    // Each loaded entry is rebuilt, with searchability recomputed from the matching data item's
    // current type.
    foreach (var designableObject in _dataDetails.DetailsManifest)
    {
      var detailsItem = (DetailsItem) designableObject;
      _detailsManifest.AddDetailsItem(new DetailsItem(detailsItem.Id, detailsItem.ShowName, IsSearchableDataType(
        DynamicDetailsHelper.FindDataItemById(detailsItem.Id, _dataDetails))));
      dataGridView.Rows.Add(CreateDataGridViewRow(detailsItem));
    }
    // The handlers are attached only after the rows are filled, so loading the checkbox values
    // does not write back into the manifest.
    dataGridView.CurrentCellDirtyStateChanged += dataGridView_CurrentCellDirtyStateChanged;
    dataGridView.CellValueChanged += dataGridView_CellValueChanged;
    UpdateFormOnChange();
  }

  void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
  {
    // Column 1 is the ShowName checkbox; the manifest entry is found by row index, which relies on
    // the grid and manifest having the same order.
    if (e.ColumnIndex == 1)
    {
      (_detailsManifest[dataGridView.CurrentCell.RowIndex] as DetailsItem).ShowName = (bool) dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
      UpdateFormOnChange();
    }
  }

  private void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
  {
    // A checkbox edit otherwise stays uncommitted until the cell loses focus; committing it here
    // raises CellValueChanged at once, so the preview follows each click.
    if (dataGridView.CurrentCell.ColumnIndex == 1)
    {
      dataGridView.EndEdit(DataGridViewDataErrorContexts.Commit);
    }
  }

  /// <summary>
  /// Builds a row from the item's name and type icon plus its flag; the Tag keeps the item for the
  /// remove and move handlers.
  /// </summary>
  private DataGridViewRow CreateDataGridViewRow(DetailsItem item)
  {
    var currentItem = DynamicDetailsHelper.FindDataItemById(item.Id, _dataDetails);
    var dataGridViewRow = new DataGridViewRow();
    var variableCell = new TextAndImageCell {Image = currentItem.Definition.ImageContainer.Image16, Value = currentItem.Name};
    var showNameCell = new DataGridViewCheckBoxCell { Value = item.ShowName };

    dataGridViewRow.Cells.Add(variableCell);
    dataGridViewRow.Cells.Add(showNameCell);
    dataGridViewRow.Tag = item;
    return dataGridViewRow;
  }

  private void buttonAdd_Click(object sender, EventArgs e)
  {
    var dataItemBrowser = new DataItemBrowser(_dataDetails, DataItemBrowser.GetDataItemModifiers(true, false),
                                              true, true, false, null, DataTypeFilterHelper.CreateFilterForDynamicDetails(_dataDetails));
    // An item whose id is already in the manifest is ignored, and a new item starts with ShowName
    // set to true.
    if (dataItemBrowser.ShowDialog(this) == DialogResult.OK && dataItemBrowser.SelectedItem != null && _detailsManifest.Find(dataItemBrowser.SelectedItem.Id) == null)
    {
      var detailsItem = new DetailsItem(dataItemBrowser.SelectedItem.Id, true, IsSearchableDataType(dataItemBrowser.SelectedItem));
      _detailsManifest.AddDetailsItem(detailsItem);
      var dataGridViewRow = CreateDataGridViewRow(detailsItem);
      dataGridView.Rows.Add(dataGridViewRow);
      dataGridViewRow.Selected = true;
    }

    // The refresh also runs when the browser is cancelled, which is harmless.
    UpdateFormOnChange();
  }

  private void buttonOK_Click(object sender, EventArgs e)
  {
    // The button's DialogResult closes the dialog, and this handler publishes the working
    // manifest.
    _dataDetails.DetailsManifest = _detailsManifest;
  }

  private void UpdateFormOnChange()
  {
    labelPreview.Text = DynamicDetailsHelper.BuildDetailsPreview(_dataDetails, _detailsManifest);
    _StandardOKButton.Enabled = true;
    buttonRemove.Enabled = dataGridView.SelectedRows.Count > 0;
    // Because MultiSelect is off, at most one row is selected. For example, with 3 rows and the
    // row at index 2 selected, Up is enabled and Down is disabled.
    buttonUp.Enabled = dataGridView.SelectedRows.Count == 1 && dataGridView.SelectedRows[0].Index != 0;
    buttonDown.Enabled = dataGridView.SelectedRows.Count == 1 && (dataGridView.SelectedRows[0].Index != (dataGridView.Rows.Count - 1));
  }

  private void dataGridView_SelectionChanged(object sender, EventArgs e)
  {
    UpdateFormOnChange();
  }

  private void buttonRemove_Click(object sender, EventArgs e)
  {
    try
    {
      dataGridView.SuspendLayout();
      // Layout is resumed in finally even if a removal throws.
      foreach (DataGridViewRow dataGridViewRow in dataGridView.SelectedRows)
      {
        _detailsManifest.RemoveDetailsItem(dataGridViewRow.Tag as DetailsItem);
        dataGridView.Rows.Remove(dataGridViewRow);
      }
    }
    finally
    {
      dataGridView.ResumeLayout();
    }

    UpdateFormOnChange();
  }

  private void buttonMoveUp_Click(object sender, EventArgs e)
  {
    MoveRow(true);
  }

  /// <summary>
  /// Moves the selected row by one position in both the manifest and the grid. For example, a row
  /// at index 2 moving up is removed and reinserted at index 1. The index stays in range only
  /// because UpdateFormOnChange disables Up on the first row and Down on the last.
  /// </summary>
  private void MoveRow(bool bUp)
  {
    try
    {
      dataGridView.SuspendLayout();
      var dataGridViewRow = dataGridView.SelectedRows[0];
      int iIndex = bUp ? dataGridViewRow.Index - 1 : dataGridViewRow.Index + 1;

      _detailsManifest.RemoveDetailsItem(dataGridViewRow.Tag as DetailsItem);
      dataGridView.Rows.Remove(dataGridViewRow);
      dataGridView.Rows.Insert(iIndex, dataGridViewRow);
      _detailsManifest.AddDetailsItem(dataGridViewRow.Tag as DetailsItem, iIndex);
      dataGridViewRow.Selected = true;
    }
    finally
    {
      dataGridView.ResumeLayout();
    }

    UpdateFormOnChange();
  }

  private void buttonMoveDown_Click(object sender, EventArgs e)
  {
    MoveRow(false);
  }

  public static bool IsSearchableDataType(IDataType dataType)
  {
    // Date, time, date-time and duration types are not searchable. Any other type is searchable,
    // including null, because `is` is false for null.
    if (dataType is DateTimeDataType || dataType is DateDataType || dataType is TimeDataType || dataType is DurationDataType)
    {
      return false;
    }

    return true;
  }

  private void Form_HelpButtonClicked(object sender, CancelEventArgs e)
  {
    HelpUtilities.ShowTopic(typeof(HelpIds), HelpIds.TheBuildDynamicDetailsDialogBO);
    // Cancelling stops the form from entering its default context-help cursor mode.
    e.Cancel = true;
  }

  private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
  {
    HelpUtilities.ShowTopic(typeof(HelpIds), HelpIds.TheBuildDynamicDetailsDialogBO);
    // Marking the event handled stops it from reaching parent controls.
    hlpevent.Handled = true;
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Designer layout; SelectionChanged is wired here, so it already fires while OnLoad adds rows.
  /// </summary>
  private void InitializeComponent()
  {
    var resources = new ComponentResourceManager(typeof(DetailsPrompt));
    var variableCellStyle = new DataGridViewCellStyle();
    label1 = new Label();
    _labelHelp = new Label();
    labelPreview = new Label();
    panel = new Panel();
    dataGridView = new DataGridView();
    _ButtonToolStrip = new ButtonToolStrip();
    buttonAdd = new ToolStripButton();
    buttonRemove = new ToolStripButton();
    buttonUp = new ToolStripButton();
    buttonDown = new ToolStripButton();
    Variable = new TextAndImageColumn();
    ShowName = new DataGridViewCheckBoxColumn();
    _buttonPanel = new ButtonPanel();
    _StandardOKButton = new ButtonPanelButton();
    _StandardCancelButton = new ButtonPanelButton();
    panel.SuspendLayout();
    ((ISupportInitialize) dataGridView).BeginInit();
    _ButtonToolStrip.SuspendLayout();
    ((ISupportInitialize) _buttonPanel).BeginInit();
    SuspendLayout();

    // label1
    resources.ApplyResources(label1, "label1");
    label1.Name = "label1";

    // _labelHelp
    resources.ApplyResources(_labelHelp, "_labelHelp");
    _labelHelp.Name = "_labelHelp";

    // labelPreview
    resources.ApplyResources(labelPreview, "labelPreview");
    labelPreview.BorderStyle = BorderStyle.FixedSingle;
    labelPreview.Name = "labelPreview";

    // panel
    resources.ApplyResources(panel, "panel");
    panel.Controls.Add(_ButtonToolStrip);
    panel.Controls.Add(dataGridView);
    panel.Name = "panel";

    // dataGridView
    dataGridView.AllowUserToAddRows = false;
    dataGridView.AllowUserToDeleteRows = false;
    dataGridView.AllowUserToResizeColumns = false;
    dataGridView.AllowUserToResizeRows = false;
    resources.ApplyResources(dataGridView, "dataGridView");
    dataGridView.BorderStyle = BorderStyle.None;
    dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    dataGridView.Columns.AddRange(new DataGridViewColumn[] { Variable, ShowName });
    dataGridView.MultiSelect = false;
    dataGridView.Name = "dataGridView";
    dataGridView.RowHeadersVisible = false;
    dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
    dataGridView.SelectionChanged += dataGridView_SelectionChanged;

    // _ButtonToolStrip
    resources.ApplyResources(_ButtonToolStrip, "_ButtonToolStrip");
    _ButtonToolStrip.GripStyle = ToolStripGripStyle.Hidden;
    _ButtonToolStrip.Items.AddRange(new ToolStripItem[] { buttonAdd, buttonRemove, buttonUp, buttonDown });
    _ButtonToolStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
    _ButtonToolStrip.Name = "_ButtonToolStrip";

    // buttonAdd
    buttonAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
    resources.ApplyResources(buttonAdd, "buttonAdd");
    buttonAdd.Name = "buttonAdd";
    buttonAdd.Click += buttonAdd_Click;

    // buttonRemove
    buttonRemove.DisplayStyle = ToolStripItemDisplayStyle.Image;
    resources.ApplyResources(buttonRemove, "buttonRemove");
    buttonRemove.Name = "buttonRemove";
    buttonRemove.Overflow = ToolStripItemOverflow.Never;
    buttonRemove.Click += buttonRemove_Click;

    // buttonUp
    buttonUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
    resources.ApplyResources(buttonUp, "buttonUp");
    buttonUp.Name = "buttonUp";
    buttonUp.Click += buttonMoveUp_Click;

    // buttonDown
    buttonDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
    resources.ApplyResources(buttonDown, "buttonDown");
    buttonDown.Name = "buttonDown";
    buttonDown.Click += buttonMoveDown_Click;

    // Variable
    Variable.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
    variableCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
    Variable.DefaultCellStyle = variableCellStyle;
    resources.ApplyResources(Variable, "Variable");
    Variable.Image = null;
    Variable.Name = "Variable";
    Variable.ReadOnly = true;
    Variable.SortMode = DataGridViewColumnSortMode.NotSortable;

    // ShowName
    resources.ApplyResources(ShowName, "ShowName");
    ShowName.Name = "ShowName";

    // _buttonPanel
    _buttonPanel.Buttons.Add(_StandardOKButton);
    _buttonPanel.Buttons.Add(_StandardCancelButton);
    resources.ApplyResources(_buttonPanel, "_buttonPanel");
    _buttonPanel.Name = "_buttonPanel";
    _buttonPanel.ShowDivider = false;

    // _StandardOKButton
    _StandardOKButton.AbsolutePosition = 0;
    _StandardOKButton.DialogResult = DialogResult.OK;
    resources.ApplyResources(_StandardOKButton, "_StandardOKButton");
    _StandardOKButton.Name = "_StandardOKButton";
    _StandardOKButton.Click += buttonOK_Click;

    // _StandardCancelButton
    _StandardCancelButton.AbsolutePosition = 2;
    _StandardCancelButton.DialogResult = DialogResult.Cancel;
    resources.ApplyResources(_StandardCancelButton, "_StandardCancelButton");
    _StandardCancelButton.Name = "_StandardCancelButton";

    // DetailsPrompt
    AcceptButton = _StandardOKButton;
    resources.ApplyResources(this, "$this");
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = _StandardCancelButton;
    Controls.Add(_buttonPanel);
    Controls.Add(panel);
    Controls.Add(labelPreview);
    Controls.Add(_labelHelp);
    Controls.Add(label1);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    HelpButton = true;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "DetailsPrompt";
    ShowIcon = false;
    ShowInTaskbar = false;
    Load += OnLoad;
    HelpButtonClicked += Form_HelpButtonClicked;
    HelpRequested += Form_HelpRequested;
    panel.ResumeLayout(false);
    panel.PerformLayout();
    ((ISupportInitialize) dataGridView).EndInit();
    _ButtonToolStrip.ResumeLayout(false);
    _ButtonToolStrip.PerformLayout();
    ((ISupportInitialize) _buttonPanel).EndInit();
    ResumeLayout(false);
    PerformLayout();
  }
}
