/*
 * Runs the dialog in which the user picks a target for an active interaction and then transfers
 * it, parks it, sends it to voicemail or starts a consult call. ShowTransferForm keeps at most one
 * live form per interaction ID in the static _dictCommonForms map. The constructor wraps the
 * interaction in a TransferActions and subscribes to its events, and Load applies permissions,
 * starts the people manager and status watches, and restores the saved contact-type filter. Each
 * edit of the target text restarts a timer whose tick issues an asynchronous directory lookup; the
 * result fills a drop-down led by a dial-as-digits entry. Choosing an item sets exactly one of
 * _transferToEntry or _transferNumber, which in turn drive button enablement, number-detail
 * queries and user-status or workgroup-stats watches. Handlers that may run off the UI thread
 * re-post themselves with BeginInvoke, and Closed and Dispose undo the subscriptions and remove
 * the form from the map.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using System.Threading;

using PELMEDEX.Common.UI.CustomControls;
using PELMEDEX.IceLib.Connection.Extensions;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.ClientHelpers;
// using PELMEDEX.ThinClient.ClientHelpers.Windows;  // binds nothing in the tree
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.ResponseManagement;
using PELMEDEX.ThinClient.Rules;
using IntcHelpers=PELMEDEX.ThinClient.ClientHelpers.IntcHelpers;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Common.Win32;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Services;
// using PELMEDEX.Client.Common.Services;  // binds nothing in the tree
using PELMEDEX.ComponentModel;
using PELMEDEX.IceLib.People; using PELMEDEX.IceLib.Connection;
using PELMEDEX.Interop.Windows;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.eFAQ;
// using PELMEDEX.ThinClient.Tracking;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.Interactions
{
  using LookupEntryType = PELMEDEX.IceLib.People.LookupEntryType;  // not 039's PELMEDEX.ThinClient.LookupEntryType
  public class TransferForm : Form
  {
    #region member variables
    /// <summary>
    /// Profile key, inside _profileNamespace, under which the checked contact types are stored;
    /// LoadSelectedContactTypes reads it during Load and SaveSelectedContactTypes writes it during
    /// Dispose.
    /// </summary>
    private const string _selectedContactTypesKey = "SelectedContactTypes";
    /// <summary>
    /// Largest number of entries requested from GetLookupEntriesAsync. When the server reports that
    /// more entries matched, GetLookupEntriesCompleted shows a "more entries" hint on the
    /// contact-type drop-down through the error provider.
    /// </summary>
    private const int MAX_QUERY_LOOKUPENTRIES = 50;
    /// <summary>
    /// Server parameter parsed as a bool in TransferForm_Load and UpdateParkVoicemail. When it is
    /// true, voicemail stays available even though the user's voicemail permission is not true.
    /// </summary>
    private const string SEND_TO_VOICEMAIL_SERVER_PARAMETER = "Allow Client Transfer To Voicemail";

    /// <summary>
    /// Number target chosen as digits. It is never set together with _transferToEntry:
    /// LookupEntrySelected sets one and nulls the other, and ResetTransferEntryDetails clears both.
    /// </summary>
    TransferPhoneNumber _transferNumber;
    IceLib.People.PeopleManager _peopleManager;
    UserStatusList _userStatusList;
    FilteredStatusMessageList _filteredStatusMessageList;
    UserStatusList _sessionUserStatusList;
    /// <summary>
    /// Directory entry chosen as the target; while it is set, Park and Voicemail use its Extension,
    /// and the user status or workgroup-stats panels follow it.
    /// </summary>
    LookupEntry _transferToEntry;
    /// <summary>
    /// Read by TransferNow and _autoCompleteTransferTo_TextEnterSelected; when it holds exactly one
    /// entry, typed text equal to that entry's name (or extension) resolves to that entry.
    /// </summary>
    LookupEntriesDetails _lookupEntryDetails;
    /// <summary>
    /// Trimmed text of the most recent lookup, shown inside the dial-as-digits caption that
    /// GetLookupEntriesCompleted puts at the top of the drop-down.
    /// </summary>
    string _lookupEntry = string.Empty;
    TransferActions _transferActions;
    protected bool _bConsultTransferred = false;
    private ErrorProvider _errorProvider;
    /// <summary>
    /// Contact-type flags last read from the profile; LoadSelectedContactTypes also applies them to
    /// the drop-down and validates them.
    /// </summary>
    private ContactTypesDropDownControl.ContactTypes _selectedContactTypesKeyValue;
    private readonly PELMEDEX.IceLib.Connection.Extensions.CustomProfile _profile;
    /// <summary>
    /// While false, TransferToChanged calls UpdateUI instead of restarting _timerNumberCheck, so
    /// text written into the box while an item is being selected does not start a fresh lookup that
    /// would undo the selection.
    /// </summary>
    private bool _updateAutoCompleteTimer = true;        // timer controls updateUI; some functions override this, controlled by the _autoCompleteTransferTo_ItemSelected event
    /// <summary>
    /// The single consult window owned by this form; ShowConsultCallForm reuses it while it is
    /// alive, and the Disposed handler sets it back to null.
    /// </summary>
    private ConsultCallForm _instanceConsultCallForm;
    /// <summary>
    /// Latest workgroup statistics snapshot. It is null from the moment a workgroup is selected
    /// until the first WorkgroupStatsEvent, and UpdateLongestWaitDisplay shows an empty label while
    /// it is null.
    /// </summary>
    private WorkgroupStats _workgroupsstats;
    /// <summary>
    /// Set by WorkgroupStatsStartCallback and cleared by WorkgroupStatsStopCallback;
    /// StopWatchingWorkgroupStats sends a stop request only while it is true.
    /// </summary>
    private bool _watchingStats;
    /// <summary>
    /// Name of the workgroup whose statistics watch was started; the stop request is issued for
    /// this name.
    /// </summary>
    private string _currentWatchedWorkgroupName;
    /// <summary>
    /// Remote name last copied into the caller text box; UpdateRemoteName overwrites the box only
    /// when the interaction's RemoteName differs from it, ignoring case.
    /// </summary>
    private string _strOriginalRemoteName;

    #endregion

    /// <summary>
    /// Argument {0} is the culture's time separator, followed by hours, minutes and seconds. For
    /// example, with ":" and 1 hour, "05" and "09", the result is "1:05:09"; the hours are not
    /// zero-padded.
    /// </summary>
    private const string DURATION_FORMAT = "{1}{0}{2}{0}{3}";

    /// <summary>
    /// trump other instances of this form, otherwise just make sure it's in the way (topMost) if outlook7 is not running (so asp still works).
    /// </summary>
    private static bool _AlwaysShowOnTop;
    /// <summary>
    /// Read only in ShowTransferForm when a new form is created; when set, the new form is made
    /// TopMost whatever the Outlook check returns.
    /// </summary>
    public static bool AlwaysShowOnTop
    {
      get
      {
        return _AlwaysShowOnTop;
      }
      set
      {
        _AlwaysShowOnTop = value;
      }
    }

    /// <summary>
    /// Trimmed target text; most enablement rules test its length, so text consisting only of
    /// spaces counts as empty.
    /// </summary>
    private string LookupText
    {
      get
      {
        return _autoCompleteTransferTo.Text.Trim();
      }
    }

    /// <summary>
    /// True when no contact types are checked. In that mode no directory lookup runs: typed text
    /// becomes a dial-as-digits number, and Transfer and Consult are enabled on the text alone.
    /// </summary>
    private bool AutocompleteDisabled
    {
      get { return _contactTypesDropDown.GetCheckedContactTypesList().Count == 0; }
    }

    #region instance mangement

    /// <summary>
    /// Convenience overload with no owner, which makes the other overload fall back to
    /// PrimeForm.Form.
    /// </summary>
    public static TransferForm ShowTransferForm(
      Interaction intc,
      string scopedQueueName)
    {
      return ShowTransferForm(null, intc, scopedQueueName);
    }

    /// <summary>
    /// Returns null for a null interaction, when CreateInteraction yields null, or when creation
    /// throws. Because the lock is held across the check and the creation, two callers for the same
    /// ID cannot both create a form. A live form already mapped to the ID is brought forward and
    /// returned instead.
    /// </summary>
    public static TransferForm ShowTransferForm(
      Form ownerForm,
      Interaction intc,
      string scopedQueueName)
    {
      using (TraceTopics.Interactions.scope("TransferForm.ShowTransferForm"))
      {
        if (intc == null)
        {
          TraceTopics.Interactions.always("Null interaction - transfer form not displayed.");
          return null;
        }

        // Map key for this interaction. RemoveFromMap removes by the caller interaction's
        // InteractionId, so that value must equal this key for the entry to be removed on close.
        InteractionId intcId = new InteractionId(intc.ID);

        lock (_dictCommonForms.SyncRoot)
        {
          if (_dictCommonForms.Contains(intcId))
          {
            TransferForm alreadyOpen = _dictCommonForms[intcId] as TransferForm;
            // A mapped form that has been disposed is not reused; execution falls through, and the
            // indexer assignment below overwrites that entry with the new form.
            if (alreadyOpen != null && !alreadyOpen.IsDisposed)
            {
              alreadyOpen.Activate();
              alreadyOpen.Show();
              return alreadyOpen;
            }
          }

          if (ownerForm == null)
          {
            ownerForm = PrimeForm.Form;
          }

          IceLib.Interactions.Interaction interaction = null;
          try
          {
            InteractionsManager inttmgr = InteractionsManager.GetInstance(ConnManager.IceLibSession);
            interaction = inttmgr.CreateInteraction(intcId);
            if (interaction != null)
            {
              TransferForm newForm = new TransferForm(interaction, scopedQueueName);
              // The form is registered before it is shown, while the lock is still held, so later
              // calls for the same interaction find it.
              _dictCommonForms[intcId] = newForm;
              newForm.Owner = ownerForm;

              // When AlwaysShowOnTop is false, the form is TopMost only when the Outlook check
              // returns NO; any other result leaves the default z-order.
              if (AlwaysShowOnTop || ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.NO)
                newForm.TopMost = true;

              // Centering uses the Owner assigned above.
              newForm.CenterToParent();
              newForm.Show();
              return newForm;
            }
          }
          catch (Exception ex)
          {
            TraceTopics.Interactions.exception(ex);
            interaction = null;
          }
        }
      }
      return null;
    }

    void RemoveFromMap()
    {
      // Called from both TransferForm_Closed and Dispose; the Contains check makes the second call
      // do nothing.
      lock (_dictCommonForms.SyncRoot)
      {
        if (_dictCommonForms.Contains(_transferActions.CallerInteraction.InteractionId))
        {
          _dictCommonForms.Remove(_transferActions.CallerInteraction.InteractionId);
        }
      }
    }

    private delegate void ShowConsultCallFormDelegate(TransferActions transferActions, string consultNumber);

    /// <summary>
    /// Marshals to the UI thread first. The caller and consult names are copied only when a new
    /// consult form is created, so a reused form keeps the names it already had. After Show,
    /// Transfer Now is disabled while the consult window is visible.
    /// </summary>
    private void ShowConsultCallForm(TransferActions transferActions, string consultNumber)
    {
      try
      {
        if (this.InvokeRequired)
        {
          BeginInvoke(new ShowConsultCallFormDelegate(ShowConsultCallForm), new object[] { transferActions, consultNumber });
          return;
        }

        if (_instanceConsultCallForm == null || _instanceConsultCallForm.IsDisposed)
        {
          _instanceConsultCallForm = new ConsultCallForm(transferActions);
          _instanceConsultCallForm.Owner = this;
          _instanceConsultCallForm.Disposed += new EventHandler(_instanceConsultCallForm_Disposed);
          _instanceConsultCallForm.ConsultCallCanceled += new EventHandler(_instanceConsultCallForm_ConsultCallCanceled);
          _instanceConsultCallForm.ConsultCallTransferred += new EventHandler(_instanceConsultCallForm_ConsultCallTransferred);
          _instanceConsultCallForm.CallerName = _textCaller.Text;
          _instanceConsultCallForm.ConsultName = _autoCompleteTransferTo.Text;
        }
        _instanceConsultCallForm.Show();
        //when the consultCallForm activated, this form doesn't - it's the only owner
        UpdateTransferActions(false);
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.ShowConsultCallForm");
      }
    }

    /// <summary>
    /// Runs on the UI context. Transfer Now is enabled only when the flag is true and there is no
    /// consult form, or it is disposed or hidden. For example, with a visible consult form and a
    /// flag of true, the button stays disabled.
    /// </summary>
    private void UpdateTransferActions(bool enableTransferButton)
    {
      IUserInterfaceContext uiContext = ServiceLocator.Current.GetInstance<IUserInterfaceContext>();
      uiContext.Execute<object>(new Action<object>(delegate(object s)
      {
        _btTransferNow.Enabled = (_instanceConsultCallForm == null || _instanceConsultCallForm.IsDisposed || !_instanceConsultCallForm.Visible)
          && enableTransferButton == true;
      }), null);
    }

    private void _instanceConsultCallForm_ConsultCallTransferred(object sender, EventArgs e)
    {
      // The consult call finished as a transfer; closing runs TransferForm_Closed, which
      // disconnects the remaining legs and stops the watches.
      Close();
    }

    private void _instanceConsultCallForm_ConsultCallCanceled(object sender, EventArgs e)
    {
      // After a cancelled consult, the buttons are re-evaluated so Transfer Now and Consult can be
      // enabled again.
      UpdateUI();
    }

    private void _instanceConsultCallForm_Disposed(object sender, System.EventArgs e)
    {
      try
      {
        // The static _syncRoot lock guards the field reset. Checking the sender means that when an
        // older consult form is disposed, a newer one held in the field is not cleared.
        lock (_syncRoot)
        {
          if (_instanceConsultCallForm != null && _instanceConsultCallForm == sender)
          {
            _instanceConsultCallForm.ConsultCallTransferred -= new EventHandler(_instanceConsultCallForm_ConsultCallTransferred);
            _instanceConsultCallForm.ConsultCallCanceled -= new EventHandler(_instanceConsultCallForm_ConsultCallCanceled);
            _instanceConsultCallForm = null;
          }
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm._instanceConsultCallForm_Disposed");
      }
    }


    #region eventHandler for ConsultTransferActionManager events

    private delegate void TransferActions_ConsultCallDisconnectedDel(object sender, EventArgs e);

    /// <summary>
    /// Marshals to the UI thread, then closes the consult window only when the event's sender is
    /// that same form instance.
    /// </summary>
    private void TransferActions_ConsultCallDisconnected(object sender, EventArgs e)
    {
      try
      {
        if (this.InvokeRequired)
        {
          this.BeginInvoke(new TransferActions_ConsultCallDisconnectedDel(TransferActions_ConsultCallDisconnected), new object[] { sender, e });
          return;
        }
        if (_instanceConsultCallForm != null && _instanceConsultCallForm == sender)
        {
          _instanceConsultCallForm.Close();
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc);
      }
    }

    #endregion

    #endregion
    /// <summary>
    /// The three detail captions are readonly, so only the constructor sets them; they stay empty
    /// when the connection is down at construction.
    /// </summary>
    readonly string _departmentLabel = string.Empty;
    readonly string _extensionLabel = string.Empty;
    readonly string _phoneNumberLabel = string.Empty;

    /// <summary>
    /// Private constructor; forms are created only through ShowTransferForm. When the connection is
    /// down it returns right after InitializeComponent, leaving _transferActions null.
    /// </summary>
    private TransferForm(IceLib.Interactions.Interaction p_interaction, string scopedQueueName) : base()
    {
      using (TraceTopics.Interactions.scope("TransferForm ctor"))
      {
        InitializeComponent();
        // Must run before the subscriptions below: it fills the cached handler fields, and adding
        // a null field to an event would subscribe nothing.
        InitializeDelegates();

        if (!ConnManager.Up)
        {
          TraceTopics.Interactions.error("No connection");
          return;
        }

        try
        {
          _departmentLabel = Localization.LoadString("TRANSFER_DETAILS_DEPARTMENT");
          _extensionLabel = Localization.LoadString("TRANSFER_DETAILS_EXTENSION");
          _phoneNumberLabel = Localization.LoadString("TRANSFER_DETAILS_PHONENUMBER");
          _lbDisplayNameValue.Text = "";
          _lbDetailsField1Value.Text = "";
          _lbDetailsField2Value.Text = "";

          _transferActions = new TransferActions(p_interaction, scopedQueueName);
          _transferActions.ConsultCallDisconnected += new EventHandler(TransferActions_ConsultCallDisconnected);
          _transferActions.ConsultCallComplete += new EventHandler<InteractionCompletedEventArgs>(_transferActions_ConsultCallComplete);
          _transferActions.CallerInteraction.AttributesChanged += _InteractionUpdated;
          _transferActions.CallerInteraction.Morphed += _InteractionMorphed;
          _transferActions.CallerInteraction.LostRights += _InteractionLostRights;
          _transferActions.CallerInteraction.Deallocated += _InteractionDeallocated;

          // The resource title contains a {0} placeholder, which is filled with the caller
          // interaction's RemoteDisplay.
          Text = string.Format(Text, _transferActions.CallerInteraction.RemoteDisplay);

          _contactTypesDropDown.DropDownButton.Text = ContactTypesRes.CONTACTTYPES_CONTROLTEXT;
          _contactTypesDropDown.DropDownButton.DropDownOpening += new EventHandler(ContactTypesDropDownButton_DropDownOpening);
          _contactTypesDropDown.DropDownButton.DropDownClosed += new EventHandler(ContactTypesDropDownButton_DropDownClosed);
          _autoCompleteTransferTo.ItemSelected += new AutoCompleteTextBox.ItemSelectedEventHandler(_autoCompleteTransferTo_ItemSelected);
          _autoCompleteTransferTo.TextEnterSelected += new System.EventHandler(_autoCompleteTransferTo_TextEnterSelected);

          // ToolStripManager settings are static, so this changes rendering for every tool strip
          // in the process, not only this form's drop-down.
          ToolStripManager.VisualStylesEnabled = false;
          ToolStripManager.RenderMode = ToolStripManagerRenderMode.Professional;

          // The autocomplete box and the contact-type list view both receive this image list, so
          // it must be built before they are assigned.
          InitContactTypesImageList();
          _autoCompleteTransferTo.SetSmallImageList(_imageListContactTypes16);
          _autoCompleteTransferTo.InitDefaultColumns();
          _contactTypesDropDown.ListView.SmallImageList = _imageListContactTypes16;

          //this relies on the contact types imagelist - don't change the order of things
          _profile = new IceLib.Connection.Extensions.CustomProfile(ConnManager.IceLibSession);
          // The profile namespace is assigned here, before Load reads the saved contact types with
          // it.
          _profileNamespace = "TransferForm.ContactTypes";

          // The error provider icon on the contact-type drop-down is the form's only place for
          // hints: lookup failures, "more entries" and "none selected" all appear there.
          _errorProvider.SetIconAlignment(_contactTypesDropDown, ErrorIconAlignment.MiddleRight);
          _errorProvider.SetIconPadding(_contactTypesDropDown, 2);
        }
        catch (Exception ex)
        {
          TraceTopics.Interactions.exception(ex);
        }
      }
    }

    private delegate void ConsultCallCompleteDel(object sender, InteractionCompletedEventArgs args);

    /// <summary>
    /// Marshals to the UI thread, then sets the hint on the contact-type drop-down: null args give
    /// the unknown-failure text; a null Interaction gives the failure text with the error message
    /// and closes the consult window; otherwise the empty string clears the hint.
    /// </summary>
    void _transferActions_ConsultCallComplete(object sender, InteractionCompletedEventArgs args)
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.always("_transferActions_ConsultCallComplete - InvokeRequired");
        this.BeginInvoke(new ConsultCallCompleteDel(_transferActions_ConsultCallComplete), new object[] { sender, args });
        return;
      }

      try
      {
        string error = string.Empty;

        if (args == null)
        {
          error = Localization.LoadString("CONSULTCALL_COMPLETE_FAILEDUNKNOWN");
        }
        else if (args.Interaction == null)
        {
          error = string.Format(Localization.LoadString("CONSULTCALL_COMPLETE_FAILED"), args.Error.Message);

          TraceTopics.Interactions.always("_transferActions_ConsultCallComplete - Interaction is null; closing ConsultCallForm");
          if (_instanceConsultCallForm != null)
          {
            _instanceConsultCallForm.Close();
          }
        }

        _errorProvider.SetError(_contactTypesDropDown, error);
      }
      catch (Exception ex)
      {
        TraceTopics.Interactions.exception(ex, "TranferForm._transferActions_ConsultCallCompleteFailed()");
      }
    }


    /// <summary>
    /// The order of the Add calls fixes the indexes 0 to 6: User, Workgroup, StandAlonePhone,
    /// Station, StationGroup, AttendantProfile, then the dial icon. Both controls given this list
    /// pick images by index, so reordering changes which icon each entry shows.
    /// </summary>
    void InitContactTypesImageList()
    {
      try
      {
        _imageListContactTypes16 = new ImageList();
        _imageListContactTypes16.ImageSize = new Size(16, 16);
        _imageListContactTypes16.TransparentColor = Color.Magenta;

        _imageListContactTypes16.Images.Add(ContactTypesIcons.GetImage(ContactTypes.User, ContactTypesSize.size16));
        _imageListContactTypes16.Images.Add(ContactTypesIcons.GetImage(ContactTypes.Workgroup, ContactTypesSize.size16));
        _imageListContactTypes16.Images.Add(ContactTypesIcons.GetImage(ContactTypes.StandAlonePhone, ContactTypesSize.size16));
        _imageListContactTypes16.Images.Add(ContactTypesIcons.GetImage(ContactTypes.Station, ContactTypesSize.size16));
        _imageListContactTypes16.Images.Add(ContactTypesIcons.GetImage(ContactTypes.StationGroup, ContactTypesSize.size16));
        _imageListContactTypes16.Images.Add(ContactTypesIcons.GetImage(ContactTypes.AttendantProfile, ContactTypesSize.size16));

        _imageListContactTypes16.Images.Add(ActionIcons.GetImage(eActnType.eDial, eActnSize.e16));
      }
      catch (Exception ex)
      {
        TraceTopics.Interactions.exception(ex, "TransferForm.InitContactTypesImageList");
      }
    }


    #region windows events

    #region form events

    /// <summary>
    /// Applies the user's permissions to the buttons, then prepares the status services and the
    /// display. The people manager must exist before StartSessionUsersStatusWatch, which reads
    /// _peopleManager.Session, and the contact-type filter is restored after the panels are
    /// cleared.
    /// </summary>
    private void TransferForm_Load(object sender, System.EventArgs e)
    {
      try
      {
        //determine if the buttons should be enabled
        //based on user permissions
        string[] arrSetValue;

        // check pickup
        ConnManager.UserSettings.UserSettingsGetValue(Permissions.ALLOW_ACTION_PICKUP, out arrSetValue);
        // A missing setting or any value other than VALUE_TRUE hides the consult button.
        if (arrSetValue.Length < 1 || arrSetValue[0] != Permissions.VALUE_TRUE)
        {
          _btMakeConsultCall.Visible = false;
          TraceTopics.Interactions.note("TransferForm_Load pickup not allowed intc:{}", _transferActions.CallerInteraction);
        }
        // check hold
        ConnManager.UserSettings.UserSettingsGetValue(Permissions.ALLOW_ACTION_HOLD, out arrSetValue);
        if (arrSetValue.Length < 1 || arrSetValue[0] != Permissions.VALUE_TRUE)
        {
          _btPark.Visible = false;
          TraceTopics.Interactions.note("TransferForm_Load hold not allowed intc:{}", _transferActions.CallerInteraction);
        }
        // check voice mail
        ConnManager.UserSettings.UserSettingsGetValue(Permissions.ALLOW_ACTION_VOICE_MAIL, out arrSetValue);
        string strTemp;
        // bTemp ends up true only when the server parameter exists and parses as true; TryParse
        // sets it to false on text it cannot parse.
        bool bTemp = ConnManager.ServerParameters.GetServerParameter(SEND_TO_VOICEMAIL_SERVER_PARAMETER, out strTemp);
        if (bTemp) bool.TryParse(strTemp, out bTemp);
        // Voicemail is hidden when the permission is missing, or when it is not true and the
        // server parameter is also not true. For example, permission "false" with the parameter
        // "true" keeps the button visible, but an empty permission array hides it regardless.
        if (arrSetValue.Length < 1 || (arrSetValue[0] != Permissions.VALUE_TRUE && !bTemp))
        {
          _btVoicemail.Visible = false;
          TraceTopics.Interactions.note("TransferForm_Load voicemail not allowed intc:{}", _transferActions.CallerInteraction);
        }

        CreatePeopleManager();
        StartSessionUsersStatusWatch();

        UpdateUI();
        PopulateUserStatusControls(null, null);
        PopulateDetailsControls((UserStatus)null, (LookupEntry)null);
        LoadSelectedContactTypes();

        // Brings the new window to the foreground, since it may have been opened from another
        // process or window.
        PInvoke.SetForegroundWindow(this.Handle);
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.TransferForm_Load");
      }
    }

    /// <summary>
    /// Stops the workgroup watch, unsubscribes from the session and saves the contact types while
    /// the controls still exist, then stops the lookup timer so no tick reaches a disposed form,
    /// and finally releases the TransferActions and designer components.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        StopWatchingWorkgroupStats();
        // A freshly built delegate unsubscribes the earlier one because delegates compare equal
        // when their target and method match.
        ConnManager.IceLibSession.ConnectionStateChanged -= new EventHandler<IceLib.Connection.ConnectionStateChangedEventArgs>(IceLibSession_ConnectionStateChanged);

        SaveSelectedContactTypes();
        if (_transferActions != null)
          TraceTopics.Interactions.note("TransferForm Dispose intc:{}", _transferActions.CallerInteraction);
        _timerNumberCheck.Stop();
        // stop watching... we are in a Dead world - no more events
        if (_transferActions != null)
        {
          // RemoveFromMap reads _transferActions, so it must run before _transferActions.Dispose.
          RemoveFromMap();
          _transferActions.Dispose();
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    protected void Close_Click(object sender, System.EventArgs e)
    {
      // Cancel button handler; DialogResult.Cancel is also set in the designer, and Close runs the
      // full Closed cleanup.
      TraceTopics.Interactions.note("TransferForm.Close_Click intc:{}", _transferActions.CallerInteraction);
      Close();
    }
    #endregion


    #region (instance)consultCallForm event Handlers and helper functions.

    private delegate void MakeConsultCallDelegate(object sender, System.EventArgs e);

    /// <summary>
    /// Marshals to the UI thread, clears any hint, hands the selected entry to TransferActions, and
    /// opens (or re-shows) the consult window using the raw target text as the consult name.
    /// </summary>
    protected void MakeConsultCall(object sender, System.EventArgs e)
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("TransferForm.MakeConsultCall - Invoke Required");
        this.BeginInvoke(new MakeConsultCallDelegate(MakeConsultCall), new object[] { sender, e });
        return;
      }

      try
      {
        _errorProvider.SetError(_contactTypesDropDown, string.Empty);

        if (_transferActions != null)
        {
          TraceTopics.Interactions.note("TransferForm.MakeConsultCall intc:{}", _transferActions.CallerInteraction);
          _transferActions.TransferToEntry = _transferToEntry;
          ShowConsultCallForm(_transferActions, _autoCompleteTransferTo.Text);
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.MakeConsultCall callerInteraction:{}", _transferActions.CallerInteraction);
      }
    }

    #endregion

    #region event handlers - control events. - park and transfer
    /// <summary>
    /// The park target is chosen in this order: the selected entry's extension, then the digits of
    /// a chosen number, then the raw box text. The form closes even when parking throws.
    /// </summary>
    protected void Park(object sender, System.EventArgs e)
    {
      try
      {
        string park;
        using (new Hourglass(this))
        {
          if (_transferToEntry != null)
          {
            park = _transferToEntry.Extension;
          }
          else if (_transferNumber != null)
          {
            park = _transferNumber.Number;
          }
          else
          {
            park = _autoCompleteTransferTo.Text;
          }

          if (_transferActions != null)
          {
            _transferActions.ParkCall(park);
          }
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.Park callerInteraction:{}", _transferActions.CallerInteraction);
      }

      Close();
    }

    /// <summary>
    /// Uses the same target order as Park: entry extension, then chosen number, then raw text. The
    /// form closes after the request is sent.
    /// </summary>
    protected void Voicemail(object sender, System.EventArgs e)
    {
      string send;
      using (new Hourglass(this))
      {
        if (_transferToEntry != null)
        {
          send = _transferToEntry.Extension;
        }
        else if (_transferNumber != null)
        {
          send = _transferNumber.Number;
        }
        else
        {
          send = _autoCompleteTransferTo.Text;
        }

        if (_transferActions != null)
        {
          _transferActions.SendToVoicemail(send);
        }
      }

      Close();
    }

    /// <summary>
    /// Resolves the target before transferring. A selected entry is passed on; a chosen number sets
    /// TransferToEntry to null and ConsultName to its digits. Typed text with no selection is
    /// matched against a single remembered lookup result. The form closes afterwards in every case.
    /// </summary>
    protected void TransferNow(object sender, System.EventArgs e)
    {
      using (new Hourglass(this))
      {
        try
        {
          if (_transferActions != null)
          {
            if (_transferToEntry == null && _autoCompleteTransferTo.Text.Length > 0)
            {
              //in the case where we've typed a name after a search, ex. by pressing "Done"
              if (_lookupEntryDetails != null && _lookupEntryDetails.LookupEntries != null && _lookupEntryDetails.LookupEntries.Count == 1)
              {
                string transferText = LookupText;
                // The comparison is invariant and case-insensitive: typing "ann lee" resolves to
                // an entry named "Ann Lee". With no match, TransferToEntry is set to null and the
                // transfer relies on the ConsultName mirrored from the text.
                if (string.Equals(transferText, _lookupEntryDetails.LookupEntries[0].DisplayName, StringComparison.InvariantCultureIgnoreCase))
                  _transferToEntry = _lookupEntryDetails.LookupEntries[0];
              }
              _transferActions.TransferToEntry = _transferToEntry;
            }
            else if (_transferToEntry != null)
            {
              _transferActions.TransferToEntry = _transferToEntry;
            }
            else if (_transferNumber != null)
            {
              _transferActions.TransferToEntry = null;
              _transferActions.ConsultName = _transferNumber.Number;
            }

            // With the override box checked, TransferWithBypassCallForwarding is used instead of
            // TransferNow.
            if (_cbOverrideCallForwarding.Checked)
            {
              _transferActions.TransferWithBypassCallForwarding();
            }
            else
            {
              _transferActions.TransferNow();
            }
          }
        }
        catch (Exception exc)
        {
          TraceTopics.Interactions.exception(exc, "TransferForm.TransferNow callerInteraction:{}", _transferActions.CallerInteraction);
        }
      }

      Close();
    }
    #endregion

    #region event handlers - control events. - lookup on text changed

    private delegate void TransferToChangedDelegate(object sender, System.EventArgs e);


    /// <summary>
    /// Every edit disables Park and Voicemail until number details are queried again, and it
    /// restarts the debounce timer. Typing "j", "o" and "h" quickly stops and restarts the timer
    /// three times, so only one lookup runs, for "joh".
    /// </summary>
    private void TransferToChanged(object sender, System.EventArgs e)
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("TransferForm.TransferToChanged - Invoke Required");
        this.BeginInvoke(new TransferToChangedDelegate(TransferToChanged), new object[] { sender, e });
        return;
      }
      try
      {
        UpdateParkVoicemail(false, false);

        _timerNumberCheck.Stop();
        if (_updateAutoCompleteTimer) { _timerNumberCheck.Start(); }
        else { UpdateUI(); }

        if (_transferActions != null)
        {
          // ConsultName follows the raw, untrimmed text, so a consult or transfer by typed text
          // uses exactly what is in the box.
          _transferActions.ConsultName = _autoCompleteTransferTo.Text;
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.TransferToChanged");
      }
    }
    #endregion

    #region public functions from _contactsForm
    private delegate void AddDigitDel(char c);

    /// <summary>
    /// Replaces the whole box text with the single character rather than appending it, puts the
    /// caret after it and focuses the box. The text change then runs TransferToChanged and starts a
    /// lookup.
    /// </summary>
    public void AddDigit(char c)
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("TransferForm.AddDigit - Invoke Required");
        this.BeginInvoke(new AddDigitDel(AddDigit), new object[] { c });
        return;
      }

      _autoCompleteTransferTo.Text = c.ToString();
      _autoCompleteTransferTo.SelectionStart = 1;
      _autoCompleteTransferTo.Focus();
    }
    #endregion

    #endregion

    #region helper functions

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the outer test reads (target chosen and actions
    /// present) or AutocompleteDisabled. Transfer is then enabled when connected, the caller is not
    /// disconnected, it allows Hold, and the trimmed text is not empty. For example, with no
    /// contact types checked and "1234" typed, Transfer is enabled without any selection.
    /// </summary>
    public void UpdateUI()
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("TransferForm.UpdateUI - Invoke Required");
        this.BeginInvoke(new MethodInvoker(UpdateUI));
        return;
      }
      if (IsDisposed) return;

      UpdateConsultCallActions();

      bool transferEnabled = false;
      try
      {
        //the interaction needs to exist and have hold capability
        if ((_transferNumber != null || _transferToEntry != null) && _transferActions != null || AutocompleteDisabled)
        {
          if (ConnManager.Up &&
              _transferActions.CallerInteraction != null &&
              !_transferActions.CallerInteraction.IsDisconnected &&
              _transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.Hold))
          {
            transferEnabled = LookupText.Length > 0;
          }
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.UpdateUI intc:{}", _transferActions.CallerInteraction);
      }

      UpdateTransferActions(transferEnabled);
    }

    /// <summary>
    /// Runs on the asynchronous callback thread; UpdateParkVoicemail marshals to the UI thread.
    /// Exactly one result enables Park when the number has a non-empty QueueType and Voicemail when
    /// it has voicemail; any failure or other count disables both.
    /// </summary>
    private void QueryNumberDetailsCallback(IAsyncResult result)
    {
      try
      {
        TraceTopics.Interactions.verbose("QueryNumberDetailsCallback called, IsDisposed={}", IsDisposed);
        if (!IsDisposed)
        {
          PhoneNumberInfo[] transferNumberInfo;
          if (ConnManager.Connection.EndQueryNumberDetails(out transferNumberInfo, result))
          {
            if (transferNumberInfo.Length == 1)
            {
              PhoneNumberInfo transferInfo = transferNumberInfo[0];
              bool park = !String.IsNullOrEmpty(transferInfo.QueueType);
              UpdateParkVoicemail(park, transferInfo.HasVoiceMail);
              return;
            }
            else
            {
              TraceTopics.Interactions.error("QueryNumberDetailsCallback too many numbers intc:{}", _transferActions.CallerInteraction);
            }
          }
          UpdateParkVoicemail(false, false);
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.QueryNumberDetailsCallback");
      }
    }

    private delegate void UpdateParkVoicemailDel(bool bPark, bool bVoicemail);

    /// <summary>
    /// Marshals to the UI thread. Voicemail requires the number to have voicemail, a call
    /// interaction that is not disconnected, and either the caller's Transfer capability or the
    /// server parameter. Park requires a queue number, a call that is not disconnected and the
    /// Queue capability.
    /// </summary>
    private void UpdateParkVoicemail(bool bPark, bool bVoicemail)
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("UpdateParkVoicemail, InvokeRequired--invoking");
        BeginInvoke(new UpdateParkVoicemailDel(UpdateParkVoicemail), new object[] { bPark, bVoicemail });
        return;
      }

      if (IsDisposed)
      {
        TraceTopics.Interactions.note("TransferForm.UpdateParkVoicemail IsDisposed=true, returning");
        return;
      }
      TraceTopics.Interactions.note("TransferForm.UpdateParkVoicemail intc:{}, park:{}, voicemail:{}", _transferActions.CallerInteraction, bPark, bVoicemail);

      bool bVoicemailEnable = false;
      bool bParkEnable = false;

      if (_transferActions.CallerInteraction != null)
      {
        try
        {
          bool bIsDisconnected = _transferActions.CallerInteraction.IsDisconnected;
          string strTemp;
          bool bVoiceMail = ConnManager.ServerParameters.GetServerParameter(SEND_TO_VOICEMAIL_SERVER_PARAMETER, out strTemp);
          if (bVoiceMail) bool.TryParse(strTemp, out bVoiceMail);
          if (_transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.Transfer) || bVoiceMail)
          {
            bVoicemailEnable = bVoicemail && _transferActions.IsCall && !bIsDisconnected;
          }
          if (_transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.Queue))
          {
            bParkEnable = bPark && _transferActions.IsCall && !bIsDisconnected;
          }
        }
        catch (Exception exc)
        {
          TraceTopics.Interactions.exception(exc, "TransferForm.UpdateParkVoicemail intc:{}", _transferActions.CallerInteraction);
        }
      }

      _btVoicemail.Enabled = bVoicemailEnable;
      _btPark.Enabled = bParkEnable;
    }

    /// <summary>
    /// One-shot: the timer stops itself before looking up. Clearing AcceptButton keeps Enter from
    /// triggering a transfer for the old target; LookupEntrySelected sets it again when a new item
    /// is chosen.
    /// </summary>
    private void OnTimerNumberCheck(object sender, EventArgs e)
    {
      try
      {
        _timerNumberCheck.Stop();

        AcceptButton = null;    // remove the default from non-edited

        TraceTopics.Interactions.verbose("OnTimerNumberCheck called");
        LookupTransferToEntries(LookupText);
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.OnTimerNumberCheck intc:{}", _transferActions.CallerInteraction);
      }
    }

    /// <summary>
    /// Marshals to the UI thread. Consult is enabled when a target is chosen and no consult call is
    /// active or proceeding, the caller allows Direct, and the text is not empty; or when an
    /// existing consult can Connect; or when the caller can be reconnected; or, with autocomplete
    /// disabled, whenever there is text.
    /// </summary>
    protected void UpdateConsultCallActions()
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("TransferForm.UpdateConsultCallActions - InvokeRequired");
        this.BeginInvoke(new MethodInvoker(UpdateConsultCallActions));
        return;
      }
      if (IsDisposed) return;

      bool bSetConsultEnabled = false;
      bool bSetConsultConnectButtonEnabled = false;
      bool bCanReconnectCaller = false;
      bool bTransferTextNotEmpty = false;

      try
      {
        if (ConnManager.Up && _transferActions.CallerInteraction != null && !_transferActions.CallerInteraction.IsDisconnected)
        {
          //the buttons should be enabled if there is a different caller text and
          //consult name or if there is an active consult interaction in the transfer actions
          if ((_transferNumber != null || _transferToEntry != null))
          {
            //make sure there is not already an active consult call
            //states also prompt the connect button to update
            if ((null == _transferActions.ConsultInteraction || _transferActions.ConsultInteraction.IsDisconnected) &&
                _transferActions.ConsultCallProceeding == false)
            {
              //if the caller interaction can make a consult call, set the consult button to enabled
              bSetConsultEnabled = _transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.Direct);
            }
            else if (null != _transferActions.ConsultInteraction)
            {
              //if the consult interaction can be connected, set the consult button to enabled
              bSetConsultConnectButtonEnabled = _transferActions.ConsultInteraction.IsValidCapability(InteractionCapabilities.Connect);
            }

            //make sure that the transfer to text is not empty
            if (LookupText.Length == 0)
            {
              bSetConsultEnabled = false;
            }

            // Reconnecting the caller applies only when it allows Connect or Disconnect and is not
            // currently connected.
            if (_transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.Connect) ||
                _transferActions.CallerInteraction.IsValidCapability(InteractionCapabilities.Disconnect))
            {
              //undisconnected - reconnect
              bCanReconnectCaller = !_transferActions.CallerInteraction.IsConnected;
            }
          }

          // The caller box is filled from RemoteName only while it is empty, so a name the user
          // typed is not overwritten here; UpdateRemoteName handles later server-side changes.
          if (_textCaller.Text.Length == 0)
          {
            _strOriginalRemoteName = _transferActions.CallerInteraction.RemoteName;
            _textCaller.Text = _strOriginalRemoteName;
          }

          if (AutocompleteDisabled) bTransferTextNotEmpty = LookupText.Length > 0;
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.UpdateConsultCallActions intc:{}", _transferActions.ConsultInteraction);
      }

      //if all three conditions above are false, consult call should be disabled
      _btMakeConsultCall.Enabled = (bSetConsultEnabled || bSetConsultConnectButtonEnabled || bCanReconnectCaller) || bTransferTextNotEmpty;
    }

    /// <summary>
    /// Clears any previous target before the new lookup, so the old entry cannot be transferred to
    /// while new text is shown. Empty text hides the drop-down and shows the "none selected" hint
    /// when no types are checked. With types checked, it starts an asynchronous StartsWith query.
    /// </summary>
    private void LookupTransferToEntries(string lookupValue)
    {
      try
      {
        if (_transferToEntry != null || _transferNumber != null)
        {
          ResetTransferEntryDetails();
        }

        _lookupEntry = lookupValue.Trim();
        if (_lookupEntry.Length == 0)
        {
          ResetTransferToDropDown();

          // The "none selected" hint is set only when no other hint is showing, so a failure
          // message is not replaced.
          if (AutocompleteDisabled && _errorProvider.GetError(_contactTypesDropDown).Equals(string.Empty))
          {
            string noneChecked = Localization.LoadString("CONTACTYPES_NONESELECTED_TOOLTIP");
            _errorProvider.SetError(_contactTypesDropDown, noneChecked);
          }
          return;
        }

        if (AutocompleteDisabled)
        {
          DisplayDialAsDigitsTransfer(lookupValue);
        }
        else
        {
          LookupEntryProperty[] props = new LookupEntryProperty[] { LookupEntryProperty.DisplayName, LookupEntryProperty.LookupEntryType, LookupEntryProperty.Extension,
                                                                LookupEntryProperty.RoutingTargetUri, LookupEntryProperty.ViewableStatusType };

          if (_peopleManager != null)
          {
            // The untrimmed lookupValue is passed as the user state; GetLookupEntriesCompleted
            // compares it with the current box text to discard stale results.
            _peopleManager.GetLookupEntriesAsync(_contactTypesDropDown.GetCheckedContactTypesList(), props,
              IceLib.People.LookupComparisonType.StartsWith, _lookupEntry, MAX_QUERY_LOOKUPENTRIES, new EventHandler<GetLookupEntriesCompletedEventArgs>(GetLookupEntriesCompleted), lookupValue);
          }
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.LookupTransferToEntries");
      }
    }

    /// <summary>
    /// Stops the user-status and workgroup watches only when a directory entry was selected, clears
    /// both targets, and blanks the panels. The longest-wait timer is stopped in finally, so it
    /// stops even when a step throws.
    /// </summary>
    private void ResetTransferEntryDetails()
    {
      try
      {
        if (_transferToEntry != null)
        {
          StopUsersStatusWatches();
          StopWatchingWorkgroupStats();
        }
        _transferToEntry = null;
        _transferNumber = null;
        UpdateUI();
        PopulateDetailsControls((UserStatus)null, (LookupEntry)null);
        PopulateUserStatusControls(null, null);
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.LookupTransferToEntries");
      }
      finally
      {
        _timerLongestWait.Stop();
      }
    }

    /// <summary>
    /// Marshals to the UI thread, hides the suggestion drop-down if it is shown, and clears any
    /// hint on the contact-type drop-down.
    /// </summary>
    private void ResetTransferToDropDown()
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.always("TransferForm.ResetTransferToDropDown - InvokeRequired");
        this.BeginInvoke(new MethodInvoker(ResetTransferToDropDown));
        return;
      }

      try
      {
        if (_autoCompleteTransferTo.DropDownDisplayed)
        {
          _autoCompleteTransferTo.HideDropDown();
        }

        _errorProvider.SetError(_contactTypesDropDown, string.Empty);
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.ResetTransferToDropDown");
      }
    }

    #region lookup (query/done) callback

    private delegate void GetLookupEntriesCompletedDelegate(object sender, GetLookupEntriesCompletedEventArgs e);
    /// <summary>
    /// Marshals to the UI thread. A result whose user state no longer equals the box text, ignoring
    /// case, is dropped: if "jo" was queried and the box now reads "joh", the drop-down is hidden
    /// and nothing is listed. Otherwise the list is rebuilt with the dial-as-digits item first,
    /// then the matching entries.
    /// </summary>
    private void GetLookupEntriesCompleted(object sender, GetLookupEntriesCompletedEventArgs e)
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("TransferForm.GetLookupEntriesCompleted - InvokeRequired");
        this.BeginInvoke(new GetLookupEntriesCompletedDelegate(GetLookupEntriesCompleted), new object[] { sender, e });
        return;
      }

      using (TraceTopics.Interactions.scope("TransferForm.GetLookupEntriesCompleted"))
      {
        try
        {
          // workaround for search issue;
          String lastLookupValue = (String)e.UserState;
          if (!String.Equals(lastLookupValue, _autoCompleteTransferTo.Text, StringComparison.OrdinalIgnoreCase))
          {
            TraceTopics.Interactions.always("TransferTo text has changed since Lookup issued; return");
            ResetTransferToDropDown();
            _lookupEntryDetails = null;
            return;
          }

          // rebuild the dropdown list:
          _autoCompleteTransferTo.ClearItems();

          // add the 'dial as numbers' entry first.

          TransferPhoneNumber transferNumber = new TransferPhoneNumber(lastLookupValue);

          // The caption uses the trimmed _lookupEntry, while the number itself was built from the
          // untrimmed lastLookupValue.
          transferNumber.DisplayNumber = string.Format(Localization.LoadString("AUTOCOMPLETE_DIAL_AS_DIGITS"), _lookupEntry);

          _autoCompleteTransferTo.AddDigitsEntry(transferNumber.DisplayNumber, transferNumber.Digits, transferNumber);

          // No details, no entry list and an empty list are handled alike: only the dial-as-digits
          // item remains and the hint is cleared.
          if (e.LookupEntriesDetails == null || e.LookupEntriesDetails.LookupEntries == null ||
              (e.LookupEntriesDetails.LookupEntries != null && e.LookupEntriesDetails.LookupEntries.Count == 0))
          {
            TraceTopics.Interactions.note("e.LookupEntriesDetails or e.LookupEntries null");
            _lookupEntryDetails = null;

            _errorProvider.SetError(_contactTypesDropDown, string.Empty);
          }
          else
          {
            if (e.LookupEntriesDetails.MoreEntriesMatched)
            {
              TraceTopics.Interactions.note("e.LookupEntriesDetails.MoreEntriesMatched == TRUE (maxEntries={})", MAX_QUERY_LOOKUPENTRIES);
              string toolTips = Localization.LoadString("AUTOCOMPLETE_MOREENTRIES_TOOLTIP");
              _errorProvider.SetError(_contactTypesDropDown, toolTips);
            }
            else
            {
              _errorProvider.SetError(_contactTypesDropDown, string.Empty);
            }

            TraceTopics.Interactions.verbose("e.LookupEntriesDetails.LookupEntries.Count = {}", e.LookupEntriesDetails.LookupEntries.Count);
            foreach (LookupEntry lkup in e.LookupEntriesDetails.LookupEntries)
            {
              // Entries without an extension are left out, since park, voicemail and number-detail
              // queries all use the extension.
              if (IsEntryValidForAutoComplete(lkup))
              {
                _autoCompleteTransferTo.AddEntry(lkup);
              }
            }
          }

          // re-calc the size of the dropDown display area and display it:
          _autoCompleteTransferTo.RecalcDropDownSize();
          _autoCompleteTransferTo.ShowDropDown(true);

        }
        catch (Exception exc)
        {
          TraceTopics.Interactions.exception(exc, "TransferForm.GetLookupEntriesCompleted()");
        }
      }
    }

    private bool IsEntryValidForAutoComplete(LookupEntry entry)
    {
      return entry != null &&
        String.IsNullOrEmpty(entry.Extension) == false;
    }
    #endregion

    /// <summary>
    /// Joins the items' ToString values with commas and no spaces, so ["101","102"] gives "101,102"
    /// and an empty sequence gives "". If enumeration throws, the part built so far is returned.
    /// </summary>
    private static string FormatDisplayUserStatusArray<TAttributeType>(IEnumerable<TAttributeType> data)
    {
      string ret = string.Empty;

      try
      {
        foreach (TAttributeType member in data)
        {
          if (ret.Length > 0)
          {
            ret += ",";
          }

          ret += member.ToString();
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.FormatDisplayUserStatusArray()");
      }

      return ret;
    }

    private delegate void PopulateDetailsControlsDel(UserStatus status, LookupEntry entry);

    /// <summary>
    /// Marshals to the UI thread. Data is shown only when both the status and the entry are
    /// non-null; otherwise the icon, name and details panel are hidden. Attendant profiles show
    /// their department, workgroups start a statistics watch and return early, and all other types
    /// show extension and department.
    /// </summary>
    public void PopulateDetailsControls(UserStatus status, LookupEntry entry)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new PopulateDetailsControlsDel(PopulateDetailsControls), new object[] { status, entry });
        return;
      }

      bool transferTypeShown = false;
      bool detailsShown = false;
      bool additionalDetailsShown = false;

      bool hasData = ((status != null) && (entry != null)) ? true : false;

      try
      {
        _pbTransferType.Visible = hasData;
        _lbDisplayNameValue.Visible = hasData;
        if (hasData)
        {
          SetTransferTypeImage(entry.LookupEntryType);
          _lbDisplayNameValue.Text = GetDisplayName(entry);

          if (entry.LookupEntryType == LookupEntryType.AttendantProfile)
          {
            // An attendant profile with an empty department leaves transferTypeShown false, so the
            // details panel is hidden further down.
            if (entry.Department.Length > 0)
            {
              transferTypeShown = true;
              _lbDetailsField1Label.Text = _departmentLabel;
              _lbDetailsField1Value.Text = entry.Department;
            }
            else
            {
              _lbDetailsField1Value.Visible =
              _lbDetailsField1Label.Visible = false;
            }
          }

          else if (entry.LookupEntryType == LookupEntryType.Workgroup)
          {

            _panelDetails.Visible = false;

            // The statistics are cleared before the watch starts; the stats panel appears only
            // when WorkgroupStatsEvent delivers data for this workgroup.
            _workgroupsstats = null;
            // Start the watch and wait for the event to progress
            ConnManager.Queue.BeginWorkgroupStatsStartWatch(entry.DisplayName, new WorkgroupStatsEventDelegate(WorkgroupStatsEvent),
              new AsyncCallback(WorkgroupStatsStartCallback), entry.DisplayName);
            return;
          }

          else
          {
            // With extension "1234" and department "Sales", field 1 shows the extension and field
            // 2 the department; with only a department, field 1 shows the department and field 2
            // stays hidden.
            if (entry.Extension.Length > 0 || entry.Department.Length > 0)
            {
              transferTypeShown = true;
              if (entry.Extension.Length > 0)
              {
                _lbDetailsField1Label.Text = _extensionLabel;
                _lbDetailsField1Value.Text = entry.Extension;
                if (entry.Department.Length > 0)
                {
                  additionalDetailsShown = true;
                  _lbDetailsField2Label.Text = _departmentLabel;
                  _lbDetailsField2Value.Text = entry.Department;
                }
              }
              else if (entry.Department.Length > 0)
              {
                _lbDetailsField1Label.Text = _departmentLabel;
                _lbDetailsField1Value.Text = entry.Department;
              }
            }
          }
        }

        // Reached only for non-workgroup entries or no data, so the workgroup stats panel is
        // always hidden on this path.
        _panelWorkgroupStats.Visible = false;

        if (!transferTypeShown && !additionalDetailsShown)
        {
          _panelDetails.Visible = false;
        }
        else
        {
          _panelDetails.Visible = true;
          _lbDetailsField1Value.Visible =
          _lbDetailsField1Label.Visible = transferTypeShown;

          _lbDetailsField2Value.Visible =
          _lbDetailsField2Label.Visible = additionalDetailsShown;
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.PopulateDetailsControls() - LookupEntry");
      }
    }
    /// <summary>
    /// Returns the trimmed DisplayName, or, when it is blank, "First Last" trimmed, then the
    /// trimmed extension. For example, DisplayName " ", FirstName "Ann", LastName "" gives "Ann".
    /// It returns null when nothing usable exists or on an exception, and callers then keep the
    /// current text.
    /// </summary>
    private static string GetDisplayName(LookupEntry entry)
    {
      using (TraceTopics.Interactions.scope())
      {
        if (entry == null || entry.DisplayName == null)
        {
          TraceTopics.Interactions.warning("empty entry param or entry.DisplayName is null; returning null string");
          return null;
        }

        string displayName = string.Empty;
        try
        {
          //this text is also set as the default transferTo text - so attempt to find a valid value
          // for it if other calls fail for this method
          if (string.IsNullOrEmpty(entry.DisplayName.Trim()))
          {
            TraceTopics.Interactions.warning("entry.DisplayName is empty or null and was returned in the LookupEntry (entryId={}); " +
              "attempting to build up a displayName for the transferTo text to be set to", entry.EntryId);
            if (!string.IsNullOrEmpty(entry.FirstName.Trim()) || !string.IsNullOrEmpty(entry.LastName.Trim()))
            {
              TraceTopics.Interactions.warning("...setting transferTo text to the firstName ({}) + lastname ({}) instead", entry.FirstName, entry.LastName);
              displayName = string.Format("{0} {1}", entry.FirstName.Trim(), entry.LastName.Trim()).Trim();
            }
            else if (!string.IsNullOrEmpty(entry.Extension.Trim()))
            {
              TraceTopics.Interactions.warning("...firstName and last name were empty as well; " +
                "setting transferTo text to the extension ({}) instead", entry.Extension);
              displayName = entry.Extension.Trim();
            }
            else
            {
              TraceTopics.Interactions.warning("...extension, firstName and lastName were empty as well; not updating transferTo text");
              return null;
            }
          }
          else
          {
            displayName = entry.DisplayName.Trim();
          }
        }
        catch (Exception exc)
        {
          TraceTopics.Interactions.exception(exc);
          return null;
        }

        return displayName;
      }
    }

    /// <summary>
    /// Not marshaled, so it must run on the UI thread, as it does from LookupEntrySelected. It
    /// shows the dial icon, the number's caption and its digits in field 1, with field 2 hidden.
    /// </summary>
    public void PopulateDetailsControls(TransferPhoneNumber phoneNumber)
    {
      try
      {
        if (phoneNumber == null)
        {
          _pbTransferType.Visible = false;
          _lbDisplayNameValue.Visible = false;
          _panelDetails.Visible = false;
        }
        else
        {
          _pbTransferType.Visible = _lbDisplayNameValue.Visible = true;
          _panelDetails.Visible = true;
          _lbDetailsField1Value.Visible = _lbDetailsField1Label.Visible = true;
          _lbDetailsField2Value.Visible = _lbDetailsField2Label.Visible = false;


          _pbTransferType.Image = ActionIcons.GetImage(eActnType.eDial, eActnSize.e24);
          _lbDisplayNameValue.Text = phoneNumber.DisplayNumber;
          _lbDetailsField1Label.Text = _phoneNumberLabel;
          _lbDetailsField1Value.Text = phoneNumber.Digits;
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.PopulateDetailsControls() - phoneNumber");
      }
    }

    private delegate void PopulateUserStatusControlsDel(UserStatus status, LookupEntry entry);

    /// <summary>
    /// Marshals to the UI thread. The panel is shown only for User entries with a status. The
    /// status icon moves to a localized point depending on whether the user is on the phone, and
    /// the label width and offset come from localized strings. In right-to-left layouts the label
    /// sits to the left of the icon.
    /// </summary>
    private void PopulateUserStatusControls(UserStatus status, LookupEntry entry)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new PopulateUserStatusControlsDel(PopulateUserStatusControls), new object[] { status, entry });
        return;
      }

      try
      {
        if ((status != null) && (entry != null) && (entry.LookupEntryType == LookupEntryType.User))
        {
          _panelStatus.Visible = true;
          _lbUserStatus.Visible = true;
          _pbUserStatus.Visible = true;
          _lbUserStatus.Text = status.StatusMessageDetails.MessageText;
          _pbUserStatus.Image = status.StatusMessageDetails.Icon.ToBitmap();

          if (status.OnPhone)
          {
            _pbOnPhone.Visible = true;
            _pbUserStatus.Location = _ptStatusOnPhone;

            _lbUserStatus.Width = Localization.LoadString("USERSTATUS_WIDTH_ONPHONE").Convert<int>();
            // Left to right, with an icon left of 10 and an offset of 20, the label starts at 30;
            // right to left, with an icon right of 200, a width of 150 and an offset of 20, it
            // starts at 30.
            if (RightToLeft == RightToLeft.Yes) { _lbUserStatus.Left = _pbUserStatus.Right - _lbUserStatus.Width - (Localization.LoadString("USERSTATUS_OFFSET").Convert<int>()); }
            else { _lbUserStatus.Left = _pbUserStatus.Left + Localization.LoadString("USERSTATUS_OFFSET").Convert<int>(); }
          }
          else
          {
            _pbOnPhone.Visible = false;
            _pbUserStatus.Location = _ptStatusOffPhone;

            _lbUserStatus.Width = Localization.LoadString("USERSTATUS_WIDTH_OFFPHONE").Convert<int>();
            if (RightToLeft == RightToLeft.Yes) { _lbUserStatus.Left = _pbUserStatus.Right - _lbUserStatus.Width - (Localization.LoadString("USERSTATUS_OFFSET").Convert<int>()); }
            else { _lbUserStatus.Left = _pbUserStatus.Left + Localization.LoadString("USERSTATUS_OFFSET").Convert<int>(); }
          }
          _pbLoggedIn.Visible = true;
          _lbLoggedIn.Visible = true;
          // A logged-in user shows stations and servers. With stations ["S1"] and servers ["A"]
          // both are combined through STATUS_DISPLAY; with servers only, the server text alone is
          // shown; with stations only, the station list is shown.
          if (status.LoggedIn)
          {
            string stations = FormatDisplayUserStatusArray<string>(status.Stations);
            string mediaServers = string.Format(Localization.LoadString("TRANSFER_IC_SERVER"),
                                                FormatDisplayUserStatusArray<string>(status.ICServers));

            if (status.Stations.Count > 0 && status.ICServers.Count > 0)
            {
              stations = string.Format(Localization.LoadString("STATUS_DISPLAY"), stations, mediaServers);
            }
            else if (status.ICServers.Count > 0)
            {
              stations = mediaServers;
            }

            _lbLoggedIn.Text = stations;
            _pbLoggedIn.Image = Misc.GreenCheck16AsImage;
          }
          else
          {
            _lbLoggedIn.Text = string.Format(Localization.LoadString("TRANSFER_STATUS_NOTLOGGEDIN"));
            _pbLoggedIn.Image = Misc.RedX16AsImage;
          }
        }
        else
        {
          _panelStatus.Visible = false;
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.PopulateUserStatusControls()");
      }
    }

    /// <summary>
    /// The 32-pixel type icons are loaded once when the type is initialized and shared by every
    /// form instance.
    /// </summary>
    private static readonly Image ContactTypesIcons_AttendantProfile32 = ContactTypesIcons.GetImage(ContactTypes.AttendantProfile, ContactTypesSize.size32);
    private static readonly Image ContactTypesIcons_StandAlonePhone32 = ContactTypesIcons.GetImage(ContactTypes.StandAlonePhone, ContactTypesSize.size32);
    private static readonly Image ContactTypesIcons_Station32 = ContactTypesIcons.GetImage(ContactTypes.Station, ContactTypesSize.size32);
    private static readonly Image ContactTypesIcons_StationGroup32 = ContactTypesIcons.GetImage(ContactTypes.StationGroup, ContactTypesSize.size32);
    private static readonly Image ContactTypesIcons_User32 = ContactTypesIcons.GetImage(ContactTypes.User, ContactTypesSize.size32);
    private static readonly Image ContactTypesIcons_Workgroup32 = ContactTypesIcons.GetImage(ContactTypes.Workgroup, ContactTypesSize.size32);

    /// <summary>
    /// Types not listed in the switch leave the picture box with a null image.
    /// </summary>
    private void SetTransferTypeImage(LookupEntryType type)
    {
      try
      {
        Image image = null;

        switch (type)
        {
          case LookupEntryType.AttendantProfile:
            image = ContactTypesIcons_AttendantProfile32;
            break;

          case LookupEntryType.StandAlonePhone:
            image = ContactTypesIcons_StandAlonePhone32;
            break;

          case LookupEntryType.Station:
            image = ContactTypesIcons_Station32;
            break;

          case LookupEntryType.StationGroup:
            image = ContactTypesIcons_StationGroup32;
            break;

          case LookupEntryType.User:
            image = ContactTypesIcons_User32;
            break;

          case LookupEntryType.Workgroup:
            image = ContactTypesIcons_Workgroup32;
            break;
        }

        _pbTransferType.Image = image;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Unless TransferActions reports the consult as transferred, the consult call is disconnected,
    /// then the transfer state is torn down. Operator consoles return focus to the interactions
    /// queue. The watches stop, and the consult window is closed after its handlers are detached,
    /// so its events no longer reach this form.
    /// </summary>
    private void TransferForm_Closed(object sender, System.EventArgs e)
    {
      try
      {
        using (TraceTopics.Interactions.scope("TransferForm.TransferForm_Closed intc:{}", _transferActions.CallerInteraction))
        {
          if (ConnManager.Up && _transferActions != null)
          {
            if (!_transferActions.ConsultTransferred)
            {
              _transferActions.DisconnectConsultCall();
            }

            if (ConnManager.Up && _transferActions != null
                                                               && (null != _transferActions.CallerInteraction))
            {
              _transferActions.DisconnectTransfer();
            }

            if (ConnManager.OperatorConsole)
            {
              //if we are tranferring as an operator, we always
              //want to bring focus back to the queue
              TraceTopics.Interactions.note("TransferForm.TransferForm_Closed setting focus to MyInteractions");
              ClientDockArea.ActivateAllMyInteractions();
            }
          }

          StopUsersStatusWatches();
          StopSessionStatusWatches();

          if (_instanceConsultCallForm != null && !_instanceConsultCallForm.IsDisposed)
          {
            _instanceConsultCallForm.ConsultCallTransferred -= new EventHandler(_instanceConsultCallForm_ConsultCallTransferred);
            _instanceConsultCallForm.ConsultCallCanceled -= new EventHandler(_instanceConsultCallForm_ConsultCallCanceled);
            _instanceConsultCallForm.Close();
            _instanceConsultCallForm = null;
          }
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm_Closed");
      }

      // Outside the try, so the form leaves the map even when the cleanup above throws.
      RemoveFromMap();
    }

    private void TransferForm_Move(object sender, System.EventArgs e)
    {
      // Hides the suggestion drop-down whenever the form moves.
      ResetTransferToDropDown();
    }

    private void _textCaller_TextChanged(object sender, System.EventArgs e)
    {
      // The caller name used by TransferActions follows every edit of the caller box.
      _transferActions.CallerName = _textCaller.Text;
    }

    private void timerLongestWait_Tick(object sender, System.EventArgs e)
    {
      // Ticks once a second (Interval 1000) and refreshes the longest-wait label only while a
      // workgroup entry is selected.
      if ((_transferToEntry != null) && (_transferToEntry.LookupEntryType == LookupEntryType.Workgroup))
        UpdateLongestWaitDisplay();
    }

    /// <summary>
    /// Escape first hides an open drop-down and closes the form only when none is shown. Tab from
    /// the target box moves to Transfer Now when an entry is selected, or turns non-empty text into
    /// a dial-as-digits target. Other keys go to the base handling.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      try
      {
        // Removes the modifier keys currently held, so Shift+Tab is handled as Tab as well.
        Keys ch = keyData & ~Control.ModifierKeys;

        if (ch == Keys.Escape)
        {
          if (_autoCompleteTransferTo.DropDownDisplayed)
          {
            ResetTransferToDropDown();
          }
          else
          {
            Close();
          }
          return true;
        }
        else if (ch == Keys.Tab)
        {
          if (_autoCompleteTransferTo.Focused)
          {
            if (_transferToEntry != null)
            {
              _btTransferNow.Select();
              _btTransferNow.Focus();
              AcceptButton = _btTransferNow;
              return true;
            }

            //for dial as digits
            else if (LookupText.Length > 0)
            {
              DisplayDialAsDigitsTransfer(LookupText);
              return true;
            }
          }
        }
        return base.ProcessDialogKey(keyData);
      }
      catch (Exception ex)
      {
        TraceTopics.Interactions.exception(ex, "FilterDataGrid.ProcessDialogKey");
      }
      return false;
    }

    /// <summary>
    /// Wraps arbitrary text as a number target with the dial-as-digits caption and selects it; the
    /// display-name flag has no effect for numbers, since only the LookupEntry branch reads it.
    /// </summary>
    private void DisplayDialAsDigitsTransfer(string lookupText)
    {
      TransferPhoneNumber transferNumber = new TransferPhoneNumber(lookupText);
      transferNumber.DisplayNumber = string.Format(Localization.LoadString("AUTOCOMPLETE_DIAL_AS_DIGITS"), lookupText);

      LookupEntrySelected(transferNumber, true);
    }

    /// <summary>
    /// The sender is the TransferPhoneNumber built from the typed text. If a single remembered
    /// lookup result matches it by display name or extension, ignoring case, that entry is chosen;
    /// otherwise the text becomes a number target. Lookups stay suppressed until the flag is set
    /// back to true.
    /// </summary>
    private void _autoCompleteTransferTo_TextEnterSelected(object sender, EventArgs e)
    {
      _updateAutoCompleteTimer = false;
      try
      {
        if (sender is TransferPhoneNumber)
        {
          ResetTransferToDropDown();
          TransferPhoneNumber transferNumer = (TransferPhoneNumber)sender;

          if (_lookupEntryDetails != null && _lookupEntryDetails.LookupEntries != null
          && _lookupEntryDetails.LookupEntries.Count == 1)
          {
            string displayNum = transferNumer.Number.Trim();
            if (string.Equals(displayNum, _lookupEntryDetails.LookupEntries[0].DisplayName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(displayNum, _lookupEntryDetails.LookupEntries[0].Extension, StringComparison.OrdinalIgnoreCase))
            {
              LookupEntrySelected(_lookupEntryDetails.LookupEntries[0], false);
              _updateAutoCompleteTimer = true;
              return;
            }
          }
          // 1) returnKey, tabKey,
          // 2) lost focus  (not found)
          // 3) done button pressed  (not found)
          LookupEntrySelected(transferNumer, false);  // search not complete.
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm._autoCompleteTransferTo_TextEnterSelected");
      }
      _updateAutoCompleteTimer = true;
    }

    private void ContactTypesDropDownButton_DropDownClosed(object sender, EventArgs e)
    {
      try
      {
        // Re-checks the selection when the contact-type menu closes, so unchecking every type
        // shows the "none selected" hint at once.
        VerifySelectedContacts(_contactTypesDropDown.GetCheckedContactTypes());
      }
      catch (Exception ex)
      {
        TraceTopics.Interactions.exception(ex, "TransferForm.ContactTypesDropDownButton_DropDownClosed");
      }
    }

    private void VerifySelectedContacts(ContactTypesDropDownControl.ContactTypes selvalues)
    {
      try
      {
        // None shows the "none selected" hint; any other combination clears whatever hint was
        // showing.
        if (selvalues == ContactTypesDropDownControl.ContactTypes.None)
        {
          TraceTopics.Interactions.note("VerifySelectedContacts - no contacts currently selected");
          string noneChecked = Localization.LoadString("CONTACTYPES_NONESELECTED_TOOLTIP");
          _errorProvider.SetError(_contactTypesDropDown, noneChecked);
        }
        else
        {
          _errorProvider.SetError(_contactTypesDropDown, string.Empty);
        }
      }
      catch (Exception ex)
      {
        TraceTopics.Interactions.exception(ex, "TransferForm.VerifySelectedContacts");
      }
    }

    /// <summary>
    /// Null items are ignored. Lookups are suppressed while the chosen item writes its display name
    /// into the box, so that text change does not start a new search and reset the selection.
    /// </summary>
    private void _autoCompleteTransferTo_ItemSelected(object sender, ItemSelectedEventArgs args)
    {
      if (args.AutoCompleteItem == null) return;

      _updateAutoCompleteTimer = false;
      try
      {
        ResetTransferToDropDown();
        LookupEntrySelected(args.AutoCompleteItem, true);
      }
      catch (Exception)
      {
      }
      _updateAutoCompleteTimer = true;
    }

    private delegate void LookupEntrySelectedDel(object entrySelected, bool updateDisplayName);

    /// <summary>
    /// Marshals to the UI thread. Null clears both targets. An entry becomes _transferToEntry, has
    /// its extension queried for park and voicemail, can fill the box with its name, and starts the
    /// user-status watch. A number becomes _transferNumber, is queried and displayed, and stops the
    /// user watches. Both set Transfer Now as the default button.
    /// </summary>
    private void LookupEntrySelected(object entrySelected, bool updateDisplayName)
    {
      try
      {
        if (this.InvokeRequired)
        {
          TraceTopics.Interactions.always("LookupEntrySelected InvokeRequired - invoking");
          BeginInvoke(new LookupEntrySelectedDel(LookupEntrySelected), new object[] { entrySelected, updateDisplayName });
          return;
        }

        if (entrySelected == null)
        {
          TraceTopics.Interactions.always("LookupEntrySelected - entrySelected is NULL");

          _transferToEntry = null;
          _transferNumber = null;
          UpdateUI();
          return;
        }

        if (entrySelected is LookupEntry)
        {
          LookupEntry newEntry = (LookupEntry)entrySelected;

          _transferToEntry = newEntry;
          _transferNumber = null;

          TraceTopics.Interactions.note("LookupEntrySelected - is type LookupEntry _transferToEntry = {}", _transferToEntry.DisplayName);

          // The answer arrives in QueryNumberDetailsCallback, which enables Park and Voicemail for
          // this extension.
          ConnManager.Connection.BeginQueryNumberDetails(new String[] { _transferToEntry.Extension }, new AsyncCallback(QueryNumberDetailsCallback), null);

          // 'only' update the GUI with this name if the propertyType is a name
          if (updateDisplayName)
          {
            //this will return whatever servern info is on file for this entryType.
            TraceTopics.Interactions.note("calling GetDisplayName() to get the DisplayName for entryId={}", newEntry.EntryId);
            string displayName = GetDisplayName(newEntry);
            if (!string.IsNullOrEmpty(displayName))
            {
              _autoCompleteTransferTo.Text = displayName;
            }
          }

          // Watches the entry's StatusUri; the completion handlers then fill the status and
          // details panels for it.
          ChangeUsersStatusWatch(newEntry.StatusUri);

          //set the focus to allow pressing enter to transfer
          _btTransferNow.Focus();
          _btTransferNow.Select();
          AcceptButton = _btTransferNow;

        }
        else if (entrySelected is TransferPhoneNumber)
        {
          _transferToEntry = null;
          _transferNumber = (TransferPhoneNumber)entrySelected;

          TraceTopics.Interactions.note("LookupEntrySelected - is type TransferPhoneNumber _transferNumber = {}", _transferNumber.DisplayNumber);

          ConnManager.Connection.BeginQueryNumberDetails(new String[] { _transferNumber.Number }, new AsyncCallback(QueryNumberDetailsCallback), null);
          PopulateDetailsControls(_transferNumber);
          PopulateUserStatusControls(null, null);

          StopUsersStatusWatches();

          //if the auto complete is disabled, then the user has manually selected a
          //phone number, in which case, we do not want to set focus or clear
          //the user status controls
          if (!AutocompleteDisabled)
          {
            _btTransferNow.Focus();
            _btTransferNow.Select();
          }

          AcceptButton = _btTransferNow;
        }

        UpdateUI();

      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.LookupEntrySelected");
      }
    }

    private void ContactTypesDropDownButton_DropDownOpening(object sender, System.EventArgs e)
    {
      ResetTransferToDropDown();
    }

    #region user profile arbor methods
    /// <summary>
    /// Assigned in the constructor; readonly, so no other method can change it.
    /// </summary>
    private readonly String _profileNamespace = String.Empty;                         // namespace for the key of this user - don't change after release

    /// <summary>
    /// if successful, sets the _selectedContactTypesKeyValue from the userprofile key _selectedContactTypesKey from the _profileNamespace namespace.
    /// </summary>
    private void LoadSelectedContactTypes()
    {
      // Does nothing when the session is not up. When no profile item exists yet, the drop-down's
      // default types are checked instead. The stored value is cast straight to the contact-type
      // flags.
      try
      {
        if (ConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
        {
          ProfileItem item = _profile.GetProfileItem(_profileNamespace, _selectedContactTypesKey);
          if (item != null)
          {
            _selectedContactTypesKeyValue = (ContactTypesDropDownControl.ContactTypes)item.Value;
            _contactTypesDropDown.SetCheckedContactTypes(_selectedContactTypesKeyValue);
            VerifySelectedContacts(_selectedContactTypesKeyValue);
          }
          else
          {
            _contactTypesDropDown.SetDefaultCheckedTypes();
          }
        }
      }
      catch (Exception ex)
      {
        TraceTopics.Interactions.status("TransferForm - SelectedContactTypes not loaded. Error={}", ex.Message);
      }
    }

    ///<summary>
    ///if successful, sets the arbor userprofile properties to the _contactTypesDropDown checkedContactTypes value.
    ///</summary>
    private void SaveSelectedContactTypes()
    {
      // Writes only while the session is up, and flushes asynchronously with no callback, so a
      // failed flush is not reported here.
      try
      {
        if (ConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
        {
          TraceTopics.Interactions.note("TransferForm - Saving SelectedContactTypes to profile");
          _profile.SetProfileItem(_profileNamespace, _selectedContactTypesKey, _contactTypesDropDown.GetCheckedContactTypes());
          _profile.FlushChangesAsync(null, null);
        }
      }
      catch (Exception ex)
      {
        TraceTopics.Interactions.warning("TransferForm SelectedContactTypes not saved!  Error={}", ex.Message);
      }
    }
    #endregion

    /// <summary>
    /// Marshals to the UI thread. With no snapshot the label is blank; when no waiting time is set
    /// it shows the N/A text. Otherwise it shows the time elapsed since the longest wait began, in
    /// DURATION_FORMAT. TimeSpan.Hours is only the hours component, so a 25-hour wait shows as 1
    /// hour.
    /// </summary>
    private void UpdateLongestWaitDisplay()
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("TransferForm.UpdateLongestWaitDisplay InvokeRequired - invoking");
        this.BeginInvoke(new MethodInvoker(UpdateLongestWaitDisplay));
        return;
      }
      if (_workgroupsstats == null)
      {
        _lbLongestWait.Text = string.Empty;
        return;
      }
      if (_workgroupsstats.LongestInteractionWaitingSet == false)
      {
        _lbLongestWait.Text = Localization.LoadString("WORKGROUP_STATS_NA");
      }
      else
      {
        TimeSpan diffdate = DateTime.Now - _workgroupsstats.LongestInteractionWaiting;
        string waitdate = string.Format(DURATION_FORMAT, CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, diffdate.Hours, diffdate.Minutes.ToString("D2"), diffdate.Seconds.ToString("D2"));
        _lbLongestWait.Text = waitdate;
      }
    }

    /// <summary>
    /// Marshals to the UI thread. Events for a workgroup other than the selected entry hide both
    /// panels and are ignored. Negative counts are shown as blank. The longest-wait label is
    /// cleared and the one-second timer started, which fills it on the next tick.
    /// </summary>
    private void WorkgroupStatsEvent(string workgroup, WorkgroupStatsEventArgs args)
    {
      if (this.InvokeRequired)
      {
        TraceTopics.Interactions.verbose("TransferForm.WorkgroupStatsEvent, (workgroup={}) InvokeRequired - invoking", workgroup);
        this.BeginInvoke(new WorkgroupStatsEventDelegate(WorkgroupStatsEvent), new object[] { workgroup, args });
        return;
      }

      try
      {
        if (_transferToEntry == null || !String.Equals(workgroup, _transferToEntry.DisplayName, StringComparison.OrdinalIgnoreCase))
        {
          _panelDetails.Visible = false;
          _panelWorkgroupStats.Visible = false;
          TraceTopics.Interactions.warning("TransferForm.WorkgroupStatsEvent got event for wrong workgroup:{} watchedgroup:{}", workgroup, _transferToEntry.DisplayName);
          return;
        }

        _panelDetails.Visible = false;
        _panelWorkgroupStats.Visible = true;
        TraceTopics.Interactions.verbose("TransferForm.WorkgroupStatsEvent received workgroup stats for {}, updating display: {}", workgroup, args.WorkgroupStats);
        _workgroupsstats = args.WorkgroupStats;

        _lbAgentsLoggedIn.Text = _workgroupsstats.AgentsLoggedIn < 0 ? String.Empty : _workgroupsstats.AgentsLoggedIn.ToString();
        _lbAgentsAvailable.Text = _workgroupsstats.AgentsAvailable < 0 ? String.Empty : _workgroupsstats.AgentsAvailable.ToString();
        _lbInteractionsWaiting.Text = _workgroupsstats.InteractionsWaiting < 0 ? String.Empty : _workgroupsstats.InteractionsWaiting.ToString();
        _lbLongestWait.Text = "";
        _timerLongestWait.Start();
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "The TransferForm has thrown an error determining WorkgroupStats");
      }
    }

    /// <summary>
    /// Records the workgroup name from the async state, so StopWatchingWorkgroupStats can later
    /// stop the same watch.
    /// </summary>
    private void WorkgroupStatsStartCallback(IAsyncResult result)
    {
      using (TraceTopics.Interactions.scope())
      {
        ConnManager.Queue.EndWorkgroupStatsStartWatch(result);
        string workgroup = result.AsyncState as string;
        if (workgroup != null)
        {
          _watchingStats = true;
          _currentWatchedWorkgroupName = workgroup;
        }
        else
        {
          TraceTopics.Interactions.error("Unable to watch status due to incorrect result state: {}", result.AsyncState);
        }
      }
    }

    private void WorkgroupStatsStopCallback(IAsyncResult result)
    {
      using (TraceTopics.Interactions.scope())
      {
        // Once the stop completes, the watch flag and name are cleared, so a second stop request
        // is not sent.
        ConnManager.Queue.EndWorkgroupStatsStopWatch(result);
        _watchingStats = false;
        _currentWatchedWorkgroupName = string.Empty;
      }
    }

    private void StopWatchingWorkgroupStats()
    {
      // A stop is requested only while connected and a watch was recorded; the handler is passed
      // again so the same subscription is removed.
      if (ConnManager.Up && _watchingStats)
      {
        TraceTopics.Interactions.verbose("Stopping Workgroup Stats watch on {}", _currentWatchedWorkgroupName);
        ConnManager.Queue.BeginWorkgroupStatsStopWatch(_currentWatchedWorkgroupName, new WorkgroupStatsEventDelegate(WorkgroupStatsEvent), new AsyncCallback(WorkgroupStatsStopCallback), null);
      }
    }

    /// <summary>
    /// Creates a new list for the signed-in user's own ID, dropping any earlier one. It is called
    /// again when the connection comes back up.
    /// </summary>
    private void StartSessionUsersStatusWatch()
    {
      try
      {
        // Clear out any stale data and create a new list.
        _sessionUserStatusList = new UserStatusList(_peopleManager);

        _sessionUserStatusList.StartWatchingAsync(new String[] { _peopleManager.Session.UserId }, new AsyncCompletedEventHandler(_SessionUserStatusList_StartWatchingCompleted), null);
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "_UserStatusList.StartWatchingAsync failed");
      }
    }

    private static void _SessionUserStatusList_StartWatchingCompleted(object sender, AsyncCompletedEventArgs e)
    {
      try
      {
        if (e.Error != null)
        {
          TraceTopics.Interactions.exception(e.Error, "_UserStatusList.StartWatchingAsync failed");
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "_UserStatusList.StartWatchingAsync failed");
      }
    }

    private void StopSessionStatusWatches()
    {
      try
      {
        TraceTopics.Interactions.note("Stopping the Session Status watch.");

        // Stops the session watch without a completion callback.
        if (_sessionUserStatusList != null)
        {
          _sessionUserStatusList.StopWatchingAsync(null, null);
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "_UserStatusList.StopWatchingAsync failed");
      }
    }

    #region user status watches
    /// <summary>
    /// When a change of the watched user completes without error, the status and details panels are
    /// refreshed from the list for the current entry.
    /// </summary>
    private void _UserStatusList_ChangeWatchedCompleted(object sender, AsyncCompletedEventArgs e)
    {

      try
      {
        if (_userStatusList != null && _transferToEntry != null)
        {
          if (e.Error == null)
          {
            UserStatus status = _userStatusList.GetUserStatus(_transferToEntry.StatusUri);
            PopulateUserStatusControls(status, _transferToEntry);
            PopulateDetailsControls(status, _transferToEntry);
          }
          else
          {
            TraceTopics.Interactions.exception(e.Error, "_UserStatusList.ChangeWatchedAsync failed");
          }
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "_UserStatusList.ChangeWatchedAsync failed");
      }
    }

    private static void _UserStatusList_StopWatchingCompleted(object sender, AsyncCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        TraceTopics.Interactions.exception(e.Error, "_UserStatusList.StopWatchingAsync failed");
      }
    }

    /// <summary>
    /// Once watching starts, the current entry's status is read from the list and both panels are
    /// filled; PopulateDetailsControls shows data only because a status is now available.
    /// </summary>
    private void _UserStatusList_StartWatchingCompleted(object sender, AsyncCompletedEventArgs e)
    {
      try
      {
        if (e.Error == null && _transferToEntry != null && _userStatusList != null)
        {
          UserStatus status = _userStatusList.GetUserStatus(_transferToEntry.StatusUri);
          PopulateUserStatusControls(status, _transferToEntry);
          PopulateDetailsControls(status, _transferToEntry);
        }
        else
        {
          TraceTopics.Interactions.exception(e.Error, "_UserStatusList.StartWatchingAsync failed");
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "_UserStatusList.StartWatchingAsync failed");
      }
    }

    /// <summary>
    /// The fields are set to null after stopping, so the next ChangeUsersStatusWatch creates new
    /// lists instead of changing stopped ones.
    /// </summary>
    private void StopUsersStatusWatches()
    {
      try
      {
        TraceTopics.Interactions.note("Stopping the User Status watch.");
        if (_userStatusList != null)
        {
          _userStatusList.StopWatchingAsync(new AsyncCompletedEventHandler(_UserStatusList_StopWatchingCompleted), null);
          _userStatusList = null;
        }
        if (_filteredStatusMessageList != null)
        {
          _filteredStatusMessageList.StopWatchingAsync(null, null);
          _filteredStatusMessageList = null;
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "_UserStatusList.StopWatchingAsync failed");
      }
    }

    /// <summary>
    /// The first call creates and starts both the user-status list and the status-message list for
    /// this one user; later calls change the watched user on the existing lists. Both watches
    /// always target the same single user.
    /// </summary>
    private void ChangeUsersStatusWatch(String newUserToWatch)
    {
      TraceTopics.Interactions.note("Changing the list of watched users.");

      String[] users = { newUserToWatch };

      try
      {
        if (_userStatusList == null)
        {
          _userStatusList = new UserStatusList(_peopleManager);
          _userStatusList.WatchedObjectsChanged += new EventHandler<WatchedObjectsEventArgs<UserStatusProperty>>(_UserStatusList_WatchedObjectsChanged);
          _userStatusList.StartWatchingAsync(users, new AsyncCompletedEventHandler(_UserStatusList_StartWatchingCompleted), null);
        }
        else
        {
          _userStatusList.ChangeWatchedUsersAsync(users, null, true, new AsyncCompletedEventHandler(_UserStatusList_ChangeWatchedCompleted), null);
        }
        if (_filteredStatusMessageList == null)
        {
          _filteredStatusMessageList = new FilteredStatusMessageList(_peopleManager);
          _filteredStatusMessageList.WatchedObjectsChanged += new EventHandler<FilteredStatusMessageChangedEventArgs>(_FilteredStatusMessageList_WatchedObjectsChanged);
          _filteredStatusMessageList.StartWatchingAsync(users, new AsyncCompletedEventHandler(_FilteredStatusMessageList_StartWatchingCompleted), null);
        }
        else
        {
          _filteredStatusMessageList.ChangeWatchedUsersAsync(users, null, true, new AsyncCompletedEventHandler(_FilteredStatusMessageList_ChangeWatchedCompleted), null);
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "_UserStatusList.ChangedWatchedAsync failed");
      }
    }

    /// <summary>
    /// Only writes each changed user's status messages to the trace; the form's display is not
    /// changed here.
    /// </summary>
    private static void _FilteredStatusMessageList_WatchedObjectsChanged(object sender, FilteredStatusMessageChangedEventArgs e)
    {
      try
      {
        if (e.Changed != null)
        {
          StringBuilder text = new StringBuilder();
          foreach (KeyValuePair<string, ReadOnlyCollection<StatusMessageDetails>> pair in e.Changed)
          {
            text.Append("Status Message List Change for User: ").Append(pair.Key).Append("\r\n");
            ReadOnlyCollection<StatusMessageDetails> userStatusMsgDetails = pair.Value;
            foreach (StatusMessageDetails details in userStatusMsgDetails)
            {
              text.Append(details.MessageText).Append("\r\n");
            }

            text.Append("\r\n");
          }

          TraceTopics.Interactions.note(text.ToString());
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc);
      }
    }

    private static void _FilteredStatusMessageList_StartWatchingCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        TraceTopics.Interactions.exception(e.Error, "Start watching filtered user status messages failed!");
      }
    }

    private static void _FilteredStatusMessageList_ChangeWatchedCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        TraceTopics.Interactions.exception(e.Error, "Change watching filtered user status messages failed!");
      }
    }

    /// <summary>
    /// Forwarded to UpdateUserMonitorList, which marshals to the UI thread.
    /// </summary>
    private void _UserStatusList_WatchedObjectsChanged(object sender, PELMEDEX.IceLib.Connection.WatchedObjectsEventArgs<UserStatusProperty> e)
    {
      UpdateUserMonitorList(e);
    }

    private delegate void UpdateUserMonitorListDel(PELMEDEX.IceLib.Connection.WatchedObjectsEventArgs<PELMEDEX.IceLib.People.UserStatusProperty> objectChanged);

    /// <summary>
    /// Marshals to the UI thread. For each changed user key, the status is read from the list and
    /// the status panel is refreshed against the currently selected entry.
    /// </summary>
    private void UpdateUserMonitorList(PELMEDEX.IceLib.Connection.WatchedObjectsEventArgs<UserStatusProperty> objectChanged)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new UpdateUserMonitorListDel(UpdateUserMonitorList), new object[] { objectChanged });
        return;
      }

      try
      {
        if (objectChanged != null)
        {
          foreach (KeyValuePair<string, ReadOnlyCollection<UserStatusProperty>> pair in objectChanged.Changed)
          {
            UserStatus currentUserStatus = _userStatusList[pair.Key];
            PopulateUserStatusControls(currentUserStatus, _transferToEntry);
          }
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "Error updating the list view.");
      }
    }
    #endregion

    #endregion


    #region peopleManager functions

    /// <summary>
    /// The handlers are stored in fields so that the same delegate instances can be removed later
    /// from the caller, consult and morphed interactions. The connection-state subscription made
    /// here is removed in Dispose.
    /// </summary>
    private void InitializeDelegates()
    {
      _InteractionUpdated = new EventHandler<AttributesEventArgs>(InteractionUpdated);
      _InteractionMorphed = new EventHandler<InteractionEventArgs>(InteractionMorphed);
      _InteractionLostRights = new EventHandler(InteractionLostRights);
      _InteractionDeallocated = new EventHandler(InteractionDeallocated);
      ConnManager.IceLibSession.ConnectionStateChanged += new EventHandler<IceLib.Connection.ConnectionStateChangedEventArgs>(IceLibSession_ConnectionStateChanged);
    }

    private void IceLibSession_ConnectionStateChanged(object sender, IceLib.Connection.ConnectionStateChangedEventArgs e)
    {
      // Up restarts the session watch and, when an entry is selected, its user-status watch. Down
      // closes the form. Other states are ignored.
      switch (e.State)
      {
        case IceLib.Connection.ConnectionState.Up:
          {
            if (!IsDisposed)
            {
              //restart the watches
              StartSessionUsersStatusWatch();
              if (_transferToEntry != null)
                ChangeUsersStatusWatch(_transferToEntry.StatusUri);
            }
          }
          break;
        case IceLib.Connection.ConnectionState.Down:
          if (!IsDisposed)
          {
            Close();
          }
          break;
      }
    }

    // re: interactions
    void InteractionLostRights(object sender, System.EventArgs e)
    {
      // When the consult interaction loses rights, this form's handlers are detached from it. The
      // buttons are refreshed in every case.
      IceLib.Interactions.Interaction intc = sender as IceLib.Interactions.Interaction;
      TraceTopics.Interactions.note("TransferForm.InteractionLostRights intc:{}", intc);
      if (_transferActions.ConsultInteraction != null &&
          intc.InteractionId.Equals(_transferActions.ConsultInteraction.InteractionId))
      {
        try
        {
          _transferActions.ConsultInteraction.AttributesChanged -= _InteractionUpdated;
          _transferActions.ConsultInteraction.Morphed -= _InteractionMorphed;
          _transferActions.ConsultInteraction.LostRights -= _InteractionLostRights;
          _transferActions.ConsultInteraction.Deallocated -= _InteractionDeallocated;
        }
        catch (Exception exc)
        {
          TraceTopics.Interactions.exception(exc, "TransferForm.InteractionLostRights intc:{}", _transferActions.ConsultInteraction);
        }
      }
      UpdateUI();
    }

    // re: interactions
    void InteractionDeallocated(object sender, System.EventArgs e)
    {
      // A deallocated caller interaction closes the form. A deallocated consult interaction has
      // the handlers detached and the buttons refreshed. Other interactions are ignored.
      IceLib.Interactions.Interaction intc = sender as IceLib.Interactions.Interaction;
      TraceTopics.Interactions.note("TransferForm.InteractionDeallocated intc:{}", intc);
      if (_transferActions.CallerInteraction != null &&
          intc.InteractionId.Equals(_transferActions.CallerInteraction.InteractionId))
      {
        Close();
      }
      else if (_transferActions.ConsultInteraction != null &&
               intc.InteractionId.Equals(_transferActions.ConsultInteraction.InteractionId))
      {
        try
        {
          _transferActions.ConsultInteraction.AttributesChanged -= _InteractionUpdated;
          _transferActions.ConsultInteraction.Morphed -= _InteractionMorphed;
          _transferActions.ConsultInteraction.LostRights -= _InteractionLostRights;
          _transferActions.ConsultInteraction.Deallocated -= _InteractionDeallocated;
        }
        catch (Exception exc)
        {
          TraceTopics.Interactions.exception(exc, "TransferForm.InteractionDeallocated intc:{}", _transferActions.ConsultInteraction);
        }
        UpdateUI();
      }
    }

    // re: interactions
    void InteractionUpdated(object sender, AttributesEventArgs e)
    {
      // Only caller updates count. UpdateParkVoicemail is called again with the buttons' current
      // states, so the capability and disconnect checks are re-applied without a new number query.
      // A RemoteName change also refreshes the caller box.
      IceLib.Interactions.Interaction intc = sender as IceLib.Interactions.Interaction;
      TraceTopics.Interactions.note("TransferForm.InteractionUpdated intc:{}", intc);
      if (_transferActions.CallerInteraction != null &&
          intc.InteractionId.Equals(_transferActions.CallerInteraction.InteractionId))
      {
        UpdateUI();
        UpdateParkVoicemail(_btPark.Enabled, _btVoicemail.Enabled);
        if (e.InteractionAttributeNames.Contains(InteractionAttributeName.RemoteName))
        {
          UpdateRemoteName();
        }
      }
    }

    void UpdateRemoteName()
    {
      // Marshals to the UI thread.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new MethodInvoker(UpdateRemoteName));
        return;
      }

      if (!string.Equals(_transferActions.CallerInteraction.RemoteName, _strOriginalRemoteName, StringComparison.OrdinalIgnoreCase))
      {
        _strOriginalRemoteName = _transferActions.CallerInteraction.RemoteName;
        _textCaller.Text = _strOriginalRemoteName;
      }
    }

    // re: interactions
    void InteractionMorphed(object sender, InteractionEventArgs e)
    {
      // When the consult interaction morphs, the handlers are attached to the new interaction and
      // it is watched before they are removed from the old one, so no event falls between the two.
      // A morph of any other interaction is ignored.
      IceLib.Interactions.Interaction oldIntc = sender as IceLib.Interactions.Interaction;
      IceLib.Interactions.Interaction newIntc = e.Interaction;

      if (_transferActions.ConsultInteraction != null &&
          oldIntc.InteractionId.Equals(_transferActions.ConsultInteraction.InteractionId))
      {
        TraceTopics.Interactions.note("TransferForm.InteractionConsultMorphed old:{} new:{}", oldIntc, newIntc);
        try
        {
          newIntc.AttributesChanged += _InteractionUpdated;
          newIntc.Morphed += _InteractionMorphed;
          newIntc.LostRights += _InteractionLostRights;
          newIntc.Deallocated += _InteractionDeallocated;
          newIntc.StartWatching(PELMEDEX.ThinClient.ClientHelpers.IntcHelpers.NecessaryAttributes);
        }
        catch (Exception exc)
        {
          TraceTopics.Interactions.exception(exc, "TransferForm.InteractionMorphed new intc:{}", newIntc);
        }
        try
        {
          oldIntc.AttributesChanged -= _InteractionUpdated;
          oldIntc.Morphed -= _InteractionMorphed;
          oldIntc.LostRights -= _InteractionLostRights;
          oldIntc.Deallocated -= _InteractionDeallocated;
        }
        catch (Exception exc)
        {
          TraceTopics.Interactions.exception(exc, "TransferForm.InteractionMorphed old intc:{}", oldIntc);
        }
        UpdateUI();
      }
    }
    #endregion

    #region people manager (people, contact lists, user status)
    /// <summary>
    /// sets the people manager.
    /// called on update user event because this is where the connection manager gets resent up
    /// </summary>
    private void CreatePeopleManager()
    {
      // Does nothing while disconnected. The manager comes from GetInstance for the current
      // session, so it replaces any earlier one; lookups and status watches use this field.
      try
      {
        if (!ConnManager.Up)
        {
          string context = "TransferForm.CreatePeopleManager - Cannot create people manager, the connection is null";
          TraceTopics.Interactions.always(context);
          return;
        }

        string curr;
        if (_peopleManager == null)
        {
          curr = "TransferForm.CreatePeopleManager - Creating a new  people manager instance";
          TraceTopics.Interactions.always(curr);
        }
        else
        {
          curr = "TransferForm.CreatePeopleManager - Replacing the people manager with a new instance";
          TraceTopics.Interactions.always(curr);
        }

        _peopleManager = PELMEDEX.IceLib.People.PeopleManager.GetInstance(ConnManager.IceLibSession);

        curr = "People manager created";
        TraceTopics.Interactions.always(curr);
      }
      catch (Exception exc)
      {
        TraceTopics.Interactions.exception(exc, "TransferForm.CreatePeopleManager");
      }
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    protected Button _btPark;
    private ImageList _imageList_TransferActions;
    protected Button _btTransferNow;
    protected Button _btVoicemail;
    protected Button _btCancel;
    protected TextBox _textCaller;
    protected Label _labelCaller;
    protected Button _btMakeConsultCall;
    protected GroupBox _seperator;
    protected Label _lbTransfer;

    /// <summary>
    /// Debounce timer for typing in the target box: restarted on each text change, it stops itself
    /// on its first tick.
    /// </summary>
    private System.Windows.Forms.Timer _timerNumberCheck;
    private System.Windows.Forms.Timer _timerLongestWait;
    private ImageList _imageListContactTypes16;

    protected GroupBox groupBox1;
    private CheckBox _cbOverrideCallForwarding;

    private System.ComponentModel.IContainer components;



    #region user status paging static members

    private AutoCompleteTextBox _autoCompleteTransferTo;
    private ContactTypesDropDownControl _contactTypesDropDown;
    private GroupBox _gbDetails;
    private Label label5;
    private Label label6;
    private Label label2;
    private Label label1;
    private Label _lbAgentsAvailable;
    private Label _lbAgentsLoggedIn;
    private Label _lbLongestWait;
    private Label _lbInteractionsWaiting;
    private FlowLayoutPanel _flowLayoutDetailsStatus;
    private Panel _panelDetails;
    private Label _lbDetailsField2Value;
    private Label _lbDetailsField1Value;
    private Label _lbDetailsField2Label;
    private Label _lbDetailsField1Label;
    private Panel _panelStatus;
    private PictureBox _pbLoggedIn;
    private PictureBox _pbUserStatus;
    private PictureBox _pbOnPhone;
    private Label _lbLoggedIn;
    private Label _lbUserStatus;
    private Label _lbDisplayNameValue;
    private PictureBox _pbTransferType;
    private Panel _panelWorkgroupStats;

    /// <summary>
    /// Static map from InteractionId to the open form, shared by all instances; every access locks
    /// its SyncRoot.
    /// </summary>
    private static readonly IDictionary _dictCommonForms = new ListDictionary();
    /// <summary>
    /// Status-icon positions read from localized strings once, at type initialization;
    /// PopulateUserStatusControls places the icon at one point or the other depending on whether
    /// the user is on the phone.
    /// </summary>
    private static readonly Point _ptStatusOffPhone = Localization.LoadString("STATUS_OFFPHONE_POINT").Convert<Point>();
    private static readonly Point _ptStatusOnPhone = Localization.LoadString("STATUS_ONPHONE_POINT").Convert<Point>();
    #endregion

    #region custom designer variables
    /// <summary>
    /// Static lock shared by every form instance; only the consult-form Disposed handler takes it.
    /// </summary>
    private static readonly object _syncRoot = new object();
    #endregion


    /// <summary>
    /// Builds the controls and wires their events: the buttons go to Park, TransferNow, Voicemail,
    /// Close_Click and MakeConsultCall, text changes go to TransferToChanged and
    /// _textCaller_TextChanged, and the form's Load, Closed and Move go to their handlers. Layout
    /// and text come from the resources.
    /// </summary>
    void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferForm));
      this._btPark = new System.Windows.Forms.Button();
      this._imageList_TransferActions = new System.Windows.Forms.ImageList(this.components);
      this._btTransferNow = new System.Windows.Forms.Button();
      this._btVoicemail = new System.Windows.Forms.Button();
      this._btCancel = new System.Windows.Forms.Button();
      this._textCaller = new System.Windows.Forms.TextBox();
      this._btMakeConsultCall = new System.Windows.Forms.Button();
      this._seperator = new System.Windows.Forms.GroupBox();
      this._labelCaller = new System.Windows.Forms.Label();
      this._lbTransfer = new System.Windows.Forms.Label();
      this._timerNumberCheck = new System.Windows.Forms.Timer(this.components);
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this._cbOverrideCallForwarding = new System.Windows.Forms.CheckBox();
      this._gbDetails = new System.Windows.Forms.GroupBox();
      this._lbDisplayNameValue = new System.Windows.Forms.Label();
      this._pbTransferType = new System.Windows.Forms.PictureBox();
      this._panelWorkgroupStats = new System.Windows.Forms.Panel();
      this._lbAgentsAvailable = new System.Windows.Forms.Label();
      this._lbAgentsLoggedIn = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this._lbLongestWait = new System.Windows.Forms.Label();
      this._lbInteractionsWaiting = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this._flowLayoutDetailsStatus = new System.Windows.Forms.FlowLayoutPanel();
      this._panelDetails = new System.Windows.Forms.Panel();
      this._lbDetailsField2Value = new System.Windows.Forms.Label();
      this._lbDetailsField1Value = new System.Windows.Forms.Label();
      this._lbDetailsField2Label = new System.Windows.Forms.Label();
      this._lbDetailsField1Label = new System.Windows.Forms.Label();
      this._panelStatus = new System.Windows.Forms.Panel();
      this._pbLoggedIn = new System.Windows.Forms.PictureBox();
      this._pbUserStatus = new System.Windows.Forms.PictureBox();
      this._pbOnPhone = new System.Windows.Forms.PictureBox();
      this._lbLoggedIn = new System.Windows.Forms.Label();
      this._lbUserStatus = new System.Windows.Forms.Label();
      this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this._timerLongestWait = new System.Windows.Forms.Timer(this.components);
      this._autoCompleteTransferTo = new PELMEDEX.ThinClient.Interactions.AutoCompleteTextBox();
      this._contactTypesDropDown = new PELMEDEX.ThinClient.Interactions.ContactTypesDropDownControl();
      this._gbDetails.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pbTransferType)).BeginInit();
      this._panelWorkgroupStats.SuspendLayout();
      this._flowLayoutDetailsStatus.SuspendLayout();
      this._panelDetails.SuspendLayout();
      this._panelStatus.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pbLoggedIn)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._pbUserStatus)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._pbOnPhone)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // _btPark
      // 
      resources.ApplyResources(this._btPark, "_btPark");
      this._btPark.ImageList = this._imageList_TransferActions;
      this._btPark.Name = "_btPark";
      this._btPark.Click += new System.EventHandler(this.Park);
      // 
      // _imageList_TransferActions
      // 
      this._imageList_TransferActions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList_TransferActions.ImageStream")));
      this._imageList_TransferActions.TransparentColor = global::System.Drawing.Color.Magenta;
      this._imageList_TransferActions.Images.SetKeyName(0, "Transfer24nm.bmp");
      this._imageList_TransferActions.Images.SetKeyName(1, "Park24nm.bmp");
      this._imageList_TransferActions.Images.SetKeyName(2, "Send to Voicemail 24 n m.bmp");
      this._imageList_TransferActions.Images.SetKeyName(3, "Consult24nm.bmp");
      // 
      // _btTransferNow
      // 
      resources.ApplyResources(this._btTransferNow, "_btTransferNow");
      this._btTransferNow.ImageList = this._imageList_TransferActions;
      this._btTransferNow.Name = "_btTransferNow";
      this._btTransferNow.Click += new System.EventHandler(this.TransferNow);
      // 
      // _btVoicemail
      // 
      resources.ApplyResources(this._btVoicemail, "_btVoicemail");
      this._btVoicemail.ImageList = this._imageList_TransferActions;
      this._btVoicemail.Name = "_btVoicemail";
      this._btVoicemail.Click += new System.EventHandler(this.Voicemail);
      // 
      // _btCancel
      // 
      resources.ApplyResources(this._btCancel, "_btCancel");
      this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._btCancel.Name = "_btCancel";
      this._btCancel.Click += new System.EventHandler(this.Close_Click);
      // 
      // _textCaller
      // 
      resources.ApplyResources(this._textCaller, "_textCaller");
      this._textCaller.Name = "_textCaller";
      this._textCaller.TextChanged += new System.EventHandler(this._textCaller_TextChanged);
      // 
      // _btMakeConsultCall
      // 
      resources.ApplyResources(this._btMakeConsultCall, "_btMakeConsultCall");
      this._btMakeConsultCall.ImageList = this._imageList_TransferActions;
      this._btMakeConsultCall.Name = "_btMakeConsultCall";
      this._btMakeConsultCall.Click += new System.EventHandler(this.MakeConsultCall);
      // 
      // _seperator
      // 
      resources.ApplyResources(this._seperator, "_seperator");
      this._seperator.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this._seperator.Name = "_seperator";
      this._seperator.TabStop = false;
      // 
      // _labelCaller
      // 
      resources.ApplyResources(this._labelCaller, "_labelCaller");
      this._labelCaller.Name = "_labelCaller";
      // 
      // _lbTransfer
      // 
      resources.ApplyResources(this._lbTransfer, "_lbTransfer");
      this._lbTransfer.Name = "_lbTransfer";
      // 
      // _timerNumberCheck
      // 
      this._timerNumberCheck.Tick += new System.EventHandler(this.OnTimerNumberCheck);
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // _cbOverrideCallForwarding
      // 
      resources.ApplyResources(this._cbOverrideCallForwarding, "_cbOverrideCallForwarding");
      this._cbOverrideCallForwarding.Name = "_cbOverrideCallForwarding";
      this._cbOverrideCallForwarding.UseVisualStyleBackColor = true;
      // 
      // _gbDetails
      // 
      resources.ApplyResources(this._gbDetails, "_gbDetails");
      this._gbDetails.Controls.Add(this._lbDisplayNameValue);
      this._gbDetails.Controls.Add(this._pbTransferType);
      this._gbDetails.Controls.Add(this._panelWorkgroupStats);
      this._gbDetails.Controls.Add(this._flowLayoutDetailsStatus);
      this._gbDetails.ForeColor = global::System.Drawing.SystemColors.ControlText;
      this._gbDetails.Name = "_gbDetails";
      this._gbDetails.TabStop = false;
      // 
      // _lbDisplayNameValue
      // 
      this._lbDisplayNameValue.AutoEllipsis = true;
      resources.ApplyResources(this._lbDisplayNameValue, "_lbDisplayNameValue");
      this._lbDisplayNameValue.Name = "_lbDisplayNameValue";
      // 
      // _pbTransferType
      // 
      resources.ApplyResources(this._pbTransferType, "_pbTransferType");
      this._pbTransferType.Name = "_pbTransferType";
      this._pbTransferType.TabStop = false;
      // 
      // _panelWorkgroupStats
      // 
      this._panelWorkgroupStats.Controls.Add(this._lbAgentsAvailable);
      this._panelWorkgroupStats.Controls.Add(this._lbAgentsLoggedIn);
      this._panelWorkgroupStats.Controls.Add(this.label6);
      this._panelWorkgroupStats.Controls.Add(this.label5);
      this._panelWorkgroupStats.Controls.Add(this._lbLongestWait);
      this._panelWorkgroupStats.Controls.Add(this._lbInteractionsWaiting);
      this._panelWorkgroupStats.Controls.Add(this.label2);
      this._panelWorkgroupStats.Controls.Add(this.label1);
      resources.ApplyResources(this._panelWorkgroupStats, "_panelWorkgroupStats");
      this._panelWorkgroupStats.Name = "_panelWorkgroupStats";
      // 
      // _lbAgentsAvailable
      // 
      resources.ApplyResources(this._lbAgentsAvailable, "_lbAgentsAvailable");
      this._lbAgentsAvailable.Name = "_lbAgentsAvailable";
      // 
      // _lbAgentsLoggedIn
      // 
      resources.ApplyResources(this._lbAgentsLoggedIn, "_lbAgentsLoggedIn");
      this._lbAgentsLoggedIn.Name = "_lbAgentsLoggedIn";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // _lbLongestWait
      // 
      resources.ApplyResources(this._lbLongestWait, "_lbLongestWait");
      this._lbLongestWait.Name = "_lbLongestWait";
      // 
      // _lbInteractionsWaiting
      // 
      resources.ApplyResources(this._lbInteractionsWaiting, "_lbInteractionsWaiting");
      this._lbInteractionsWaiting.Name = "_lbInteractionsWaiting";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // _flowLayoutDetailsStatus
      // 
      this._flowLayoutDetailsStatus.Controls.Add(this._panelDetails);
      this._flowLayoutDetailsStatus.Controls.Add(this._panelStatus);
      resources.ApplyResources(this._flowLayoutDetailsStatus, "_flowLayoutDetailsStatus");
      this._flowLayoutDetailsStatus.Name = "_flowLayoutDetailsStatus";
      // 
      // _panelDetails
      // 
      this._panelDetails.Controls.Add(this._lbDetailsField2Value);
      this._panelDetails.Controls.Add(this._lbDetailsField1Value);
      this._panelDetails.Controls.Add(this._lbDetailsField2Label);
      this._panelDetails.Controls.Add(this._lbDetailsField1Label);
      resources.ApplyResources(this._panelDetails, "_panelDetails");
      this._panelDetails.Name = "_panelDetails";
      // 
      // _lbDetailsField2Value
      // 
      this._lbDetailsField2Value.AutoEllipsis = true;
      resources.ApplyResources(this._lbDetailsField2Value, "_lbDetailsField2Value");
      this._lbDetailsField2Value.Name = "_lbDetailsField2Value";
      // 
      // _lbDetailsField1Value
      // 
      this._lbDetailsField1Value.AutoEllipsis = true;
      resources.ApplyResources(this._lbDetailsField1Value, "_lbDetailsField1Value");
      this._lbDetailsField1Value.Name = "_lbDetailsField1Value";
      // 
      // _lbDetailsField2Label
      // 
      resources.ApplyResources(this._lbDetailsField2Label, "_lbDetailsField2Label");
      this._lbDetailsField2Label.Name = "_lbDetailsField2Label";
      // 
      // _lbDetailsField1Label
      // 
      resources.ApplyResources(this._lbDetailsField1Label, "_lbDetailsField1Label");
      this._lbDetailsField1Label.Name = "_lbDetailsField1Label";
      // 
      // _panelStatus
      // 
      this._panelStatus.Controls.Add(this._pbLoggedIn);
      this._panelStatus.Controls.Add(this._pbUserStatus);
      this._panelStatus.Controls.Add(this._pbOnPhone);
      this._panelStatus.Controls.Add(this._lbLoggedIn);
      this._panelStatus.Controls.Add(this._lbUserStatus);
      resources.ApplyResources(this._panelStatus, "_panelStatus");
      this._panelStatus.Name = "_panelStatus";
      // 
      // _pbLoggedIn
      // 
      resources.ApplyResources(this._pbLoggedIn, "_pbLoggedIn");
      this._pbLoggedIn.Name = "_pbLoggedIn";
      this._pbLoggedIn.TabStop = false;
      // 
      // _pbUserStatus
      // 
      resources.ApplyResources(this._pbUserStatus, "_pbUserStatus");
      this._pbUserStatus.Name = "_pbUserStatus";
      this._pbUserStatus.TabStop = false;
      // 
      // _pbOnPhone
      // 
      resources.ApplyResources(this._pbOnPhone, "_pbOnPhone");
      this._pbOnPhone.Name = "_pbOnPhone";
      this._pbOnPhone.TabStop = false;
      // 
      // _lbLoggedIn
      // 
      this._lbLoggedIn.AutoEllipsis = true;
      resources.ApplyResources(this._lbLoggedIn, "_lbLoggedIn");
      this._lbLoggedIn.Name = "_lbLoggedIn";
      // 
      // _lbUserStatus
      // 
      this._lbUserStatus.AutoEllipsis = true;
      resources.ApplyResources(this._lbUserStatus, "_lbUserStatus");
      this._lbUserStatus.Name = "_lbUserStatus";
      // 
      // _errorProvider
      // 
      this._errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this._errorProvider.ContainerControl = this;
      // 
      // _timerLongestWait
      // 
      this._timerLongestWait.Interval = 1000;
      this._timerLongestWait.Tick += new System.EventHandler(this.timerLongestWait_Tick);
      // 
      // _autoCompleteTransferTo
      // 
      resources.ApplyResources(this._autoCompleteTransferTo, "_autoCompleteTransferTo");
      this._autoCompleteTransferTo.Name = "_autoCompleteTransferTo";
      this._autoCompleteTransferTo.TextChanged += new System.EventHandler(this.TransferToChanged);
      // 
      // _contactTypesDropDown
      // 
      resources.ApplyResources(this._contactTypesDropDown, "_contactTypesDropDown");
      this._contactTypesDropDown.Name = "_contactTypesDropDown";
      // 
      // TransferForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this._autoCompleteTransferTo);
      this.Controls.Add(this._contactTypesDropDown);
      this.Controls.Add(this._gbDetails);
      this.Controls.Add(this._cbOverrideCallForwarding);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this._lbTransfer);
      this.Controls.Add(this._labelCaller);
      this.Controls.Add(this._textCaller);
      this.Controls.Add(this._seperator);
      this.Controls.Add(this._btMakeConsultCall);
      this.Controls.Add(this._btCancel);
      this.Controls.Add(this._btVoicemail);
      this.Controls.Add(this._btTransferNow);
      this.Controls.Add(this._btPark);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TransferForm";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.TransferForm_Load);
      this.Closed += new System.EventHandler(this.TransferForm_Closed);
      this.Move += new System.EventHandler(this.TransferForm_Move);
      this._gbDetails.ResumeLayout(false);
      this._gbDetails.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pbTransferType)).EndInit();
      this._panelWorkgroupStats.ResumeLayout(false);
      this._panelWorkgroupStats.PerformLayout();
      this._flowLayoutDetailsStatus.ResumeLayout(false);
      this._panelDetails.ResumeLayout(false);
      this._panelDetails.PerformLayout();
      this._panelStatus.ResumeLayout(false);
      this._panelStatus.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pbLoggedIn)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._pbUserStatus)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._pbOnPhone)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region eventHandlers

    #region event handlers - variables
    /// <summary>
    /// Cached handler instances created in InitializeDelegates; subscriptions and removals on
    /// interactions must use these fields so the removals match.
    /// </summary>
    private EventHandler _InteractionDeallocated;
    private EventHandler _InteractionLostRights;
    private EventHandler<InteractionEventArgs> _InteractionMorphed;
    private EventHandler<AttributesEventArgs> _InteractionUpdated;
    #endregion

    #endregion
  }
}
