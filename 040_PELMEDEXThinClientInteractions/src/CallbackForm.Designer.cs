using System;
using System.ComponentModel;
using System.Windows.Forms;

// using PELMEDEX.Diagnostics;  // binds nothing in the tree
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.eFAQ;

using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.ThinClient.Common;
using static PELMEDEX.ThinClient.Common.InteractionHelp;
using PELMEDEX.ThinClient.Desktop;

using PELMEDEX.ThinClient.ClientHelpers;

// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
namespace PELMEDEX.ThinClient.Interactions
{
 /// <summary>
 /// Summary description for CallbackForm.
 /// </summary>
 internal class CallbackForm : InteractionFormGuts
 {
  private const string CallbackAssociatedCallIdAttribute = "Eic_CallbackAssociatedCallId";

  private System.ComponentModel.Container components;

  private System.Windows.Forms.GroupBox _groupBoxBottom;
  private System.Windows.Forms.PictureBox _pbDisposition;
  private System.Windows.Forms.RadioButton _btSuccess;
  private System.Windows.Forms.RadioButton _btFailure;
  private System.Windows.Forms.GroupBox _groupboxTop;
  private System.Windows.Forms.Label _lbFrom;
  private System.Windows.Forms.Label _lbNumber;
  private System.Windows.Forms.Button _btMakeCall;
  private System.Windows.Forms.Label _lbSubject;
  private System.Windows.Forms.TextBox _textNumber;
  private System.Windows.Forms.Label _lbName;
  private System.Windows.Forms.PictureBox _pbUser;
  private System.Windows.Forms.Panel _panelSubject;
  private System.Windows.Forms.RichTextBox _textSubject;

  private PELMEDEX.IceLib.Interactions.CallbackInteraction _callback;
  private bool _DispositionSetInitially = false;
  private System.Windows.Forms.TabPage _eFAQTab = null;
  
  protected override void Dispose( bool disposing )
  {
   if (disposing && !this.IsDisposed)
   {
    if (this.components != null)
    {
     this.components.Dispose();
    }
   }
   base.Dispose(disposing);
  }
  
  public CallbackForm()
  {
   using(ScopeTrace trace = TraceTopics.Interactions.scope("CallbackForm ctor"))
   {
    try
    {
     InitializeComponent();
     InitializeComponentEx();

     InitializeActions();
    }
    catch(Exception ex)
    { 
     TraceTopics.Interactions.exception(ex, "CallbackForm.CallbackForm");
    }
   }
  }

  private void InitializeComponentEx()
  {
   using(ScopeTrace trace = TraceTopics.Interactions.scope("CallbackForm.InitializeComponentEx"))
   {
    try
    {
     AskEFaqControl tmpControl = AskEFaqControl.CreateAskEFaqControl(eFAQInteractionFormType.Callback);
     if(tmpControl != null)
     {
      _eFAQTab = new TabPage(eFAQActions.EFAQTabText);
      _eFAQTab.Controls.Add(tmpControl);
     }
     else
     {
      TraceTopics.Interactions.always("CallbackForm.InitializeComponentEx() - AskEFaqControl.CreateAskEFaqControl() return null; eFAQ tab will not be displayed");
     }
    }
    catch(Exception ex)
    { 
     TraceTopics.Interactions.exception(ex, "Exception caught in CallbackForm.InitializeComponentEx");
    }
   }
  }

  #region Windows Form Designer generated code
  /// <summary>
  /// Required method for Designer support 
  /// </summary>
  private void InitializeComponent()
  {
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallbackForm));
   this._groupBoxBottom = new System.Windows.Forms.GroupBox();
   this._pbDisposition = new System.Windows.Forms.PictureBox();
   this._btSuccess = new System.Windows.Forms.RadioButton();
   this._btFailure = new System.Windows.Forms.RadioButton();
   this._groupboxTop = new System.Windows.Forms.GroupBox();
   this._panelSubject = new System.Windows.Forms.Panel();
   this._textSubject = new System.Windows.Forms.RichTextBox();
   this._lbFrom = new System.Windows.Forms.Label();
   this._lbNumber = new System.Windows.Forms.Label();
   this._btMakeCall = new System.Windows.Forms.Button();
   this._lbSubject = new System.Windows.Forms.Label();
   this._textNumber = new System.Windows.Forms.TextBox();
   this._lbName = new System.Windows.Forms.Label();
   this._pbUser = new System.Windows.Forms.PictureBox();
   this._groupBoxBottom.SuspendLayout();
   ((System.ComponentModel.ISupportInitialize)(this._pbDisposition)).BeginInit();
   this._groupboxTop.SuspendLayout();
   this._panelSubject.SuspendLayout();
   ((System.ComponentModel.ISupportInitialize)(this._pbUser)).BeginInit();
   this.SuspendLayout();
   // 
   // _groupBoxBottom
   // 
   this._groupBoxBottom.Controls.Add(this._pbDisposition);
   this._groupBoxBottom.Controls.Add(this._btSuccess);
   this._groupBoxBottom.Controls.Add(this._btFailure);
   resources.ApplyResources(this._groupBoxBottom, "_groupBoxBottom");
   this._groupBoxBottom.FlatStyle = System.Windows.Forms.FlatStyle.System;
   this._groupBoxBottom.Name = "_groupBoxBottom";
   this._groupBoxBottom.TabStop = false;
   // 
   // _pbDisposition
   // 
   resources.ApplyResources(this._pbDisposition, "_pbDisposition");
   this._pbDisposition.Name = "_pbDisposition";
   this._pbDisposition.TabStop = false;
   // 
   // _btSuccess
   // 
   resources.ApplyResources(this._btSuccess, "_btSuccess");
   this._btSuccess.Name = "_btSuccess";
   this._btSuccess.TabStop = true;
   this._btSuccess.CheckedChanged += new System.EventHandler(this.OnSuccessDispositionChanged);
   // 
   // _btFailure
   // 
   resources.ApplyResources(this._btFailure, "_btFailure");
   this._btFailure.Name = "_btFailure";
   this._btFailure.CheckedChanged += new System.EventHandler(this.OnFailureDispositionChanged);
   // 
   // _groupboxTop
   // 
   this._groupboxTop.Controls.Add(this._panelSubject);
   this._groupboxTop.Controls.Add(this._lbFrom);
   this._groupboxTop.Controls.Add(this._lbNumber);
   this._groupboxTop.Controls.Add(this._btMakeCall);
   this._groupboxTop.Controls.Add(this._lbSubject);
   this._groupboxTop.Controls.Add(this._textNumber);
   this._groupboxTop.Controls.Add(this._lbName);
   this._groupboxTop.Controls.Add(this._pbUser);
   resources.ApplyResources(this._groupboxTop, "_groupboxTop");
   this._groupboxTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
   this._groupboxTop.Name = "_groupboxTop";
   this._groupboxTop.TabStop = false;
   // 
   // _panelSubject
   // 
   resources.ApplyResources(this._panelSubject, "_panelSubject");
   this._panelSubject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
   this._panelSubject.Controls.Add(this._textSubject);
   this._panelSubject.Name = "_panelSubject";
   // 
   // _textSubject
   // 
   this._textSubject.BorderStyle = System.Windows.Forms.BorderStyle.None;
   this._textSubject.DetectUrls = false;
   resources.ApplyResources(this._textSubject, "_textSubject");
   this._textSubject.Name = "_textSubject";
   this._textSubject.ReadOnly = true;
   // 
   // _lbFrom
   // 
   resources.ApplyResources(this._lbFrom, "_lbFrom");
   this._lbFrom.Name = "_lbFrom";
   // 
   // _lbNumber
   // 
   resources.ApplyResources(this._lbNumber, "_lbNumber");
   this._lbNumber.Name = "_lbNumber";
   // 
   // _btMakeCall
   // 
   resources.ApplyResources(this._btMakeCall, "_btMakeCall");
   this._btMakeCall.Name = "_btMakeCall";
   this._btMakeCall.Click += new System.EventHandler(this.MakeCallButton_Click);
   // 
   // _lbSubject
   // 
   resources.ApplyResources(this._lbSubject, "_lbSubject");
   this._lbSubject.Name = "_lbSubject";
   // 
   // _textNumber
   // 
   resources.ApplyResources(this._textNumber, "_textNumber");
   this._textNumber.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
   this._textNumber.Name = "_textNumber";
   this._textNumber.TextChanged += new System.EventHandler(this.OnNumberChanged);
   // 
   // _lbName
   // 
   resources.ApplyResources(this._lbName, "_lbName");
   this._lbName.Name = "_lbName";
   // 
   // _pbUser
   // 
   resources.ApplyResources(this._pbUser, "_pbUser");
   this._pbUser.Name = "_pbUser";
   this._pbUser.TabStop = false;
   // 
   // CallbackForm
   // 
   this.Controls.Add(this._groupboxTop);
   this.Controls.Add(this._groupBoxBottom);
   this.Name = "CallbackForm";
   resources.ApplyResources(this, "$this");
   this._groupBoxBottom.ResumeLayout(false);
   this._groupBoxBottom.PerformLayout();
   ((System.ComponentModel.ISupportInitialize)(this._pbDisposition)).EndInit();
   this._groupboxTop.ResumeLayout(false);
   this._groupboxTop.PerformLayout();
   this._panelSubject.ResumeLayout(false);
   ((System.ComponentModel.ISupportInitialize)(this._pbUser)).EndInit();
   this.ResumeLayout(false);

  }
  #endregion
  
  internal override void SetOwner(InteractionForm form)
  {
   if(form != null && _eFAQTab != null)
    form.AddTabPage(_eFAQTab);
   base.SetOwner (form);
  }

  private static readonly string NAME_FORMAT = Localization.LoadString("NAME_FORMAT");
  private static readonly string HELP_LABEL = Localization.LoadString("CALLBACK_HELP");
  
  public override PELMEDEX.IceLib.Interactions.Interaction CreateInteractionObject(Interaction intc)
  {
   InteractionsManager manager = InteractionsManager.GetInstance(ConnManager.IceLibSession);
   InteractionId associatedId = new InteractionId(intc.ID);
   _callback = new CallbackInteraction(manager, associatedId);
   return _callback;
  }
  
  public override string StorageSuffix
  {
   get { return "CallbackForm"; }
  }

  public override string Type
  {
   get { return "Callback"; }
  }

  public override void UpdateForm(EventArgs args)
  {
   this.BeginInvoke(new MethodInvoker(UpdateForm));
  }

  private void UpdateForm()
  {
   if((ConnManager.Up) && (_callback != null) && (_callback.IsWatching()))
   {
    try
    {
     string remoteName = _callback.RemoteName;
     string remoteNumber = _callback.CallbackPhone;
     _lbName.Text = String.Format(NAME_FORMAT,remoteName,remoteNumber);
     
     if(_textNumber.Text.Length == 0)
      _textNumber.Text = remoteNumber;

     string callbackMessage = _callback.CallbackMessage;
     _textSubject.Text = callbackMessage;
     UpdateButtonStates();
    }
    catch(Exception ex)
    {
     TraceTopics.Interactions.exception(ex, "CallbackForm.UpdateForm");
    }
   }
  }
  
  public override eIntcType InteractionIcon
  {
   get {return eIntcType.eCall;}
  }
  
  public override HelpIds HelpID
  {
   get {return HelpIds.CallbackForm;}
  }

  public override string HelpMenuLabel
  {
   get {return HELP_LABEL;}
  }

  public override string[] GetInteractionAttributes()
  {
   string[] reqd = IntcHelpers.AddNecessaryAttributes(new string[]{
                   CallbackInteractionAttributeName.CallbackMessage,
                   CallbackInteractionAttributeName.CallbackPhone,
                   CallbackAssociatedCallIdAttribute});
   return reqd;
  }
  
  private void InitializeActions()
  {
   ActionsMain.Add(new PickupInteractionAction());
   ActionsMain.Add(new HoldInteractionAction());
   ActionsMain.Add(new SeparatorAction());
   ActionsMain.Add(new TransferFormInteractionAction());
   ActionsMain.Add(new DisconnectInteractionAction());
   ActionsMain.Add(new SeparatorAction());
   ActionsMain.Add(new PrivateInteractionAction());
   ActionsMain.Add(new SeparatorAction());
   ActionsMain.Add(new AssistanceInteractionAction());
   ActionsMain.Add(new PELMEDEX.ThinClient.ResponseManagement.ResponseManagementAction());
  }
 
  void MakeCallClick()
  {
    try
    {
     _btMakeCall.Enabled = false;
     string dial = _textNumber.Text.Trim();
     TraceTopics.Interactions.note("CallbackForm.MakeCallClick calling number:{} callback:{}", dial, _callback);
     // we don't pass in any call info
     // associated call id gets updated in completed event handler
     Desktop.AdvancedDialOptionsHelper.Instance.BeginDial(dial, null, null, this.FindForm(), MakeCallParams.DefaultCallback, MakeCallComplete);
    }
    catch(Exception ex)
    { 
     TraceTopics.Interactions.exception(ex, "CallbackForm.MakeCallClick");
    }
   }

   void MakeCallComplete(IAsyncResult result)
   {
    try
    {
     Interaction newInteraction;
     if(
      ConnManager.Interactions.EndMakeCall(out newInteraction, result) && 
      ConnManager.Up && 
      _callback != null &&
      newInteraction != null
      )
     {
      // set this up so that other instances of the telephony application can find the call
      string ID = newInteraction.ToString();
      _callback.SetStringAttributeAsync(CallbackAssociatedCallIdAttribute, ID, SetAttributeCompleted, ID);
     }
     TraceTopics.Interactions.note("CallbackForm.MakeCallComplete intc:{}", newInteraction);
    }
    catch(Exception ex)
    {
     TraceTopics.Interactions.exception(ex, "CallbackForm.MakeCallComplete");
    }
    finally
    {
     this.BeginInvoke(new MethodInvoker(UpdateButtonStates));
    }
   }

   static void SetAttributeCompleted(object sender, AsyncCompletedEventArgs e)
   {
    if(e.Error != null)
    {
      TraceTopics.Interactions.exception(e.Error,"Error setting attribute {} to value {}", CallbackAssociatedCallIdAttribute, e.UserState as string);
    }
   }
   
  private void MakeCallButton_Click(object sender, System.EventArgs e)
  {
   MakeCallClick();
  }

  private void OnNumberChanged(object sender, System.EventArgs e)
  {
   UpdateButtonStates();
  }

  private void UpdateButtonStates()
  {
    try
    {
      _btMakeCall.Enabled = ConnManager.Up && (_textNumber.Text.Trim().Length > 0);


      if(_callback == null || !_callback.IsWatching(CallbackAssociatedCallIdAttribute))
      {
        TraceTopics.Interactions.note("Trying to update Success/Failure buttons but the callback doesn't exist or isn't being watched");
        return;
      }

      var associatedCallID = _callback.GetWatchedStringAttribute(CallbackAssociatedCallIdAttribute);
      TraceTopics.Interactions.note("Call ID associated with this callback (for updating button states): {}",associatedCallID);

      // Button is enabled if the string attribute has both been set and is non-empty
      _btSuccess.Enabled = _btFailure.Enabled = 
       !string.IsNullOrEmpty(associatedCallID);
    }
    catch(NotCachedException notCachedEx)
    {
      TraceTopics.Interactions.exception(notCachedEx, "Error getting watched string attribute {}", CallbackAssociatedCallIdAttribute);
    }
    catch(Exception ex)
    { 
     TraceTopics.Interactions.exception(ex, "Unhandled error updating button states");
    }
  }

  private void OnDispositionChanged()
  {
   UpdateButtonStates();
   SendDisposition();
  }
  
  private void SendDisposition()
  {
   try
   {
    if(
     _callback != null &&
     ConnManager.Up
     )
    {
     TraceTopics.Interactions.note("CallbackForm.SendDisposition {}", _callback);
     if(_btSuccess.Checked || _btFailure.Checked)
     {
      TraceTopics.Interactions.status("CallbackForm.SendDisposition setting completion for {} to: {}", _callback, _btSuccess.Checked);
      _callback.SetCompletionAsync(_btSuccess.Checked, SetCompletionCompleted, null);
     }
     else
     {
      TraceTopics.Interactions.status("CallbackForm.SendDisposition Neither success or failure has been checked (unexpected), no action taken");
     }
    }
   }
   catch(Exception ex)
   { 
    TraceTopics.Interactions.exception(ex, "CallbackForm.SendDisposition");
   }
  }

  static void SetCompletionCompleted(Object sender, AsyncCompletedEventArgs e)
  {
   if(e.Error == null)
    return;
   
   TraceTopics.Interactions.exception(e.Error,"CallbackForm.SetCompletionCompleted");
  }

  #region Disposition Events...
  
  private void OnSuccessDispositionChanged(object sender, System.EventArgs e)
  {
   if(!_DispositionSetInitially)
    _DispositionSetInitially = true;
   OnDispositionChanged();
  }

  private void OnFailureDispositionChanged(object sender, System.EventArgs e)
  {
   // for some reason "CheckedChanged" fires at window creation - even if
   // no radio button is checked.  Until it's explicitly set once, don't act on these events
   if(_DispositionSetInitially == false)
   {
    _DispositionSetInitially = true;
    OnDispositionChanged();
   }
  }
  #endregion
 }
  
}
