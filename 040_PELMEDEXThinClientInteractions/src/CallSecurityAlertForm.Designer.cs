using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
namespace PELMEDEX.ThinClient.Interactions
{
 public class CallSecurityAlertForm : Form
 {
  private System.ComponentModel.IContainer components;

  private Button _OkButton;
  private CheckBox _DontShowDialogCheckBox;
  private TextBox _MessageTextBox;

  private int _TextHeight = -1;
  private int _LineHeight = -1;
  
  private string _AlertDetails;
  private Button _DetailsButton;

  bool _DetailsShown = false;
  private int _DefaultTextHeight = -1;

  
  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
   if( disposing && (components != null) )
   {
    components.Dispose();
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
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallSecurityAlertForm));
   this._OkButton = new System.Windows.Forms.Button();
   this._DontShowDialogCheckBox = new System.Windows.Forms.CheckBox();
   this._MessageTextBox = new System.Windows.Forms.TextBox();
   this._DetailsButton = new System.Windows.Forms.Button();
   this.SuspendLayout();
   // 
   // _OkButton
   // 
   resources.ApplyResources(this._OkButton, "_OkButton");
   this._OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
   this._OkButton.Name = "_OkButton";
   this._OkButton.UseVisualStyleBackColor = true;
   // 
   // _DontShowDialogCheckBox
   // 
   resources.ApplyResources(this._DontShowDialogCheckBox, "_DontShowDialogCheckBox");
   this._DontShowDialogCheckBox.Name = "_DontShowDialogCheckBox";
   this._DontShowDialogCheckBox.UseVisualStyleBackColor = true;
   // 
   // _MessageTextBox
   // 
   resources.ApplyResources(this._MessageTextBox, "_MessageTextBox");
   this._MessageTextBox.BackColor = System.Drawing.SystemColors.Control;
   this._MessageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
   this._MessageTextBox.Name = "_MessageTextBox";
   // 
   // _DetailsButton
   // 
   resources.ApplyResources(this._DetailsButton, "_DetailsButton");
   this._DetailsButton.Name = "_DetailsButton";
   this._DetailsButton.UseVisualStyleBackColor = true;
   this._DetailsButton.Click += new System.EventHandler(this._DetailsButton_Click);
   // 
   // CallSecurityAlertForm
   // 
   resources.ApplyResources(this, "$this");
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.Controls.Add(this._DetailsButton);
   this.Controls.Add(this._MessageTextBox);
   this.Controls.Add(this._DontShowDialogCheckBox);
   this.Controls.Add(this._OkButton);
   this.Name = "CallSecurityAlertForm";
   this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CallSecurityAlertForm_FormClosed);
   this.Load += new System.EventHandler(this.CallSecurityAlert_Load);
   this.ResumeLayout(false);
   this.PerformLayout();

  }
  #endregion

  public CallSecurityAlertForm()
  {
   InitializeComponent();
   _DefaultTextHeight = _MessageTextBox.Height;
  }

  public void InitializeData(string alertMessage, string alertDetails, bool showCheckbox)
  {
   _AlertDetails = alertDetails;
   
   _MessageTextBox.Text = alertMessage + System.Environment.NewLine + System.Environment.NewLine + _AlertDetails;
   _LineHeight = _MessageTextBox.Font.Height;

   _DontShowDialogCheckBox.Visible = showCheckbox;
   _DontShowDialogCheckBox.Checked = false;

   _DetailsShown = false;
   Height = MinimumSize.Height;
  }

  private void CallSecurityAlert_Load(object sender, System.EventArgs e)
  {
  }
   
  public bool IsDirty
  {
   get
   {
    return (_DontShowDialogCheckBox.CheckState == CheckState.Checked);
   }
  }

  private void _DetailsButton_Click(object sender, System.EventArgs e)
  {
    if(_DetailsShown)
    {
      _DetailsButton.Text = Localization.LoadString("SECURITY_ALERT_SHOW_DETAILS");
      Height = MinimumSize.Height;
      _DetailsShown = false;
      return;
    }

    _MessageTextBox.Visible = true;
    _DetailsButton.Text = Localization.LoadString("SECURITY_ALERT_HIDE_DETAILS");
    _TextHeight = _MessageTextBox.GetLineFromCharIndex(_MessageTextBox.TextLength - 1) * _LineHeight;
    Height = MinimumSize.Height + _TextHeight;

    _DetailsShown = true;
  }

  private void CallSecurityAlertForm_FormClosed(object sender, FormClosedEventArgs e)
  {
   // set it back to the default so that the next guy doesn't see it at first
   if(_DetailsShown)
   {
    _DetailsButton.Text = Localization.LoadString("SECURITY_ALERT_SHOW_DETAILS");
    Height = MinimumSize.Height;
    _DetailsShown = false;
   }
   
  }
 }
}
