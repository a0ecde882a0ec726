using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Desktop.Reminders
{
  partial class ReminderForm
  {
    private System.ComponentModel.IContainer components;
    private Label lblDescription;
    private Label lblDueDate;
    private ListView listWorkItems;
    private Button btnDismissAll;
    private Button btnDismiss;
    private Button btnOpenItem;
    private Button btnSnooze;
    private ComboBox cmbSnoozeTime;
    private Label label1;
    private ColumnHeader headerDescription;
    private ColumnHeader headerDueIn;
    private Timer refreshTimer;
    private ImageList reminderImageList;
    private PictureBox selectedImagePictureBox;

    protected override void Dispose( bool disposing )
    {
      if ( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      var resources = new System.ComponentModel.ComponentResourceManager( typeof( ReminderForm ) );
      this.lblDescription = new Label();
      this.lblDueDate = new Label();
      this.listWorkItems = new ListView();
      this.headerDescription = new ColumnHeader();
      this.headerDueIn = new ColumnHeader();
      this.reminderImageList = new ImageList( this.components );
      this.btnDismissAll = new Button();
      this.btnDismiss = new Button();
      this.btnOpenItem = new Button();
      this.btnSnooze = new Button();
      this.cmbSnoozeTime = new ComboBox();
      this.label1 = new Label();
      this.refreshTimer = new Timer( this.components );
      this.selectedImagePictureBox = new PictureBox();
      ( (System.ComponentModel.ISupportInitialize) ( this.selectedImagePictureBox ) ).BeginInit();
      this.SuspendLayout();
      // 
      // lblDescription
      // 
      resources.ApplyResources( this.lblDescription, "lblDescription" );
      this.lblDescription.Name = "lblDescription";
      // 
      // lblDueDate
      // 
      resources.ApplyResources( this.lblDueDate, "lblDueDate" );
      this.lblDueDate.Name = "lblDueDate";
      // 
      // listWorkItems
      // 
      resources.ApplyResources( this.listWorkItems, "listWorkItems" );
      this.listWorkItems.Columns.AddRange( new ColumnHeader[] { this.headerDescription, this.headerDueIn } );
      this.listWorkItems.FullRowSelect = true;
      this.listWorkItems.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.listWorkItems.HideSelection = false;
      this.listWorkItems.Name = "listWorkItems";
      this.listWorkItems.ShowGroups = false;
      this.listWorkItems.SmallImageList = this.reminderImageList;
      this.listWorkItems.UseCompatibleStateImageBehavior = false;
      this.listWorkItems.View = View.Details;
      this.listWorkItems.SelectedIndexChanged += new System.EventHandler( this.listWorkItems_SelectedIndexChanged );
      this.listWorkItems.DoubleClick += new System.EventHandler( this.listWorkItems_DoubleClick );
      // 
      // headerDescription
      // 
      resources.ApplyResources( this.headerDescription, "headerDescription" );
      // 
      // headerDueIn
      // 
      resources.ApplyResources( this.headerDueIn, "headerDueIn" );
      // 
      // reminderImageList
      // 
      this.reminderImageList.ColorDepth = ColorDepth.Depth32Bit;
      resources.ApplyResources( this.reminderImageList, "reminderImageList" );
      this.reminderImageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // btnDismissAll
      // 
      resources.ApplyResources( this.btnDismissAll, "btnDismissAll" );
      this.btnDismissAll.Name = "btnDismissAll";
      this.btnDismissAll.UseVisualStyleBackColor = true;
      this.btnDismissAll.Click += new System.EventHandler( this.btnDismissAll_Click );
      // 
      // btnDismiss
      // 
      resources.ApplyResources( this.btnDismiss, "btnDismiss" );
      this.btnDismiss.Name = "btnDismiss";
      this.btnDismiss.UseVisualStyleBackColor = true;
      this.btnDismiss.Click += new System.EventHandler( this.btnDismiss_Click );
      // 
      // btnOpenItem
      // 
      resources.ApplyResources( this.btnOpenItem, "btnOpenItem" );
      this.btnOpenItem.Name = "btnOpenItem";
      this.btnOpenItem.UseVisualStyleBackColor = true;
      this.btnOpenItem.Click += new System.EventHandler( this.btnOpenItem_Click );
      // 
      // btnSnooze
      // 
      resources.ApplyResources( this.btnSnooze, "btnSnooze" );
      this.btnSnooze.Name = "btnSnooze";
      this.btnSnooze.UseVisualStyleBackColor = true;
      this.btnSnooze.Click += new System.EventHandler( this.btnSnooze_Click );
      // 
      // cmbSnoozeTime
      // 
      resources.ApplyResources( this.cmbSnoozeTime, "cmbSnoozeTime" );
      this.cmbSnoozeTime.DisplayMember = "Display";
      this.cmbSnoozeTime.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbSnoozeTime.FormattingEnabled = true;
      this.cmbSnoozeTime.Name = "cmbSnoozeTime";
      this.cmbSnoozeTime.ValueMember = "Duration";
      this.cmbSnoozeTime.SelectedIndexChanged += new System.EventHandler( this.cmbSnoozeTime_SelectedIndexChanged );
      // 
      // label1
      // 
      resources.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      // 
      // refreshTimer
      // 
      this.refreshTimer.Enabled = true;
      this.refreshTimer.Interval = 60000;
      this.refreshTimer.Tick += new System.EventHandler( this.refreshTimer_Tick );
      // 
      // selectedImagePictureBox
      // 
      resources.ApplyResources( this.selectedImagePictureBox, "selectedImagePictureBox" );
      this.selectedImagePictureBox.Name = "selectedImagePictureBox";
      this.selectedImagePictureBox.TabStop = false;
      // 
      // ReminderForm
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add( this.selectedImagePictureBox );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.cmbSnoozeTime );
      this.Controls.Add( this.btnSnooze );
      this.Controls.Add( this.btnOpenItem );
      this.Controls.Add( this.btnDismiss );
      this.Controls.Add( this.btnDismissAll );
      this.Controls.Add( this.listWorkItems );
      this.Controls.Add( this.lblDueDate );
      this.Controls.Add( this.lblDescription );
      this.DisconnectedBehavior = PELMEDEX.ThinClient.Controls.DisconnectedBehavior.Close;
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = "ReminderForm";
      ( (System.ComponentModel.ISupportInitialize) ( this.selectedImagePictureBox ) ).EndInit();
      this.ResumeLayout( false );
      this.PerformLayout();
    }
  }
}
