/*
 * Lets an agent type a problem description for an interaction, send it as a help request, and then
 * read supervisor replies in a drop-down below the description. One dialog per interaction ID is
 * kept in a static dictionary. ShowCommonForm reuses a live dialog, or creates an IceLib
 * interaction for the same ID and builds a new one. The constructor hooks that interaction's
 * attribute, morph, rights and deallocation events and starts watching it. Those events for the
 * same interaction, or a close while disconnect isn't possible, run ShutdownBusiness, which
 * unhooks everything and drops the dictionary entry. Any other close only hides the dialog, so the
 * agent can send again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions.Assistance;

namespace PELMEDEX.ThinClient.Interactions
{
    public class RequestHelp : Form
    {
        Button                 _btOK;
        Button                 _btCancel;
        Label                  _lbDescription;
        TextBox                _textDescription;
        /// <summary>
        /// Thin-client view of the interaction, used for attributes, the help request and its ID;
        /// ShutdownBusiness sets it to null, and that null is what makes a repeated shutdown return
        /// early.
        /// </summary>
        Interaction            _interaction;
        /// <summary>
        /// IceLib view of the same interaction, whose events and capabilities drive CanSendRequest
        /// and the close decision; set to null on shutdown, so CanSendRequest is false afterwards.
        /// </summary>
        PELMEDEX.IceLib.Interactions.Interaction       _IceLibInteraction;
        /// <summary>
        /// Set once any supervisor reply says it will help and never cleared, so from then on
        /// CanSendRequest stays false and no further request can be sent.
        /// </summary>
        bool                   _SupervisorAccepted;
        Label                  ProblemLabel;
        Label                  ResponseLabel;
        Label                  ResponseLine;
        Button                 CloseButton;
        ImageList              ImageList;

        /// <summary>
        /// Full designer height, captured before SetInitialHeight shrinks the form;
        /// DrawResponseRegion restores it when the reply area first appears.
        /// </summary>
        private int _heightAfterResponse;
        /// <summary>
        /// Every description sent from this dialog, newest first, each with a timestamp; the whole
        /// text is written to the "Problem Description" attribute on each send.
        /// </summary>
        private string _problemDescription = String.Empty;

        private System.ComponentModel.IContainer components;
        private SupervisorResponseComboBox responseComboBox;
        private TextBox ResponseTextBox;

        /// <summary>
        /// Reply listener created on the first successful send and reused for later sends; unhooked
        /// and set to null in ShutdownBusiness.
        /// </summary>
        AgentHelpResponse response;

        /// <summary>
        /// Keeps track of shared RequestHelp dialogs
        /// </summary>
        private static ListDictionary _dictCommonForms = new ListDictionary();

        /// <summary>
        /// The handler delegates are kept in fields so ShutdownBusiness can remove the same
        /// instances it added.
        /// </summary>
        EventHandler<AttributesEventArgs>  _InteractionUpdated;
        EventHandler<InteractionEventArgs> _InteractionMorphed;
        EventHandler                       _InteractionLostRights;
        EventHandler                       _InteractionDeallocated;

        private RequestHelp( Interaction interaction, PELMEDEX.IceLib.Interactions.Interaction iceLibInteraction )
        {
            using (ScopeTrace ts = TraceTopics.Interactions.scope( "RequestHelp.RequestHelp" ))
            {
                InitializeComponent();
                // Height must be read after InitializeComponent has applied the resource layout
                // and before SetInitialHeight changes it.
                this._heightAfterResponse = Height;
                SetInitialHeight();
                try
                {
                    _interaction = interaction;
                    _IceLibInteraction = iceLibInteraction;

                    _InteractionUpdated    = new EventHandler<AttributesEventArgs>( _IceLibInteractionUpdated );
                    _InteractionMorphed    = new EventHandler<InteractionEventArgs>( _IceLibInteractionMorphed );
                    _InteractionLostRights = new EventHandler( _IceLibInteractionLostRights );
                    _InteractionDeallocated = new EventHandler( _IceLibInteractionDeallocated );

                    // The monitor and recorder count attributes, together with whatever
                    // AddNecessaryAttributes returns, form the list that StartWatching is given.
                    string[] attrs = IntcHelpers.AddNecessaryAttributes( new string[] { "Eic_MonitorsCombinedCount", 
                                                                                        "Eic_RecordersCombinedCount" } );

                    _IceLibInteraction.AttributesChanged += _InteractionUpdated;
                    _IceLibInteraction.LostRights        += _InteractionLostRights;
                    _IceLibInteraction.Morphed           += _InteractionMorphed;
                    _IceLibInteraction.Deallocated       += _InteractionDeallocated; 
                    _IceLibInteraction.StartWatching( attrs );
                }
                catch ( Exception e )
                {
                    // The failure is traced and rethrown, so ShowCommonForm never stores a dialog
                    // whose watch failed to start.
                    TraceTopics.Interactions.exception( e, "Failed to start interaction watch" );
                    throw;
                }

                // The dialog is already visible and has focus in the description box when the
                // constructor returns.
                Show();
                _textDescription.Focus();
            }
        }

        /// <summary>
        /// Null is ignored. The lock is also taken by ShutdownBusiness, so a lookup, a creation and
        /// an insertion can't interleave with a removal.
        /// </summary>
        public static void ShowCommonForm( Interaction intc )
        {
            using (ScopeTrace ts = TraceTopics.Interactions.scope( "RequestHelp.ShowCommonForm" ))
            {
                if ( intc == null )
                {
                    return;
                }
            
                lock ( _dictCommonForms.SyncRoot )
                {
                    // A live dialog for this ID is brought forward and nothing new is built.
                    if ( ! ShowCommonFormInternal( intc.ID ) )
                    {
                        PELMEDEX.IceLib.Interactions.Interaction iceLibIntc = null;

                        try
                        {
                            InteractionsManager         iMgr = InteractionsManager.GetInstance(ConnManager.IceLibSession);
                            InteractionId               id   = new PELMEDEX.IceLib.Interactions.InteractionId( intc.ID );
                            // Any failure to create the IceLib interaction is traced and leaves
                            // iceLibIntc null, so no dialog appears.
                            iceLibIntc = iMgr.CreateInteraction( id );
                        }
                        catch ( Exception e )
                        {
                            TraceTopics.Interactions.exception( e );
                            iceLibIntc = null;
                        }
                    
                        if ( iceLibIntc != null )
                        {
                            RequestHelp form = new RequestHelp( intc, iceLibIntc );
                            // Keyed by the thin-client ID; this overwrites any entry whose form
                            // was disposed, which ShowCommonFormInternal reports as absent.
                            _dictCommonForms[ intc.ID ] = form;
                            form.Show();
                        }
                    }
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// _btOK is the AcceptButton and _btCancel the CancelButton, so Enter and Esc reach their
        /// Click handlers. Image keys 0 and 1 come from the resource image stream.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RequestHelp ) );
            this._btOK = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this._lbDescription = new System.Windows.Forms.Label();
            this._textDescription = new System.Windows.Forms.TextBox();
            this.ProblemLabel = new System.Windows.Forms.Label();
            this.ResponseLabel = new System.Windows.Forms.Label();
            this.ResponseLine = new System.Windows.Forms.Label();
            this.ImageList = new System.Windows.Forms.ImageList( this.components );
            this.CloseButton = new System.Windows.Forms.Button();
            this.ResponseTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _btOK
            // 
            this._btOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources( this._btOK, "_btOK" );
            this._btOK.Name = "_btOK";
            this._btOK.Click += new System.EventHandler( this._btOK_Click );
            // 
            // _btCancel
            // 
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources( this._btCancel, "_btCancel" );
            this._btCancel.Name = "_btCancel";
            this._btCancel.Click += new System.EventHandler( this._btCancel_Click );
            // 
            // _lbDescription
            // 
            resources.ApplyResources( this._lbDescription, "_lbDescription" );
            this._lbDescription.Name = "_lbDescription";
            // 
            // _textDescription
            // 
            resources.ApplyResources( this._textDescription, "_textDescription" );
            this._textDescription.Name = "_textDescription";
            this._textDescription.TextChanged += new System.EventHandler( this._textDescription_TextChanged );
            // 
            // ProblemLabel
            // 
            this.ProblemLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources( this.ProblemLabel, "ProblemLabel" );
            this.ProblemLabel.Name = "ProblemLabel";
            // 
            // ResponseLabel
            // 
            resources.ApplyResources( this.ResponseLabel, "ResponseLabel" );
            this.ResponseLabel.Name = "ResponseLabel";
            // 
            // ResponseLine
            // 
            this.ResponseLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources( this.ResponseLine, "ResponseLine" );
            this.ResponseLine.Name = "ResponseLine";
            // 
            // ImageList
            // 
            this.ImageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "ImageList.ImageStream" ) ) );
            this.ImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageList.Images.SetKeyName( 0, "" );
            this.ImageList.Images.SetKeyName( 1, "" );
            // 
            // CloseButton
            // 
            resources.ApplyResources( this.CloseButton, "CloseButton" );
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Click += new System.EventHandler( this.CloseButton_Click );
            // 
            // ResponseTextBox
            // 
            resources.ApplyResources( this.ResponseTextBox, "ResponseTextBox" );
            this.ResponseTextBox.Name = "ResponseTextBox";
            this.ResponseTextBox.ReadOnly = true;
            // 
            // RequestHelp
            // 
            this.AcceptButton = this._btOK;
            resources.ApplyResources( this, "$this" );
            this.CancelButton = this._btCancel;
            this.Controls.Add( this._textDescription );
            this.Controls.Add( this.ResponseTextBox );
            this.Controls.Add( this.CloseButton );
            this.Controls.Add( this.ResponseLabel );
            this.Controls.Add( this._lbDescription );
            this.Controls.Add( this.ResponseLine );
            this.Controls.Add( this.ProblemLabel );
            this.Controls.Add( this._btCancel );
            this.Controls.Add( this._btOK );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RequestHelp";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler( this.RequestHelp_Load );
            this.Closing += new System.ComponentModel.CancelEventHandler( this.RequestHelp_Closing );
            this.ResumeLayout( false );
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Returns true only when an entry exists for the ID and its form isn't disposed. A
        /// disposed entry stays in the dictionary and false is returned.
        /// </summary>
        private static bool ShowCommonFormInternal( long intId )
        {
            if ( _dictCommonForms.Contains( intId ) )
            {
                RequestHelp form = _dictCommonForms[ intId ] as RequestHelp;
                if ( form != null && ! form.IsDisposed )
                {
                    form.Activate();
                    form.Show();
                    return true;
                }
            }

            return false;
        }

        private void SetInitialHeight()
        {
            // Border height is the outer height minus the client height. For example, Height 400
            // and ClientSize.Height 370 give 30.
            int nocientWindowBorders = Height - ClientSize.Height;
            int maxPossibleHeight = nocientWindowBorders + this.ResponseLabel.Top - 1;
            // The height runs to the bottom of OK plus a margin equal to the gap between the text
            // box and OK. Take a 30 border, OK at Top 150 with Height 25, and a text box ending at
            // 130. That gives 30+150+25+20=225.
            int nondynamicHeight =
                nocientWindowBorders + this._btOK.Top + this._btOK.Height + (this._btOK.Top - (this._textDescription.Top + this._textDescription.Height));
            // The result is capped just above ResponseLabel so the reply area stays hidden. With
            // ResponseLabel.Top 200, the cap is 229, so 225 is used.
            this.Height =  (nondynamicHeight < maxPossibleHeight) ? nondynamicHeight : maxPossibleHeight;
        }

        private bool CanSendRequest()
        {
            // Builds a helper only to satisfy the ref overload.
            IntcHelpers intcHelper = new PELMEDEX.ThinClient.ClientHelpers.IntcHelpers( ConnManager.Interactions );
            return( CanSendRequest( ref intcHelper ) );
        }

        private bool CanSendRequest( ref IntcHelpers intcHelper )
        {
            // All of these must hold: a non-blank description, a live connection, a
            // still-connected IceLib interaction, no supervisor acceptance yet, and the EnterQueue
            // capability.
            return ( ( _textDescription.Text.Trim().Length > 0 ) &&
                     ConnManager.Up && 
                     ( _IceLibInteraction != null ) &&
                     ( ! _IceLibInteraction.IsDisconnected ) &&
                     ( ! _SupervisorAccepted ) &&
                     _IceLibInteraction.IsValidCapability( InteractionCapabilities.EnterQueue ) );
        }

        private void DrawResponseRegion()
        {
            // Builds the reply drop-down only on the first call; later sends keep the existing
            // list and its replies.
            if ( responseComboBox == null )
            {
                responseComboBox = new SupervisorResponseComboBox(ImageList);
                responseComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                responseComboBox.Left = this.ResponseTextBox.Left;
                responseComboBox.Top = this.ResponseLabel.Top + this.ResponseLabel.Height;
                responseComboBox.Width = this.ResponseTextBox.Width;
                responseComboBox.SelectedIndexChanged += new System.EventHandler( this.responseComboBox_SelectedIndexChanged );

                string emptyResponseMessage = String.Empty;
                string emptyResponseResponse = String.Empty;
                try
                {
                    // If loading fails, the placeholder keeps empty strings rather than stopping
                    // the send.
                    emptyResponseMessage = Localization.LoadString( "SUPERVISOR_EMPTY_RESPONSE_MESSAGE" );
                    emptyResponseResponse = Localization.LoadString( "SUPERVISOR_EMPTY_RESPONSE_RESPONSE" );
                }
                catch ( Exception e )
                {
                    TraceTopics.Interactions.exception( e, "Exception caught loading localized strings" );
                }
                
                // Image index -1 marks this placeholder; AddSupervisorResponse looks for it at
                // index 0 to remove it.
                SupervisorResponseItem emptyResponse = new SupervisorResponseItem( -1, emptyResponseMessage, emptyResponseResponse );
                
                responseComboBox.Items.Clear();
                responseComboBox.Items.Add( emptyResponse );
                responseComboBox.SelectedItem = emptyResponse;
                this.Controls.Add( responseComboBox );

                // Grows the form back to its designer height so the reply area shows.
                this.Height = this._heightAfterResponse;
            }
        }

        private void CalculateInitialHeight()
        {
        }
        
        private void AddSupervisorResponse( AgentHelpResponseEventArgs response )
        {
            //// is this us?
            if ( response.AgentHelpRequest.InteractionId.Id != this._interaction.ID )
            {
                return;
            }

            //// clear the initial empty response if it is there
            SupervisorResponseItem emptyResponse = ( SupervisorResponseItem )responseComboBox.Items[ 0 ];
            // Clears the list only while the placeholder is still the first item, so earlier real
            // replies stay.
            if ( emptyResponse.ResponseImageIndex == -1 )
            {
                responseComboBox.Items.Clear();
            }

            //// add the supervisor response
            SupervisorResponseItem responseItem = new SupervisorResponseItem( response );
            if ( responseItem.WillHelp )
            {
                // A reply that will help locks out further sends; see _SupervisorAccepted.
                _SupervisorAccepted = true;
            }
            responseComboBox.Items.Add( responseItem );

            //// select the best item to show
            object selectItem = responseItem;
            // The first item with image index 0 is preferred for selection; if there is none, the
            // new reply is selected.
            foreach ( SupervisorResponseItem item in responseComboBox.Items )
            {
                if ( item.ResponseImageIndex == 0 )
                {
                    selectItem = item;
                    break;
                }
            }

            responseComboBox.SelectedItem = selectItem;
            // Setting SelectedItem fires the selection handler, but this line then shows the
            // newest reply's text even when another item is selected.
            ResponseTextBox.Text = responseItem.Response;

            //// show the main form, if its not
            if ( ! this.Visible )
            {
                this.Show();
            }

            //// bring the common form to the foreground in case this is a second response
            this.BringToFront();
        }

        //********************  Event Handlers
        private void _textDescription_TextChanged( object sender, EventArgs e )
        {
            // Re-checked on each edit, so clearing the box after a send disables OK again.
            _btOK.Enabled = CanSendRequest();
        }

        private void _btOK_Click( object sender, EventArgs e )
        {
            if ( CanSendRequest() )
            {
                if ( responseComboBox == null )
                {
                    // "Waiting" is set only on the first send, while the reply area doesn't exist
                    // yet.
                    ConnManager.Interactions.SetAttribute( _interaction, "Request Status", "Waiting" );
                }

                // Prepends the new entry. Sending "A" and then "B" yields
                // "(time2)\r\nB\r\n\r\n(time1)\r\nA\r\n\r\n".
                this._problemDescription = String.Format( "({0})\r\n{1}\r\n\r\n{2}",
                    DateTime.Now.ToString(),
                    this._textDescription.Text.Trim(),
                    this._problemDescription );

                ConnManager.Interactions.SetAttribute(
                    this._interaction,
                    "Problem Description",
                    this._problemDescription );

                // The request carries the untrimmed text, while the attribute holds the trimmed
                // text. Clearing the box afterwards disables OK through TextChanged.
                ConnManager.Interactions.BeginRequestHelp( _interaction, _textDescription.Text, null, null );
                _textDescription.Text = String.Empty;
                // After the first send, Cancel stays disabled, so the dialog is closed with
                // CloseButton or the window frame.
                _btCancel.Enabled = false;

                bool responseAlreadyExists = false;
                if ( response != null )
                {
                    responseAlreadyExists = true;
                }
                
                // Only one reply listener is created per dialog, so repeated sends don't add
                // handlers.
                if ( ! responseAlreadyExists )
                {
                    this.response = new AgentHelpResponse( InteractionsManager.GetInstance( ConnManager.IceLibSession ) );
                    this.response.AgentHelpResponseReceived += new EventHandler<AgentHelpResponseEventArgs>( this.response_AgentHelpResponseReceived );
                }
                // Runs after the listener exists, so the drop-down is in place for replies.
                DrawResponseRegion();
            }
            else
            {
                // Reached when conditions changed after OK was enabled; both buttons are disabled.
                _btOK.Enabled = false;
                _btCancel.Enabled = false;
            }
        }

        private void RequestHelp_Load( object sender, EventArgs e )
        {
            // Restores the saved position for this form name before the OK state is computed.
            LocalSettings.LoadFormPosition( this, Name, true, false );

            _btOK.Enabled = CanSendRequest();
        }

        private void response_AgentHelpResponseReceived( object sender, AgentHelpResponseEventArgs e )
        {
            // AddSupervisorResponse filters by interaction ID; the Show and BringToFront below run
            // either way.
            AddSupervisorResponse( e );
            if ( ! this.Visible )
            {
                this.Show();
            }
            this.BringToFront();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    // Disposes the container that owns the ImageList.
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void CloseButton_Click( object sender, EventArgs e )
        {
            // Goes through RequestHelp_Closing, which may only hide the form.
            this.Close();
        }

        private void _btCancel_Click( object sender, EventArgs e )
        {
            // Same path as CloseButton, so it may only hide the form.
            this.Close();
        }

        private void responseComboBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Shows the chosen reply's text; every item in the list is a SupervisorResponseItem.
            SupervisorResponseItem responseItem = ( SupervisorResponseItem )responseComboBox.SelectedItem;
            ResponseTextBox.Text = responseItem.Response;
        }

        private void ShutdownBusiness()
        {
            using (ScopeTrace ts = TraceTopics.Interactions.scope( "RequestHelp.ShutdownBusiness" ))
            {
                lock ( _dictCommonForms.SyncRoot )
                {
                    // A second call returns here, because _interaction is cleared below.
                    if ( _interaction == null )
                    {
                        return;
                    }
                    if ( this.response != null )
                    {
                        this.response.AgentHelpResponseReceived -= new EventHandler<AgentHelpResponseEventArgs>( this.response_AgentHelpResponseReceived );
                    }

                    // Removes the entry only if it still points to this form, so a newer dialog
                    // registered for the same ID stays.
                    if ( _dictCommonForms.Contains( _interaction.ID ) && _dictCommonForms[ _interaction.ID ] == this )
                    {
                        _dictCommonForms.Remove( _interaction.ID );
                    }

                    // The handler fields are used so the exact delegates added in the constructor
                    // are removed.
                    _IceLibInteraction.AttributesChanged -= _InteractionUpdated;
                    _IceLibInteraction.Morphed           -= _InteractionMorphed;
                    _IceLibInteraction.LostRights        -= _InteractionLostRights;
                    _IceLibInteraction.Deallocated       -= _InteractionDeallocated;
                    // Disabling the box keeps CanSendRequest from being re-evaluated through edits
                    // after shutdown.
                    _textDescription.Enabled = false;
                    try
                    {
                        // A StopWatching failure is logged and skipped so the fields below are
                        // still cleared.
                        _IceLibInteraction.StopWatching();
                    }
                    catch ( Exception e )
                    {
                        TraceTopics.Interactions.error( "failed to stop watching,ignoring. Error is {}", e.ToString() );
                    }
                    _IceLibInteraction = null;
                    _interaction = null;
                    response = null;
                }
            }
        }

        private void RequestHelp_Closing( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // The position is saved on every close attempt, including those that only hide.
            LocalSettings.SaveFormPosition( this, Name );

            try
            {
                IntcHelpers intcHelper = new IntcHelpers(ConnManager.Interactions);
                // The dialog really closes only when the connection is down, the interaction is
                // gone or disconnected, or it can't be disconnected. Otherwise it is hidden and
                // kept registered, so ShowCommonForm can bring it back.
                if ( ! ConnManager.Up ||
                     _IceLibInteraction == null ||
                     _IceLibInteraction.IsDisconnected ||
                     ! _IceLibInteraction.IsValidCapability(InteractionCapabilities.Disconnect) ) 
                {
                    // Cancel, but only if we can't send the request
                    //   Just window close will also cause Cancel
                    // This is so user doesn't have to close to retry Request Help
                    ShutdownBusiness();
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                    Hide();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and not rethrown, and Cancel keeps whatever value it had
                // when the exception occurred.
                TraceTopics.Interactions.exception( ex, "Exception caught in OnClosing" );
            }
        }

        private void _IceLibInteractionLostRights( object sender, EventArgs e )
        {
            using (ScopeTrace ts = TraceTopics.Interactions.scope( "RequestHelp.InteractionLostRights" ))
            {
                PELMEDEX.IceLib.Interactions.Interaction intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.note( "RequestHelp.InteractionLostRights intc:{}", intc );
                // Acts only when the event is for this dialog's interaction; ShutdownBusiness then
                // unhooks this handler.
                if ( intc != null && intc.InteractionId.Equals(this._IceLibInteraction.InteractionId) )
                {
                    ShutdownBusiness();
                }
            }
        }

        private void _IceLibInteractionDeallocated( object sender, EventArgs e )
        {
            using (ScopeTrace ts = TraceTopics.Interactions.scope( "RequestHelp.InteractionDeallocated" ))
            {
                PELMEDEX.IceLib.Interactions.Interaction intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.note( "RequestHelp.InteractionLostRights intc:{}", intc );
                // Same ID filter as the lost-rights handler; deallocation of this interaction ends
                // the dialog's watch.
                if ( intc != null && intc.InteractionId.Equals(this._IceLibInteraction.InteractionId) )
                {
                    ShutdownBusiness();
                }
            }
        }
        
        private void _IceLibInteractionUpdated( object sender, AttributesEventArgs e )
        {
            using (ScopeTrace ts = TraceTopics.Interactions.scope( "RequestHelp.InteractionUpdated" ))
            {            
                PELMEDEX.IceLib.Interactions.Interaction intc = sender as PELMEDEX.IceLib.Interactions.Interaction;

                // Attribute changes shut the dialog down only once this interaction reports itself
                // disconnected.
                if ( intc != null && intc.InteractionId.Equals(this._IceLibInteraction.InteractionId) && intc.IsDisconnected )
                {
                    ShutdownBusiness();
                }
            }
        }

        private void _IceLibInteractionMorphed( object sender, InteractionEventArgs e )
        {
            using (ScopeTrace ts = TraceTopics.Interactions.scope( "RequestHelp.InteractionMorphed" ))
            {
                PELMEDEX.IceLib.Interactions.Interaction oldIntc = sender as PELMEDEX.IceLib.Interactions.Interaction;

                // The sender is the interaction before the morph; a match means the watched ID no
                // longer applies, so watching stops.
                if ( oldIntc != null && oldIntc.InteractionId.Equals(this._IceLibInteraction.InteractionId) )
                {
                    ShutdownBusiness();
                }
            }
        }


    }
}
