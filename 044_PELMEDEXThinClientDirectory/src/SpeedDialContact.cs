/*
 * Shows one directory contact as a WinForms tile in a speed dial grid, with a name link, on-phone
 * and status icons, and an image for the primary number. The owning control calls
 * UpdateForDirectoryRow, which caches the entry, status and display name, hands the contact to the
 * actions and calls UpdateUI. UpdateUI and UpdateDisplayName do nothing until OnLoad has set the
 * loaded flag. Mouse-downs on every child go to ProcessMouseDown, which opens a context menu or
 * starts drag tracking; clicks run the first enabled action and double-clicks run the dial action.
 * Gaining or losing focus toggles the highlight and raises ContactSelected or ContactUnselected,
 * and navigation keys are forwarded to the owning SpeedDialControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Data;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;
using PELMEDEX.Client.Common.UI;
// using PELMEDEX.Client.Common.UI.Directory;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Common.ClientProperties;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ClientLib;
// using PELMEDEX.ThinClient.ClientLib.Framework;  // binds nothing in the tree
// using PELMEDEX.ThinClient.ClientLib.Interactions;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PluginSocket;  // binds nothing in the tree
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Status;

namespace PELMEDEX.ThinClient.Directory {
    /// <summary>
    /// A single contact entry shown in the speed dial control.
    /// </summary>
    public class SpeedDialContact : System.Windows.Forms.UserControl {

        #region Private Fields

        /// <summary>
        /// Image showing the primary number's dial action type; it is reassigned only when the
        /// default number or the primary designation changes.
        /// </summary>
        private System.Windows.Forms.PictureBox numberToDial;
        /// <summary>
        /// Shows the shared on-phone image while the user is on the phone; empty otherwise.
        /// </summary>
        private System.Windows.Forms.PictureBox onThePhone;
        /// <summary>
        /// Status icon built from the current status details; hidden when no status is shown.
        /// </summary>
        private System.Windows.Forms.PictureBox icStatus;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Bordered panel that holds every child control; its back colour changes with focus.
        /// </summary>
        private System.Windows.Forms.Panel panelBorder;
        /// <summary>
        /// Shows the full or clipped display name; it is only a clickable link while the primary
        /// action is enabled.
        /// </summary>
        private System.Windows.Forms.LinkLabel displayName;
        /// <summary>
        /// Receives focus whenever the tile is entered, so that activating the button runs the
        /// first enabled action.
        /// </summary>
        private System.Windows.Forms.Button dummyFocusButton;

        #endregion

        #region Events & Delegates

        /// <summary>
        /// Events with data for the ContactSelected event.
        /// </summary>
        /// <param name="ContactControl">The SpeedDialContact control that was selected.</param>
        public delegate void ContactDelegate( SpeedDialContact ContactControl );
        /// <summary>
        /// Backing delegates for the two selection events; they are invoked only through
        /// FireContactSelected and FireContactUnselected, which log handler exceptions.
        /// </summary>
        private ContactDelegate m_contactSelected;
        private ContactDelegate m_contactUnselected;

        /// <summary>
        /// This event is fired when this contact control is selected.
        /// </summary>
        public event ContactDelegate ContactSelected {
            // Synchronized on an instance accessor locks the instance, so concurrent subscribe and
            // unsubscribe calls cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_contactSelected += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_contactSelected -= value; }
        }

        /// <summary>
        /// This event is fired when this contact control is unselected.
        /// </summary>
        public event ContactDelegate ContactUnselected {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_contactUnselected += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_contactUnselected -= value; }
        }

        /// <summary>
        /// ImageToUse arrives holding the default dial image, or null, and each handler may replace
        /// it. Because the parameter is by ref, every handler in the invocation list sees the value
        /// left by the previous one.
        /// </summary>
        public delegate void SpeedDialImageDelegate(SpeedDialContact ContactControl, ref Image ImageToUse);
        /// <summary>
        /// Static, so one subscription applies to every contact tile.
        /// </summary>
        private static SpeedDialImageDelegate s_speedDialImage;
        /// <summary>
        /// This event is fired each time an image is needed for the primary number.  
        /// </summary>
        /// <remarks>To change the image in the dial button, set the second argument to
        /// any Image you wish.  </remarks>
        public static event SpeedDialImageDelegate SpeedDialImage {
            // Synchronized on a static accessor locks on the type rather than on an instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { s_speedDialImage += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { s_speedDialImage -= value; }
        }

        #endregion

        #region Private Static Fields
        /// <summary>
        /// Loaded once by the static constructor and shared by every tile; only the on-phone image
        /// is ever displayed.
        /// </summary>
        private static Image s_imgOnPhone = null;
        private static Image s_imgOffPhone = null;
        /// <summary>
        /// Ellipsis text and clipped-name format string, both loaded once. The format is applied
        /// with the truncated name as argument 0 and the ellipsis as argument 1.
        /// </summary>
        private static string s_ellipsis = string.Empty;
        private static string s_speedDialClipped = string.Empty;
        /// <summary>
        /// Guards the lazy creation of s_exemplar so that concurrent callers get a single instance.
        /// </summary>
        private static readonly object syncRoot = new object();
        private static SpeedDialContact s_exemplar = null;
        /// <summary>
        /// A single drag handler shared by all tiles; each left mouse-down passes it the current
        /// entry and directory.
        /// </summary>
        private static ContactEntryDragDropHandler s_dragDropHandler = new ContactEntryDragDropHandler();
        #endregion

        #region Private Fields
        /// <summary>
        /// Owning control passed to the public constructor. It is null for the exemplar, which
        /// turns key forwarding, drag and screen-point forwarding into no-ops.
        /// </summary>
        private SpeedDialControl m_parent;
        /// <summary>
        /// True only after the public constructor hooks the child handlers, so Dispose unhooks them
        /// only when they were hooked.
        /// </summary>
        private bool m_bEventHandlersHooked;
        private Interaction m_interaction = null;
        /// <summary>
        /// Available label widths, recomputed on every resize. The operator value stops before the
        /// on-phone icon; the other runs to the tile's right edge.
        /// </summary>
        private int m_displayNameWidthForOperatorConsole;
        private int m_displayNameWidthForNonOperatorConsole;
        private ContactEntry m_entry = null;
        private UserStatus m_status = null;
        private StatusMessageDetails m_statusDetails = null;
        /// <summary>
        /// Set in OnLoad. Until then UpdateUI and UpdateDisplayName return at once, because
        /// measuring text needs a created control.
        /// </summary>
        private bool m_bBeenLoaded = false;
        /// <summary>
        /// Last status id, on-phone state, primary designation and default number that were
        /// applied. UpdateUI compares against them to skip rebuilding images that have not changed.
        /// </summary>
        private string m_UpdateUI_lastStatusKey = null;
        private ContactPrimaryNumberDesignation m_lastPrimaryNo = ContactPrimaryNumberDesignation.None;
        private DirectoryPhoneNumber m_lastDefaultNo = null;
        private bool m_lastOnPhoneState = false;        
        /// <summary>
        /// Index 0 holds the primary action: the transfer action in the operator console, the dial
        /// action otherwise. Its Enabled value decides whether the name shows as a link.
        /// </summary>
        private ActionList m_actionArray = new ActionList();
        #endregion
        #region Public Properties And Methods

        /// <summary>
        /// Runs once before the first tile is created, so the images and strings are shared rather
        /// than loaded per tile.
        /// </summary>
        static SpeedDialContact() {
            s_imgOnPhone = InteractionIcons.GetImage( eIntcType.eCall, eIntcState.eConnected, eIntcSize.e16 );
            s_imgOffPhone = InteractionIcons.GetImage( eIntcType.eCall, eIntcState.eDisconnected, eIntcSize.e16 );
            s_ellipsis = Localization.LoadString( "ELLIPSIS" );
            s_speedDialClipped = Localization.LoadString( "SPEED_DIAL_ENTRY_WITH_ELLIPSIS" );
        }

        /// <summary>
        /// The exemplar SpeedDialContact.
        /// </summary>
        public static SpeedDialContact Exemplar {
            // Creates the exemplar on first use through the private constructor, under syncRoot,
            // and returns the same instance afterwards. It has no parent, no hooked handlers and
            // no actions.
            get {
                SpeedDialContact returnValue;
                lock( SpeedDialContact.syncRoot ) {
                    if ( s_exemplar == null ) {
                        s_exemplar = new SpeedDialContact();
                    }
                    returnValue = SpeedDialContact.s_exemplar;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// This constructor exists only for initial set-up (e.g., drag and drop registration).
        /// </summary>
        private SpeedDialContact() {
            // Only the designer layout is built; the action list stays empty and no handlers are
            // hooked.
            InitializeComponent();
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public SpeedDialContact( SpeedDialControl OwningSpeedDialControl, int InitialWidth ) {
            // Every later path that touches m_parent, such as the tooltip and the menu, needs it
            // to be set.
            if ( OwningSpeedDialControl == null ) {
                throw new System.ArgumentNullException( "OwningSpeedDialControl", "The speed dial control cannot be null." );
            }
            m_parent = OwningSpeedDialControl;

            // Required for Win Form Designer support
            InitializeComponent();

            // hook up the mouse handlers of the child controls
            onThePhone.MouseDown += new System.Windows.Forms.MouseEventHandler(onThePhone_MouseDown);
            onThePhone.DoubleClick += new System.EventHandler(this.onThePhone_DoubleClick);
            icStatus.MouseDown +=new System.Windows.Forms.MouseEventHandler(icStatus_MouseDown);
            icStatus.DoubleClick += new System.EventHandler(this.icStatus_DoubleClick);
            numberToDial.MouseDown += new System.Windows.Forms.MouseEventHandler(numberToDial_MouseDown);
            numberToDial.DoubleClick += new System.EventHandler(this.numberToDial_DoubleClick);
            displayName.MouseDown += new System.Windows.Forms.MouseEventHandler(displayName_MouseDown);
            displayName.LinkClicked +=new System.Windows.Forms.LinkLabelLinkClickedEventHandler(displayName_LinkClicked);
            displayName.DoubleClick += new System.EventHandler(this.displayName_DoubleClick);
            panelBorder.MouseDown += new System.Windows.Forms.MouseEventHandler(panelBorder_MouseDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SpeedDialContact_MouseDown);
            m_bEventHandlersHooked = true;

            // Width is set before CalculateUIElements because both label widths are derived from
            // it.
            this.Width = InitialWidth;
            CalculateUIElements();
            // In the operator console the transfer action goes in first and so becomes the primary
            // action.
            if (ConnManager.OperatorConsole)
            {
                m_transferAction = new TransferDefaultAction();
                m_actionArray.Add(m_transferAction);
            }

            // Created in both modes so that double-clicks can always dial, even though it joins
            // the action list only outside the operator console.
            m_dialDefaultWithConfirmAction = new DialDefaultWithConfirmAction();

            // The dial action will be the primary action if we are not
            // in the operator console.  Add it as the default primary action.
            if( !ConnManager.OperatorConsole ) {
                m_actionArray.Add( m_dialDefaultWithConfirmAction );
            }

            // One of the two branches above always adds an action, so index 0 exists. When its
            // Enabled value changes, the link state of the name is refreshed.
            m_actionArray[0].EnabledChanged += new EventHandler( PrimaryAction_EnabledChanged );
            // UpdateDisplayName marks the link as visited exactly when an action is available, so
            // available links draw in this colour.
            displayName.VisitedLinkColor = SystemColors.ActiveCaption;
        }

        /// <summary>
        /// Handles key presses only for the two message codes checked below. The parent first tries
        /// to jump to the next contact whose name starts with the pressed character; if it does,
        /// the key is consumed. Arrow, Home and End keys move the selection, and any other key is
        /// offered to the DirectoryPage. Keys nobody handles fall through to base. For example,
        /// Down calls SelectContactInNextRow and returns true, so the base class does not also move
        /// focus.
        /// </summary>
        protected override bool ProcessCmdKey( ref Message msg, Keys keyData ) {
            if ( m_parent != null ) {
                if ( msg.Msg == 0x0100 || msg.Msg == 0x0104 ) {
                    bool keyProcessed = true;

                    // If none of our special keys are used...
                    if ( !m_parent.SelectNextContactForFirstChar( keyData ) ) {
                        switch ( keyData ) {
                            case Keys.Down:
                                m_parent.SelectContactInNextRow();
                                break;
                            case Keys.Up:
                                m_parent.SelectContactInPreviousRow();
                                break;
                            case Keys.Home:
                                m_parent.SelectFirstContact();
                                break;
                            case Keys.End:
                                m_parent.SelectLastContact();
                                break;
                            case Keys.Right:
                                m_parent.SelectNextContact();
                                break;
                            case Keys.Left:
                                m_parent.SelectPreviousContact();
                                break;
                            default:
                                keyProcessed = false;
                                // Pass the key to the dir control to be processed.
                                if ( m_parent != null ) {
                                    DirectoryPage directoryControl = m_parent.ParentDirectoryPage;
                                    if ( directoryControl != null ) {
                                        keyProcessed = directoryControl.ProcessActionKey( keyData );
                                    }
                                }
                                break;
                        }
                    }

                    // Returning true stops further processing of the key by WinForms.
                    if( keyProcessed ) {
                        return true;
                    }
                }
            }
            return base.ProcessCmdKey( ref msg, keyData );
        }

        /// <summary>
        /// Get the interaction that was set via SetInteraction.
        /// </summary>
        public Interaction CurrentInteraction {
            get { 
                return m_interaction; 
            }
        }

        /// <summary>
        /// This method should be used instead of the SetInteraction method on super classes
        /// and contained classes.  
        /// </summary>
        public void SetInteractionAndQueue(Interaction interaction, string scopedQueueName) {
            // Skips work when neither value changed, so a repeated call does not re-measure the
            // name.
            if( m_interaction == interaction && m_scopedQueueName == scopedQueueName ) {
                return;
            }
            m_interaction = interaction;
            m_scopedQueueName = scopedQueueName;
            // Only the operator console creates the transfer action, so outside it this step is
            // skipped.
            if (m_transferAction != null)
                m_transferAction.SetInteractionAndQueue(interaction, scopedQueueName);
            // Uses the label's current width as the limit rather than either precomputed width.
            this.UpdateDisplayName();
        }

        /// <summary>
        /// Derives both label widths from the current layout and keeps 4 pixels of margin. A result
        /// under 10 is replaced with 100: for example, a width of 50 with the label at 40 gives 6,
        /// which becomes 100.
        /// </summary>
        private void CalculateUIElements() {
            m_displayNameWidthForNonOperatorConsole = this.Width - displayName.Left - 4;
            if( m_displayNameWidthForNonOperatorConsole < 10 ) {
                m_displayNameWidthForNonOperatorConsole = 100;
            }

            m_displayNameWidthForOperatorConsole = onThePhone.Location.X - displayName.Location.X - 4;
            if( m_displayNameWidthForOperatorConsole < 10 ) {
                m_displayNameWidthForOperatorConsole = 100;
            }
        }

        /// <summary>
        /// Widths are recalculated before UpdateUI so that clipping uses the new size.
        /// </summary>
        protected override void OnSizeChanged( EventArgs e ) {
            base.OnSizeChanged ( e );
            CalculateUIElements();
            this.UpdateUI();
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// The EntryId for this SpeedDialContact.  Usually used when access to the 
        /// underlying ContactEntry cannot be obtained (e.g., during first load).
        /// </summary>
        public string EntryId {
            // Empty string rather than null when no entry has been set.
            get {
                if( m_entry == null ) {
                    return string.Empty;
                }
                return m_entry.EntryId;
            }
        }
        #endregion

        #region Public/Private Methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {

            // When disposing is false, only base.Dispose runs.
            if( disposing ) {
                using ( ScopeTrace traceScope = TraceTopics.Directory.scope( "SpeedDialContact.Dispose" ) ) {
                    try {
                        // If we don't unregister our handlers, the Desktop form will not go away until
                        // the display settings change (which could be never).
                        if( m_bEventHandlersHooked ) {
                            TraceTopics.Directory.verbose( "Clearing event handlers." );
                            this.onThePhone.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.onThePhone_MouseDown);
                            this.onThePhone.DoubleClick -= new System.EventHandler(this.onThePhone_DoubleClick);
                            this.icStatus.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.icStatus_MouseDown);
                            this.icStatus.DoubleClick -= new System.EventHandler(this.icStatus_DoubleClick);
                            this.numberToDial.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.numberToDial_MouseDown);
                            this.numberToDial.DoubleClick -= new System.EventHandler(this.numberToDial_DoubleClick);
                            this.displayName.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.displayName_MouseDown);
                            this.displayName.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.displayName_LinkClicked);
                            this.displayName.DoubleClick -= new System.EventHandler(this.displayName_DoubleClick);
                            this.panelBorder.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.panelBorder_MouseDown);
                            this.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.SpeedDialContact_MouseDown);

                            // m_actionArray may be null or empty
                            if (m_actionArray != null && m_actionArray.Count > 0) {
                                m_actionArray[0].EnabledChanged -= new EventHandler( PrimaryAction_EnabledChanged );
                            }
                            TraceTopics.Directory.verbose( "Done clearing event handlers." );
                            m_bEventHandlersHooked = false;
                        }

                        // Designer components are released after the handlers are unhooked.
                        if( components != null ) {
                            components.Dispose();
                        }
                    }
                    catch( Exception x ) {
                        // Logged rather than rethrown, so base.Dispose below still runs.
                        TraceTopics.Directory.exception( x, "Exception caught disposing speed dial contact control." );
                    }
                    finally {
                        TraceTopics.Directory.verbose( "Calling base.Dispose(disposing={})", disposing );
                    }
                }
            }

            // Call the base class to release any resources.
            base.Dispose( disposing );
        }

        /// <summary>
        /// This contact entry object.
        /// </summary>
        public ContactEntry ContactEntry {
            get {
                return m_entry;
            }
        }

        /// <summary>
        /// Update the display state (name, statues, etc.) of the speed dial contact
        /// control based on the given directory row.
        /// </summary>
        /// <param name="directoryRow"></param>
        public void UpdateForDirectoryRow( DirectoryDataSet.DirectoryRow directoryRow ) {
            // Throws for a null row and for rows that are deleted or detached.
            if( directoryRow == null ) {
                throw new System.ArgumentNullException( "directoryRow", "Cannot set the DirectoryRow on a speed dial contact to null." );
            }
            if( directoryRow.RowState == DataRowState.Deleted || directoryRow.RowState == DataRowState.Detached ) {
                throw new System.ArgumentException( "The data row cannot be deleted.", "directoryRow" );
            }

            // The 'as' cast leaves m_entry null when the row holds no ContactEntry; the display
            // name then becomes empty and no number image is set.
            m_entry = directoryRow.ContactEntryObject as ContactEntry;

            // Status is cleared on every update and is read back only when the data set carries
            // status and the row has a user id. Otherwise m_statusDetails keeps its old value, but
            // UpdateUI ignores it while m_status is null.
            this.m_status = null;
            if( m_parent.WatchedDirectoryDataSet.HasStatus && !string.IsNullOrEmpty( directoryRow.UserId ) ) {
                try {
                    this.m_status = directoryRow.UserStatusObject as UserStatus;
                    m_statusDetails = null;
                    StatusMessageTextWithImageCellData statusData = directoryRow.StatusStatus as StatusMessageTextWithImageCellData;
                    if ( statusData != null ) {
                        m_statusDetails = statusData.StatusMessageDetails;
                    }
                }
                catch {
                    TraceTopics.Directory.note( "Attempt to retrieve status from DirectoryRow failed." );
                }
            }

            // The untruncated name; UpdateDisplayName clips a copy of it for the label.
            m_displayName = (m_entry != null) ? m_entry.GetDisplayableIdentifier() : string.Empty;

            // Both actions are given the new contact before UpdateUI so that the link state
            // reflects them.
            if (m_transferAction != null)
                m_transferAction.Contact = m_entry;

            if (m_dialDefaultWithConfirmAction != null)
                m_dialDefaultWithConfirmAction.Contact = m_entry;

            this.UpdateUI();
        }

        private string m_displayName = string.Empty;
        public string DisplayName {
            get {
                return m_displayName;
            }
        }

        /// <summary>
        /// The flag is set before UpdateUI, because UpdateUI returns early without it.
        /// </summary>
        protected override void OnLoad( EventArgs e ) {
            base.OnLoad ( e );
            m_bBeenLoaded = true;
            this.UpdateUI();
        }

        /// <summary>
        /// Update any items on the UI.
        /// </summary>
        public void UpdateUI() {
            // Refreshes the icons, the name and the number image from the cached state. Every step
            // is wrapped so that a failure only logs.
            try {
                if( !m_bBeenLoaded ) {
                    return;
                }

                bool operatorConsole = false;
                // The flag below becomes true only when a status exists and ConnManager.Up is
                // true. It decides whether the icons are shown and which name width applies.
                if( m_status != null && ConnManager.Up ) {
                    // The image is reassigned only when the on-phone state flips. On the phone
                    // gets the shared image; off the phone gets none.
                    if( m_status.OnPhone != m_lastOnPhoneState ) {
                        m_lastOnPhoneState = m_status.OnPhone;
                        onThePhone.Image = (m_status.OnPhone ? s_imgOnPhone : null);
                    }

                    if( m_statusDetails != null && m_statusDetails.Id != m_UpdateUI_lastStatusKey ) {
                        m_UpdateUI_lastStatusKey = m_statusDetails.Id;
                        // A new bitmap is created only when the status id differs from the last
                        // one applied.
                        icStatus.Image = m_statusDetails.Icon.ToBitmap();
                    }
                        
                    operatorConsole = true;
                }
                int MaxLength;
                // Without status the icons are cleared and the caches reset, so the next status is
                // applied in full even if it matches the old one.
                if( !operatorConsole ) {
                    onThePhone.Image = null;
                    icStatus.Image = null;
                    m_UpdateUI_lastStatusKey = null;
                    m_lastOnPhoneState = false;
                    MaxLength = m_displayNameWidthForNonOperatorConsole;
                }
                else {
                    MaxLength = m_displayNameWidthForOperatorConsole;
                }
                UpdateDisplayName( MaxLength );
                onThePhone.Visible = operatorConsole;
                icStatus.Visible = operatorConsole;

                // The number image is rebuilt on the first pass, or when the default number's
                // property or the primary designation changes. Otherwise the current image stays.
                if( m_entry != null ) {
                    System.Drawing.Image imageToUse = null;
                    DirectoryPhoneNumber defaultNo = m_entry.GetDefaultPhoneNumber();
                    if( m_lastDefaultNo == null || 
                        m_lastDefaultNo.ContactProperty != defaultNo.ContactProperty ||
                        m_lastPrimaryNo != m_entry.PrimaryNumberDesignation ) {

                        m_lastDefaultNo = defaultNo;
                        m_lastPrimaryNo = m_entry.PrimaryNumberDesignation;
                        // With no primary designation the default image is null, unless a
                        // SpeedDialImage handler supplies one.
                        if( m_entry.PrimaryNumberDesignation != ContactPrimaryNumberDesignation.None ) {
                            imageToUse = 
                                ActionIcons.GetImage( ContainedDirectoryControl.GetDialActionTypeForPrimaryNumberValue( m_entry.PrimaryNumberDesignation ), eActnSize.e16 );
                        }
                        // Handler exceptions are logged and the image chosen so far is still
                        // applied.
                        if( s_speedDialImage != null ) {
                            try {
                                s_speedDialImage( this, ref imageToUse );
                            }
                            catch( Exception x ) {
                                TraceTopics.Directory.exception( x, "Exception running SpeedDialImage event" );
                            }
                        }
                        numberToDial.Image = imageToUse;
                    }
                }

                // Raising the event again lets listeners of a selected tile see the refreshed
                // contact.
                if( m_bIsSelected ) {
                    this.FireContactSelected();
                }
            }
            catch( Exception x ) {
                TraceTopics.Directory.exception( x, "Exception caught in UpdateForContact" );
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpeedDialContact));
            this.numberToDial = new System.Windows.Forms.PictureBox();
            this.onThePhone = new System.Windows.Forms.PictureBox();
            this.icStatus = new System.Windows.Forms.PictureBox();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.displayName = new System.Windows.Forms.LinkLabel();
            this.dummyFocusButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numberToDial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.onThePhone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icStatus)).BeginInit();
            this.panelBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // numberToDial
            // 
            resources.ApplyResources(this.numberToDial, "numberToDial");
            this.numberToDial.Name = "numberToDial";
            this.numberToDial.TabStop = false;
            // 
            // onThePhone
            // 
            resources.ApplyResources(this.onThePhone, "onThePhone");
            this.onThePhone.Name = "onThePhone";
            this.onThePhone.TabStop = false;
            this.onThePhone.MouseLeave += MouseLeaveStatusObject;
            this.onThePhone.MouseHover += MouseHoverStatusObject;
            // 
            // icStatus
            // 
            resources.ApplyResources(this.icStatus, "icStatus");
            this.icStatus.Name = "icStatus";
            this.icStatus.TabStop = false;
            this.icStatus.MouseLeave += MouseLeaveStatusObject;
            this.icStatus.MouseHover += MouseHoverStatusObject;
            // 
            // panelBorder
            // 
            this.panelBorder.BackColor = System.Drawing.SystemColors.Control;
            this.panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBorder.Controls.Add(this.displayName);
            this.panelBorder.Controls.Add(this.numberToDial);
            this.panelBorder.Controls.Add(this.onThePhone);
            this.panelBorder.Controls.Add(this.icStatus);
            this.panelBorder.Controls.Add(this.dummyFocusButton);
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.Name = "panelBorder";
            // 
            // displayName
            // 
            resources.ApplyResources(this.displayName, "displayName");
            this.displayName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.displayName.Name = "displayName";
            this.displayName.TabStop = true;
            // 
            // dummyFocusButton
            // 
            resources.ApplyResources(this.dummyFocusButton, "dummyFocusButton");
            this.dummyFocusButton.Name = "dummyFocusButton";
            this.dummyFocusButton.Click += dummyButtonClick;
            // 
            // SpeedDialContact
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelBorder);
            this.Name = "SpeedDialContact";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.numberToDial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.onThePhone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icStatus)).EndInit();
            this.panelBorder.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Walks up the Parent chain and returns the nearest SpeedDialControl ancestor, or null. It
        /// is found by layout, not taken from m_parent.
        /// </summary>
        private SpeedDialControl ParentSpeedDial {
            get {
                for ( Control ctlParent = Parent; ctlParent != null; ctlParent = ctlParent.Parent ) {
                    if ( ctlParent is SpeedDialControl ) {
                        return ctlParent as SpeedDialControl;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Focuses the tile first, which raises OnEnter and selects it. A right button opens the
        /// speed dial menu at the cursor for this contact. A left button starts drag tracking with
        /// a link effect, which needs the owner, its ContactDirectory and an entry.
        /// </summary>
        void ProcessMouseDown( object sender, MouseEventArgs e ) {
            Focus();
            if ( e.Button == MouseButtons.Right ) {
                SpeedDialControl speedDial = this.ParentSpeedDial;
                if ( speedDial != null ) {
                    ContactEntry contact = this.ContactEntry;
                    if ( contact != null ) {
                        speedDial.Menu.SelectedContact = ContactEntry;
                        // Cursor.Position is in screen coordinates, so it is converted to this
                        // tile's client coordinates for Menu.Show.
                        speedDial.Menu.Show( this, PointToClient( new Point( Cursor.Position.X, Cursor.Position.Y ) ) );
                    }
                }
            } else if ( e.Button == MouseButtons.Left && sender is Control ) {
                if (m_parent != null && m_parent.ContactDirectory != null && ContactEntry != null) {
                    s_dragDropHandler.StartTrackingMouseDown(
                        new ContactEntryDragInfo(ContactEntry, m_parent.ContactDirectory),
                        sender as Control, e, 
                        DragDropEffects.Link);
                }

            }
        }

        /// <summary>
        /// Every child MouseDown handler forwards to ProcessMouseDown with its own control as the
        /// sender.
        /// </summary>
        private void onThePhone_MouseDown( object sender, MouseEventArgs e ) {
            ProcessMouseDown( sender, e );
        }

        private void icStatus_MouseDown(object sender, MouseEventArgs e) {
            ProcessMouseDown( sender, e );
        }

        private void numberToDial_MouseDown( object sender, MouseEventArgs e ) {
            ProcessMouseDown( sender, e );
        }

        // Send the screen location to the parent, in case they want to use it.
        protected override void OnMouseDown(MouseEventArgs e) {
            if( m_parent != null ) {
                // e.X and e.Y are client coordinates; they are converted to a screen point for the
                // parent.
                m_parent.ProcessScreenPtMouseDown( PointToScreen( new Point( e.X, e.Y ) ) );
            }
        }

        /// <summary>
        /// Exceptions from handlers are logged so that UpdateUI and focus handling continue. A
        /// throwing handler still stops the handlers after it in the invocation list.
        /// </summary>
        private void FireContactSelected() {
            if( m_contactSelected != null ) {
                try {
                    m_contactSelected( this );
                }
                catch( Exception x ) {
                    TraceTopics.Directory.exception( x, "Exception caught firing ContactSelected event." );
                }
            }
        }
        private void FireContactUnselected() {
            if( m_contactUnselected != null ) {
                try {
                    m_contactUnselected( this );
                }
                catch( Exception x ) {
                    TraceTopics.Directory.exception( x, "Exception caught firing ContactUnselected event." );
                }
            }
        }

        /// <summary>
        /// Highlights the tile, moves focus to the hidden button and raises ContactSelected.
        /// </summary>
        protected override void OnEnter(EventArgs e) {
            base.OnEnter (e);
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            panelBorder.BackColor = System.Drawing.SystemColors.ControlDark;           
            // Focus moves to the dummy button so that keyboard activation of the button reaches
            // dummyButtonClick.
            this.dummyFocusButton.Focus();
            m_bIsSelected = true;
            this.FireContactSelected();
        }

        /// <summary>
        /// Restores the normal colours and raises ContactUnselected.
        /// </summary>
        protected override void OnLeave(EventArgs e) {
            base.OnLeave (e);
            this.BackColor = System.Drawing.SystemColors.Control;
            panelBorder.BackColor = System.Drawing.SystemColors.Control;
            m_bIsSelected = false;
            FireContactUnselected();
        }

        /// <summary>
        /// Set by OnEnter and cleared by OnLeave; UpdateUI reads it to decide whether to raise
        /// ContactSelected again.
        /// </summary>
        private bool m_bIsSelected = false;
        public bool IsSelected {
            get {
                return m_bIsSelected;
            }
        }

        private void displayName_MouseDown( object sender, MouseEventArgs e ) {
            ProcessMouseDown( sender, e );

        }

        private void displayName_LinkClicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e ) {
            using ( ScopeTrace ts = TraceTopics.Directory.scope( "displayName_LinkClicked" ) ) {
                if( e.Button != MouseButtons.Right ) {
                    try {
                        // This causes the dialing action to happen a little later than it
                        // does when you double-click.  We use BeginInvoke so that the
                        // mouse handling gets run first.  The mouse handling shows the
                        // Context menu on a right-click.  But, if we do not call BeginInvoke,
                        // the dial action dialog is shown FIRST and then the context menu is
                        // displayed.
                        TraceTopics.Directory.note( "Calling PrimeForm.Form.BeginInvoke to call PerformDisplayNameClick." );
                        // The action is queued on PrimeForm.Form's thread and runs later through
                        // PerformDisplayNameClick.
                        PrimeForm.Form.BeginInvoke( new MethodInvoker( PerformDisplayNameClick ), null );
                    }
                    catch( Exception x ) {
                        TraceTopics.Directory.exception( x, "Exception caught in displayName_LinkClicked handling." );
                    }
                }
            }
        }

        /// <summary>
        /// Runs the first enabled action in the list and then refocuses the tile. Exceptions are
        /// logged inside the trace scope.
        /// </summary>
        private void PerformDisplayNameClick() {
            using ( ScopeTrace ts = TraceTopics.Directory.scope( "PerformDisplayNameClick" ) ) {
                try {
                    TraceTopics.Directory.note( "Performing the first enabled action." );
                    m_actionArray.PerformFirstEnabledAction();
                    TraceTopics.Directory.note( "Setting focus back to ourselves." );
                    Focus();
                }
                catch( Exception x ) {
                    TraceTopics.Directory.exception( x, "Exception caught in PerformDisplayNameClick handling." );
                }
            }
        }

        /// <summary>
        /// Same as PerformDisplayNameClick but without tracing; it is reached when the focused
        /// dummy button is activated.
        /// </summary>
        private void dummyButtonClick( object sender, EventArgs e ) {
            m_actionArray.PerformFirstEnabledAction();
            Focus();
        }

        /// <summary>
        /// Created on the first hover, owned by the containing form and reused after that; leaving
        /// an icon only hides it.
        /// </summary>
        StatusHoverForm _hoverform;
        private void MouseLeaveStatusObject( Object sender, EventArgs e ) {
            if( _hoverform != null ) {
                _hoverform.Hide();
            }
        }
        private void MouseHoverStatusObject( Object sender, EventArgs e ) {
            if( _hoverform == null ) {
                _hoverform = new StatusHoverForm();
                _hoverform.Owner = FindForm();
            }
            // With no status there is nothing to show, so the form is hidden.
            if( m_status == null ) {
                _hoverform.Hide();
                return;
            }
            _hoverform.SetStatus( m_status );
            // Right-aligns the form with the tile and places it 2 pixels below the tile. For
            // example, Left 100, Width 200 and a form width of 150 give a left of 150. Left and
            // Top are in parent coordinates, so the parent converts the point to screen
            // coordinates.
            int _left = this.Left + this.Width - _hoverform.Width;
            int _top = this.Top + this.Height + 2;
            Point p = this.Parent.PointToScreen( new Point( _left, _top ) );
            _hoverform.UpdatePosition( p );
        }

        /// <summary>
        /// Measures the text's drawn extent with MeasureCharacterRanges inside a 1000 by 1000 box.
        /// It returns the right edge plus one, truncated; for example, a right edge of 87.4 returns
        /// 88.
        /// </summary>
        private int MeasureDisplayStringWidth( Graphics graphics, string text, Font font ) {
            StringFormat format = new StringFormat();
            RectangleF rect = new RectangleF( 0, 0, 1000, 1000 );
            CharacterRange[] ranges = { new CharacterRange( 0, text.Length ) };

            Region[] regions = new Region[1];

            format.SetMeasurableCharacterRanges( ranges );

            regions = graphics.MeasureCharacterRanges( text, font, rect, format );
            rect = regions[0].GetBounds( graphics );

            return (int)(rect.Right + 1.0f);
        }
        #endregion

        /// <summary>
        /// Queue name most recently given to SetInteractionAndQueue; compared there to skip
        /// repeated calls.
        /// </summary>
        private string m_scopedQueueName = "";
        private delegate void UpdateDisplayNameDelegate(int MaxWidth);
        /// <summary>
        /// Uses the label's current width as the limit.
        /// </summary>
        private void UpdateDisplayName() {
            UpdateDisplayName(displayName.Width);
        }
        /// <summary>
        /// Inputs from the last layout. The name is re-measured only when the client rectangle, the
        /// name or the width limit changes.
        /// </summary>
        private string m_UpdateDisplayName_lastDisplayNameString = null;
        private Rectangle m_UpdateDisplayName_lastClientRectangle = Rectangle.Empty;
        private int m_UpdateDisplayName_lastMaxWidth = -1;
        /// <summary>
        /// Clips the name to MaxWidth, then sets the link state. When called from another thread,
        /// the call is re-posted to the UI thread with the same width.
        /// </summary>
        private void UpdateDisplayName( int MaxWidth ) {
            // Get out of here if we're not ready yet.
            if( !m_bBeenLoaded ) {
                return;
            }
            if (this.InvokeRequired) {
                this.BeginInvoke(new UpdateDisplayNameDelegate(UpdateDisplayName), new object[] { MaxWidth });
                return;
            }

            // Only make the displayName a link if there's an action behind it.
            // This also covers the case where a "click" causes the directory
            // to disconnect.  In this case, the display name should not be a link.

            bool bActionIsAvailable = (ActionAvailable && ConnManager.Up);

            // Short-circuit the whole thing if nothing has changed (e.g., Status changes).
            if( this.ClientRectangle != m_UpdateDisplayName_lastClientRectangle ||
                m_displayName != m_UpdateDisplayName_lastDisplayNameString || 
                MaxWidth != m_UpdateDisplayName_lastMaxWidth ) {

                m_UpdateDisplayName_lastClientRectangle = this.ClientRectangle;
                m_UpdateDisplayName_lastDisplayNameString = m_displayName;
                m_UpdateDisplayName_lastMaxWidth = MaxWidth;
                Graphics g = null;
                try {
                    g = this.CreateGraphics();
                    SizeF stringSize =
                        g.MeasureString( m_displayName, displayName.Font );
                    // When the name is too wide, the tooltip shows the full name. The loop then
                    // removes one character at a time and re-formats with the ellipsis until the
                    // text fits. If every character is removed, only the formatted ellipsis is
                    // left.
                    if( (int)stringSize.Width >= MaxWidth ) {

                        m_parent.ToolTip.SetToolTip( displayName, m_displayName );

                        string truncatedText = m_displayName;
                        string viewText = m_displayName;
                        while( truncatedText.Length > 0 &&
                            (int)g.MeasureString( viewText.TrimEnd( new char[] { } ), displayName.Font ).Width >= MaxWidth ) {
                            truncatedText = truncatedText.Substring( 0, truncatedText.Length - 1 );
                            viewText = string.Format( s_speedDialClipped, truncatedText, s_ellipsis );
                        }
                        displayName.Text = viewText;
                    }
                    else {
                        // The name fits, so the tooltip is cleared and the full name is shown.
                        m_parent.ToolTip.SetToolTip( displayName, string.Empty );
                        displayName.Text = m_displayName;
                    }
                }
                catch( Exception x ) {
                    TraceTopics.Directory.exception( x, "Exception caught updating the display name." );
                }
                finally {
                    // The Graphics object is released even when measuring throws.
                    if( g != null ) {
                        g.Dispose();
                    }
                }
                displayName.TabStop = false;
            }

            // Makes the whole label text the link area when an action is available; otherwise the
            // link area is emptied and underlining is disabled.
            displayName.LinkVisited = bActionIsAvailable;
            if( bActionIsAvailable ) {
                displayName.LinkBehavior = System.Windows.Forms.LinkBehavior.SystemDefault;
                displayName.LinkArea = new LinkArea(0, displayName.Text.Length);
            }
            else {
                displayName.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
                displayName.LinkArea = new LinkArea(0, 0);
            }
        }

        /// <summary>
        /// Checks only the action at index 0, the primary action, not any later entries.
        /// </summary>
        public bool ActionAvailable {
            get {
                return (m_actionArray != null && m_actionArray.Count > 0 && m_actionArray[0].Enabled);
            }
        }

        #region Double-Click Handler for Default Dial Action


        /// <summary>
        /// The speed dial ("dial only") action.  Only added to the action array for the
        /// non-operator console case.
        /// </summary>
        private DialDefaultWithConfirmAction m_dialDefaultWithConfirmAction;

        /// <summary>
        /// Transfer action; it exists only in the operator console, so it is null elsewhere and its
        /// calls are skipped.
        /// </summary>
        ValidInteractionAction m_transferAction;

        private void onThePhone_DoubleClick( object sender, EventArgs e ) {
            PerformDialDefaultAction();
        }

        private void icStatus_DoubleClick( object sender, EventArgs e ) {
            PerformDialDefaultAction();
        }

        private void numberToDial_DoubleClick( object sender, EventArgs e ) {
            PerformDialDefaultAction();
        }

        private void displayName_DoubleClick( object sender, EventArgs e ) {
            PerformDialDefaultAction();
        }

        /// <summary>
        /// Dials the default number with the dial check suppressed. The finally block resets the
        /// flag even when PerformAction throws, so later dials through other paths are checked
        /// again.
        /// </summary>
        private void PerformDialDefaultAction() {
            if( m_dialDefaultWithConfirmAction != null ) {
                try {
                    m_dialDefaultWithConfirmAction.SuppressDialCheck = true;
                    m_dialDefaultWithConfirmAction.PerformAction();
                }
                catch( Exception x ) {
                    TraceTopics.Directory.exception( x, "Exception caught trying to dial default number." );
                }
                finally {
                    m_dialDefaultWithConfirmAction.SuppressDialCheck = false;
                }
            }
        }

        /// <summary>
        /// The panel and the tile itself also route MouseDown to ProcessMouseDown, so the tile's
        /// border area behaves like its children.
        /// </summary>
        private void panelBorder_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            ProcessMouseDown( sender, e );
        }

        private void SpeedDialContact_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ProcessMouseDown(sender, e);
        }
        #endregion

        #region Actions support

        /// <summary>
        /// Refreshes the link state of the name whenever the primary action is enabled or disabled.
        /// </summary>
        private void PrimaryAction_EnabledChanged( object sender, EventArgs e ) {
            UpdateDisplayName();
        }

        #endregion
    }
}
