/*
 * Hosts the window for one contact-center interaction and keeps it in step with the server. A
 * static cache maps each client-library Interaction to its open form, so a repeated request
 * re-activates the existing window instead of opening a second one. Factory methods pick an
 * InteractionFormGuts subclass (Chat, Email or Callback) from the object type and wrap it in this
 * form. That subclass supplies the actions, the settings location, and the help and print support.
 * When the form loads it starts watching the IceLib interaction asynchronously, and attribute
 * events are re-posted to the UI thread to refresh the title, state, notes, log, icons and the
 * guts. Lost rights, deallocation, a dropped connection or a failed ownership check invalidate the
 * form and close it, and Dispose removes it from the cache and unsubscribes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Timers;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.Interop.Windows;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;
using Interaction = PELMEDEX.ThinClient.Interaction;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Common form that manages an interaction instance.
	/// </summary>
	public class InteractionForm : System.Windows.Forms.Form, IConnManagerCallback, IUserSettingsCallback
	{
		#region Private members
		/// <summary>
		/// Designer-created controls; InitializeComponent builds and lays them out, so the
		/// constructor calls it before any of them is touched.
		/// </summary>
		private System.Windows.Forms.Label _lbAccountCode;
		private PELMEDEX.ThinClient.Common.MenuStripEx _mainMenu;
		private System.Windows.Forms.Panel _panelRight;
		private System.Windows.Forms.Panel _panelTabs;
		private System.Windows.Forms.TabControl _tabs;
		private System.Windows.Forms.TabPage _tabNotes;
		private System.Windows.Forms.TabPage _tabLog;
		private System.Windows.Forms.Panel _panelAccountCodes;
		private System.Windows.Forms.ComboBox _cbAccountCodes;
		private System.Windows.Forms.ToolStripMenuItem _menuFile;
		private System.Windows.Forms.ToolStripMenuItem _menuEdit;
		private System.Windows.Forms.ToolStripMenuItem _menuActions;
		private System.Windows.Forms.ToolStripMenuItem _menuHelp;
		private PELMEDEX.ThinClient.Common.CollapsibleSplitter _splitter;
		private PELMEDEX.ThinClient.Common.ActionsToolStrip _toolStrip;
		private System.Windows.Forms.ToolStripStatusLabel _stripLabelID;
		private System.Windows.Forms.ToolStripStatusLabel _stripLabelDuration;
		private System.Windows.Forms.ToolStripStatusLabel _stripLabelRecord;
		private System.Windows.Forms.ToolStripStatusLabel _stripLabelMonitor;
		private System.Windows.Forms.ToolStripStatusLabel _stripLabelState;
		private System.Windows.Forms.Panel _panelInteraction;
		private System.Windows.Forms.ToolStripMenuItem _menuView;
		private System.Windows.Forms.StatusStrip _statusStrip;
		private System.Windows.Forms.ToolStripMenuItem _menuItemClose;
		private System.Windows.Forms.ToolStripMenuItem _menuItemToolbar;
		private System.Windows.Forms.ToolStripMenuItem _menuItemStatusBar;
		private System.Windows.Forms.ToolStripMenuItem _menuItemSideBar;

		/// <summary>
		/// Localized title formats loaded once per process: the _3 format takes remote name, remote
		/// number and guts type, the _2 format takes a single identifier plus guts type, as
		/// UpdateNameNumber applies them.
		/// </summary>
		private static readonly string TITLEBAR_FORMAT_3 = Localization.LoadString("INTERACTION_FORM_TITLEBAR_FORMAT_3");
		private static readonly string TITLEBAR_FORMAT_2 = Localization.LoadString("INTERACTION_FORM_TITLEBAR_FORMAT_2");
		/// <summary>
		/// Receives the client-library interaction's ToString in the constructor to fill the status
		/// strip ID label.
		/// </summary>
		private static readonly string PANEL_ID_FORMAT = Localization.LoadString("INTERACTION_FORM_PANEL_ID");
		/// <summary>
		/// Lets AddTabPage re-post itself through BeginInvoke when it is called off the UI thread.
		/// </summary>
		private delegate void AddTabPageDel( System.Windows.Forms.TabPage page );

		/// <summary>
		/// Type-specific content control docked in _panelInteraction; it supplies the action
		/// collections, the profile storage location, the print document, help IDs and the IceLib
		/// interaction object.
		/// </summary>
		private InteractionFormGuts _guts							= null;
		private Interaction _interactionClientLib					= null; //need this object to pass in to the interactionAction.SetInteractionAndQueue() function
		/// <summary>
		/// IceLib interaction created by the guts from the client-library interaction; its
		/// AttributesChanged, LostRights, Morphed and Deallocated events drive the form.
		/// </summary>
		private PELMEDEX.IceLib.Interactions.Interaction _interactionObject			= null;
		/// <summary>
		/// Shared by every form, keyed by client-library Interaction; DisplayInteractionForm adds
		/// entries and RemoveForm (from Dispose) removes them.
		/// </summary>
		private static ListDictionary _dictCommonForms				= new ListDictionary();
		/// <summary>
		/// Set from IsDisconnected whenever the State attribute changes; once true, the next
		/// duration tick stops the timer and leaves the last value shown.
		/// </summary>
		private bool _bDisconnected									= false;
		/// <summary>
		/// True from StartWatching until StopWatching, lost rights, deallocation, a connection
		/// callback or a failed ownership check clears it; it gates UpdateForm, duration ticks and
		/// the guts closing hook.
		/// </summary>
		private bool _bValidInteraciton								= false;
		/// <summary>
		/// One-second timer synchronized to this form; StartWatchingCompleted starts it and
		/// UpdateDurationValue stops it.
		/// </summary>
		private System.Timers.Timer _timerDuration					= null;
		private System.Windows.Forms.Button _btAddNote;
		private System.Windows.Forms.Panel _panelNotes;
		private System.Windows.Forms.RichTextBox _rtbNotes;
		private System.Windows.Forms.Panel _panelLog;
		private System.Windows.Forms.RichTextBox _rtbLog;
		private System.Windows.Forms.ToolStripMenuItem _menuOptions;
		private System.Windows.Forms.Label _lbWrapupCode;
		/// <summary>
		/// Both managers bind a combo box and show or hide their panel through
		/// AddVisibleBoundControl.
		/// </summary>
		private AccountCodeControlManager _accm						= null;
		private WrapupCodeControlManager _wuccm						= null;
		/// <summary>
		/// Queue passed to the wrap-up manager and, on every UpdateButtons call, to each
		/// InteractionAction.
		/// </summary>
		private string _scopedQueueName								= null;
		// make button layouts saveable
		private static readonly string TOOLBAR_BUTTON_LAYOUT		= "Button Layout";
		/// <summary>
		/// These keys are stored under _guts.StorageLocation as strings, written with ToString and
		/// read back through ProfileManager.ToInt or ToBool with a default.
		/// </summary>
		private static readonly string TOOLBAR_VISIBLE				= "Toolbar On";
		private static readonly string TOOLBAR_SHOW_TEXT			= "Show Text";
		private static readonly string STATUSSTRIP_VISIBLE			= "Status Bar On";
		private static readonly string SIDE_BAR_COLLAPSED			= "Side Bar Collapsed";
		private static readonly string RIGHT_PANEL_WIDTH			= "Right Panel Width";
		private System.Windows.Forms.Panel _panelSeperator;
		private System.Windows.Forms.Panel _panelWraupCode;
		private System.Windows.Forms.ComboBox _cbWrapupCode;
		private System.Windows.Forms.PrintDialog _printDialog;
		private System.Windows.Forms.ToolStripSeparator _menuitemPrintSeperator;
		private System.Windows.Forms.ToolStripMenuItem _menuitemPrint;
		private System.Windows.Forms.ToolStripMenuItem _menuitemPrintPreview;
		private System.Windows.Forms.ToolStripMenuItem _menuitemPageSetup;
		private System.Windows.Forms.PrintPreviewDialog _printPreviewDialog;
		// the Form is created before the interaction is allocated, so we want to give ifself a reasonable amount of 
		// time open before we allow it to check against ICS to verify the interaction is owned by the user.
		private System.DateTime _timeFormLoaded;
		/// <summary>
		/// Seconds used both as the grace period after load and as the recheck delay; 3 becomes a
		/// 3000 ms timer interval.
		/// </summary>
		private static readonly int FORM_OPEN_BUFFER				= 3;
		/// <summary>
		/// One-shot timer (AutoReset false) synchronized to the form; while it is enabled,
		/// VerifyUserOwnsInteraction skips its queue scan.
		/// </summary>
		private System.Timers.Timer _timerOwnerCheck				= null;
		private System.Windows.Forms.ToolStripMenuItem _menuitemHelpContents;
		private System.Windows.Forms.ToolStripSeparator _seperatorObjectHelp;
		private System.Windows.Forms.ToolStripMenuItem _menuhelpIndex;
		private System.Windows.Forms.ToolStripMenuItem _menuitemObjectHelp;
		private System.Windows.Forms.Panel _panelAddNote;
		// Required designer variable.
		private System.ComponentModel.IContainer components;
		#endregion

		/// <summary>
		/// in the case of email, we don't want to create a chached instance because an email intc can be re-used.
		/// </summary>
		/// <param name="objectType"></param>
		/// <returns></returns>
		private static bool IsEmailNonChachedLookup( string objectType )
		{
			// Case-insensitive, so "email" and "EMAIL" match too.
			return string.Compare( objectType, "Email", true ) == 0;
		}

		/// <summary>
		/// Creates a common form with the given interaction. 
		/// </summary>
		/// <param name="intc">The interaction.</param>
		/// <param name="scopedQueueName">The queue in which the interaction resides</param>
		/// <returns>The created common interaction form.</returns>
		public static InteractionForm ShowCommonForm( Interaction intc, string scopedQueueName )
		{
			// Checks the connection and object type, then hands off to the three-argument overload
			// that does the cache lookup.
			using( TraceTopics.Interactions.scope( "InteractionForm.ShowCommonForm" ) )
			{
				try
				{
					// only allow this call when we are already up.
					if( !ConnManager.Up )
					{
						// Returns null without touching the cache when the connection is not up.
						return null;
					}
					string objectType;
					// The Eic_ObjectType attribute decides which guts class is created.
					ConnManager.Interactions.QueryAttribute( intc, "Eic_ObjectType", out objectType );
					// if this is email and we are in a configuration where we don't want to show these, don't.
					if( IsEmailNonChachedLookup( objectType ) && ConnManager.IsConfiguredForOutlookIntegration )
					{
						// Only email is suppressed, and only under Outlook integration; every
						// other type proceeds.
						TraceTopics.Interactions.status( "Not showing common form because we are configured for outlook integration." );
						return null;
					}
					// Continues in the overload that locks the cache and creates or reuses the
					// form.
					return ShowCommonForm( intc, scopedQueueName, objectType );
				}
				catch( Exception ex )
				{
					// Any failure, including the attribute query, is traced and turned into a null
					// result rather than thrown.
					TraceTopics.Interactions.exception( ex );
					return null;
				}
			}
		}

		/// <summary>
		/// Displays a common interaction form for composing a new email.
		/// </summary>
		/// <param name="targetAddress">Email address to send to.</param>
		/// <param name="displayName">Display henandle for the inteded recipient.</param>
		/// <returns>An InteractionForm that wraps the new Email Interaction. </returns>
		public static InteractionForm ShowComposeEmailForm( string targetAddress, string displayName )
		{
			using( TraceTopics.Interactions.scope( "InteractionForm.ShowComposeEmailForm" ) )
			{
				try
				{
					// Used only as the dialog's data source, when the user belongs to several
					// outbound workgroups.
					SortedList<string, List<ACDRoutingOutboundMailbox>> outboundEmailWorkGroups = AdvancedOutboundEmailHelper.Instance.OutboundEmailWorkgroups;

					// With a single workgroup no dialog is shown; the helper's only workgroup name
					// and mailbox are used directly.
					if( !AdvancedOutboundEmailHelper.Instance.IsMemberOfMultipleOutboundEmailWorkgroups )
					{
						EmailInteraction emailInteraction = CreateEmailInteraction( targetAddress, displayName, AdvancedOutboundEmailHelper.Instance.OutboundEmailWorkgroupName, AdvancedOutboundEmailHelper.Instance.OutboundEmailWorkgroupMailbox.Address );
						return DisplayEmailInteractionForm( AdvancedOutboundEmailHelper.Instance.OutboundEmailWorkgroupName, emailInteraction, AdvancedOutboundEmailHelper.Instance.OutboundEmailWorkgroupMailbox );
					}

					// The dialog returns the chosen workgroup and mailbox; cancelling falls
					// through to the null return.
					CreateEmailInteractionForm dialog = new CreateEmailInteractionForm
						{
							OutboundEmailWorkgroups = outboundEmailWorkGroups
						};
					if( dialog.ShowDialog() == DialogResult.OK )
					{
						TraceTopics.Interactions.note( "User clicked ok to create email interaction" );

						string workgroupName = dialog.OutboundWorkgroup;
						ACDRoutingOutboundMailbox workgroupMailbox = dialog.OutboundWorkgroupMailbox;

						// The mailbox's Address becomes the on-behalf-of address of the new email.
						EmailInteraction emailInteraction = CreateEmailInteraction(
							targetAddress, displayName, workgroupName, workgroupMailbox.Address );
						return DisplayEmailInteractionForm(workgroupName, emailInteraction, workgroupMailbox);
					}
				}
				catch( Exception ex )
				{
					TraceTopics.Interactions.exception( ex );
				}

				// Reached when the dialog is cancelled or an exception was traced.
				return null;
			}
		}
		
		/// <summary>
		/// Displays an Email InteractionForm for the target email interaction.
		/// </summary>
		/// <param name="workgroupName">The work group name.</param>
		/// <param name="emailInteraction">The email interaction.</param>
		/// <param name="mailbox">the work group mailbox.</param>
		/// <returns></returns>
		private static InteractionForm DisplayEmailInteractionForm( string workgroupName, PELMEDEX.IceLib.Interactions.EmailInteraction emailInteraction, ACDRoutingOutboundMailbox mailbox )
		{
			if( emailInteraction != null )
			{
				// Watches Eic_CallDirection on the new email before its form is created.
				emailInteraction.StartWatching( new string[] { "Eic_CallDirection" } );

				// Wraps the new IceLib interaction's id in a client-library Interaction, which
				// then serves as the cache key and the form's interaction.
				Interaction temp = new Interaction( emailInteraction.InteractionId.Id );
				// Passing the mailbox as an extra argument selects the params overload, which
				// builds an EmailForm bound to that mailbox.
				InteractionForm form = CreateSpecializedForm( temp, workgroupName, "Email", mailbox );

				// The new email has no cached form yet, so it goes straight to display and
				// caching.
				return DisplayInteractionForm( temp, form );
			}

			// Reached when CreateEmailInteraction returned null, for example without an
			// InteractionsManager.
			TraceTopics.Interactions.error( "Failed to create new Email Interaction for session '{}'", ConnManager.IceLibSession );
			return null;
		}

		/// <summary>
		/// Creates an Email Interaction.
		/// </summary>
		/// <param name="targetAddress">The target email address.</param>
		/// <param name="targetDisplayName">The target display name</param>
		/// <param name="workgroupName">The work group name.</param>
		/// <param name="workgroupMailboxAddress">The work group mailbox address.</param>
		/// <returns></returns>
		private static EmailInteraction CreateEmailInteraction( string targetAddress, string targetDisplayName, string workgroupName, string workgroupMailboxAddress )
		{
			using( TraceTopics.Interactions.scope() )
			{
				TraceTopics.Interactions.note( "Creating email interaction for {} on behalf of {}", targetAddress, workgroupMailboxAddress );

				EmailInteractionParameters parameters = null;
				// The manager is tied to the current IceLib session held by ConnManager.
				InteractionsManager interactionsManager = InteractionsManager.GetInstance( ConnManager.IceLibSession );

				if( interactionsManager != null )
				{
					// Without a target address the parameters carry only the workgroup and the
					// on-behalf-of address, leaving the recipient for the user to fill in.
					if( string.IsNullOrEmpty( targetAddress ) )
					{
						parameters = new EmailInteractionParameters( workgroupName );
						parameters._OnBehalfOfWorkgroupAddress = workgroupMailboxAddress;
					}
					else
					{
						// With a target, the recipient is built from the address and display name,
						// plus the workgroup and mailbox address.
						parameters = new EmailInteractionParameters(
							new EmailAddress( targetAddress, targetDisplayName ), workgroupName, workgroupMailboxAddress
							);
					}

					return interactionsManager.MakeEmail( parameters );
				}

				TraceTopics.Interactions.warning( "Could not create InteractionsManager." );
				return null;
			}
		}

		/// <summary>
		/// Creates a common form with the given interaction. 
		/// </summary>
		/// <param name="intc">The interaction.</param>
		/// <param name="scopedQueueName">The queue in which the interaction resides</param>
		/// <returns>The created common interaction form.</returns>
		public static InteractionForm ShowCommonForm( Interaction intc, string scopedQueueName, string objectType )
		{
			using( TraceTopics.Interactions.scope( "InteractionForm.ShowCommonForm" ) )
			{
				try
				{
					// The lock spans lookup, creation and display, so two callers for the same
					// interaction cannot both create a form.
					lock( _dictCommonForms.SyncRoot )
					{
						InteractionForm form = null;

						// A cache hit reuses the existing window; DisplayInteractionForm then
						// brings it to the front.
						if( _dictCommonForms.Contains( intc ) )
						{
							form = _dictCommonForms[ intc ] as InteractionForm;
						}

						if( form == null )
						{
							// Returns null for an unknown type or a down connection;
							// DisplayInteractionForm then passes null through without caching.
							form = CreateSpecializedForm( intc, scopedQueueName, objectType );
						}

						return DisplayInteractionForm( intc, form );
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.Interactions.exception( ex );
					return null;
				}
			}
		}

		/// <summary>
		/// Caches, shows and activates the form, restoring it from minimized; a null form is
		/// returned unchanged and nothing is cached.
		/// </summary>
		private static InteractionForm DisplayInteractionForm( Interaction intc, InteractionForm form )
		{
			if( form != null )
			{
				// The indexer overwrites any existing entry for the same key.
				_dictCommonForms[ intc ] = form;

				form.Show();
				form.Activate();

				// Activate alone leaves a minimized window minimized, so the state is reset to
				// Normal.
				if( form.WindowState == FormWindowState.Minimized )
				{
					form.WindowState = FormWindowState.Normal;
				}
			}

			return form;
		}

		/// <summary>
		/// Removes by interaction key, so the entry for whatever Interaction the form holds at
		/// disposal is dropped.
		/// </summary>
		private static void RemoveForm( InteractionForm form, Interaction intc )
		{
			lock( _dictCommonForms.SyncRoot )
			{
				TraceTopics.Interactions.note( "InteractionForm.RemoveForm from form cache form:{}, intc:{}", form, intc );
				_dictCommonForms.Remove( intc );
			}
		}

		/// <summary>
		/// Handles only email, with a connection up and extra arguments given; the first argument
		/// is cast with as, so a non-mailbox becomes null. Every other case returns null.
		/// </summary>
		private static InteractionForm CreateSpecializedForm( Interaction intc, string scopedQueueName, string objectType, params object[] objectParams )
		{
			if( string.Equals( objectType, "Email", StringComparison.OrdinalIgnoreCase ) &&
				objectParams != null &&
				ConnManager.Up )
			{
				InteractionFormGuts guts = new EmailForm( objectParams[ 0 ] as ACDRoutingOutboundMailbox );
				return CreateInteractionForm( guts, intc, scopedQueueName );
			}

			return null;
		}

		/// <summary>
		/// The switch is case-sensitive: "Chat" builds a ChatForm, but any value not exactly
		/// matching a case leaves guts null and CreateInteractionForm returns null.
		/// </summary>
		private static InteractionForm CreateSpecializedForm( Interaction intc, string scopedQueueName, string objectType )
		{
			InteractionForm form = null;
			if( ConnManager.Up )
			{
				InteractionFormGuts guts = null;
				switch( objectType )
				{
					case "Chat":
						guts = new ChatForm();
						break;
					case "Email":
						guts = new EmailForm();
						break;
					case "Callback":
						guts = new CallbackForm();
						break;
					default:
						break;
				}

				form = CreateInteractionForm( guts, intc, scopedQueueName );
			}

			return form;
		}

		/// <summary>
		/// The only place a form is constructed; a null guts yields a null form.
		/// </summary>
		private static InteractionForm CreateInteractionForm( InteractionFormGuts guts, Interaction intc, string scopedQueueName )
		{
			if( guts != null )
			{
				return new InteractionForm( guts, intc, scopedQueueName );
			}

			return null;
		}

		#region Construction/disposal

		private InteractionForm( InteractionFormGuts guts, Interaction intc, string scopedQueueName )
		{
			// Must run first; everything below uses the designer controls.
			InitializeComponent();
			_statusStrip.Renderer = new PELMEDEX.Client.Common.UI.StatusStripRenderer();
			// Start of the ownership grace period checked in VerifyUserOwnsInteraction.
			_timeFormLoaded = DateTime.Now;
			_interactionClientLib = intc;
			_scopedQueueName = scopedQueueName;

			_guts = guts;
			// The guts learns its host before it is docked into the interaction panel.
			_guts.SetOwner( this );
			_guts.Dock = DockStyle.Fill;
			_panelInteraction.Controls.Add( _guts );

			// BuildMenu also calls LoadSettings, which reads from _guts.StorageLocation, so _guts
			// must be assigned before this call.
			BuildMenu();

			// Toolbar layout and text changes are persisted through Toolbar_SettingsChanged.
			_toolStrip.SettingsChanged += Toolbar_SettingsChanged;

			_stripLabelID.Text = string.Format( PANEL_ID_FORMAT, _interactionClientLib.ToString() );

			// hook up account codes
			_accm = new AccountCodeControlManager( _cbAccountCodes );
			// The account-code panel's visibility follows the manager.
			_accm.AddVisibleBoundControl( _panelAccountCodes );
			_accm.Interaction = _interactionClientLib;

			_wuccm = new WrapupCodeControlManager( _cbWrapupCode );
			_wuccm.SetOnce = false; // this needs to be false for us to allow user to change it after call has already been set.  it doesn't work well for chats or extensions.
			_wuccm.AddVisibleBoundControl( _panelWraupCode );
			// The wrap-up manager needs both the interaction and the queue it resides in.
			_wuccm.SetInteractionAndQueue( _interactionClientLib, scopedQueueName );

			// Applies the initial visibility of the StandardInteractionActions before the form is
			// shown.
			UpdateButtonVisiblity();

			// this has to happens after the Interaction is set in the account code control manager class
			_interactionObject = _guts.CreateInteractionObject( _interactionClientLib );
		}

		/// <summary>
		/// Watching starts only once the form loads, then the form registers for connection
		/// callbacks; Dispose undoes both.
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			StartWatching();

			ConnManager.Subscribe( this );
			base.OnLoad( e );
		}

		/// <summary>
		/// A SeparatorAction becomes an ActionsToolStripSeparator, so its SubActions can form a
		/// submenu; every other action becomes an ActionsToolStripMenuItem.
		/// </summary>
		private void AddActionToMenu( PELMEDEX.ThinClient.Common.Action action, ToolStripItemCollection items )
		{
			// this is a little ugly, but there really isn't another way to distinguish between the actions being and ActionsToolStripMenuSeparator
			if( action as SeparatorAction != null )
			{
				items.Add( new ActionsToolStripSeparator( (SeparatorAction)action ) );
			}
			else
			{
				items.Add( new ActionsToolStripMenuItem( action ) );
			}
		}

		/// <summary>
		/// Main actions fill the Actions menu and the toolbar, and their IDs form the default
		/// toolbar layout. File, Options and View actions go to their menus, and change events on
		/// all four collections are then hooked to a tracing handler.
		/// </summary>
		private void BuildMenu()
		{
			ArrayList buttons = new ArrayList();
			foreach( PELMEDEX.ThinClient.Common.Action action in _guts.ActionsMain )
			{
				buttons.Add( action.ID );

				AddActionToMenu( action, _menuActions.DropDownItems );
			}
			// Add all the actions to the toolstrip
			_toolStrip.Actions.Add( _guts.ActionsMain );
			// The toolbar already holds the main actions when LoadSettings applies the
			// shown-button layout; the collected IDs are used only when no layout was saved.
			LoadSettings( (string[])buttons.ToArray( typeof( string ) ) );

			SeparatorAction actionSeparator = new SeparatorAction();

			// The separator goes into the File menu ahead of the guts' File actions, which are
			// also collected into its SubActions.
			AddActionToMenu( actionSeparator, _menuFile.DropDownItems );

			foreach( PELMEDEX.ThinClient.Common.Action action in _guts.ActionsFile )
			{
				AddActionToMenu( action, _menuFile.DropDownItems );
				// Visible is set inside the loop, so it is only set when the guts supplies at
				// least one File action; Options below works the same way.
				_menuFile.Visible = true;

				// Keeps ends up as a submenu of the final separator
				actionSeparator.SubActions.Add( action );
			}

			foreach( PELMEDEX.ThinClient.Common.Action action in _guts.ActionsOptions )
			{
				AddActionToMenu( action, _menuOptions.DropDownItems );
				_menuOptions.Visible = true;
			}

			// The old interaction form had this functionality.
			// I had to move it here to get it to work with the clipboard.
			new ClipboardToolStripMenuItems( _menuEdit, this );

			// Create a submenu for the view options
			SeparatorAction viewSubActions = new SeparatorAction();
			// All View actions become the separator's SubActions and are also added one by one
			// below.
			viewSubActions.SubActions.Add( _guts.ActionsView );

			AddActionToMenu( viewSubActions, _menuView.DropDownItems );

			foreach( PELMEDEX.ThinClient.Common.Action action in _guts.ActionsView )
			{
				AddActionToMenu( action, _menuView.DropDownItems );
			}

			//SCR # 8833 & 8866
			//We have no way to tell the actions belong to our menus that these collections have changed.
			//We can never add or remove things from the _guts functions.   We can't halt it, just gives the reason there wasn't a collection changed
			_guts.ActionsMain.ItemAdded += new ActionCollectionChangedDelegate( ActionAddedAssert );
			// The handlers only trace an error; menus and toolbar are built once here and are not
			// rebuilt when these collections change later.
			_guts.ActionsFile.ItemAdded += new ActionCollectionChangedDelegate( ActionAddedAssert );
			_guts.ActionsOptions.ItemAdded += new ActionCollectionChangedDelegate( ActionAddedAssert );
			_guts.ActionsView.ItemAdded += new ActionCollectionChangedDelegate( ActionAddedAssert );

			_guts.ActionsMain.ItemRemoved += new ActionCollectionChangedDelegate( ActionAddedAssert );
			_guts.ActionsFile.ItemRemoved += new ActionCollectionChangedDelegate( ActionAddedAssert );
			_guts.ActionsOptions.ItemRemoved += new ActionCollectionChangedDelegate( ActionAddedAssert );
			_guts.ActionsView.ItemRemoved += new ActionCollectionChangedDelegate( ActionAddedAssert );
		}

		/// <summary>
		/// Tracing only; the change itself is not reflected in the menus or toolbar.
		/// </summary>
		private void ActionAddedAssert( object sender, ActionCollectionChangedEventArgs e )
		{
			TraceTopics.Interactions.error( "InteractionForm.ActionAddedAssert adding or removing actions beyond the guts ctor not yet supported" );
		}

		/// <summary>
		/// Reads each layout value from the guts' storage location, falling back to a default when
		/// it is missing; for example, no stored width keeps the designer's width for _panelRight.
		/// </summary>
		private void LoadSettings( string[] astrDefaultButtons )
		{
			// must load form position before visiblity of tool strip and spliter
			LocalSettings.LoadFormPosition( this, _guts.StorageLocation );

			string strValue;
			ProfileManager.GetValue( _guts.StorageLocation, RIGHT_PANEL_WIDTH, out strValue );
			// ToInt returns the current width when the stored value is absent or cannot be read as
			// an integer.
			_panelRight.Width = ProfileManager.ToInt( strValue, _panelRight.Width );

			ProfileManager.GetValue( _guts.StorageLocation, SIDE_BAR_COLLAPSED, out strValue );
			if( ProfileManager.ToBool( strValue, false ) )
			{
				// A stored collapsed flag hides the side panel directly; the default is expanded.
				_panelRight.Visible = false;
			}

			string[] buttons;
			ProfileManager.GetValues( _guts.StorageLocation, TOOLBAR_BUTTON_LAYOUT, out buttons );
			// if there was no layout, setup the defaults.
			if( buttons == null || buttons.Length == 0 )
			{
				buttons = astrDefaultButtons;
			}
			// The loaded or default layout becomes both the shown buttons and the toolbar's
			// DefaultButtons.
			_toolStrip.SetShownButtons( buttons );
			_toolStrip.DefaultButtons = buttons;

			ProfileManager.GetValue( _guts.StorageLocation, TOOLBAR_SHOW_TEXT, out strValue );
			// Show-text, toolbar visibility and status-strip visibility all default to true.
			_toolStrip.ShowText = ProfileManager.ToBool( strValue, true );

			ProfileManager.GetValue( _guts.StorageLocation, TOOLBAR_VISIBLE, out strValue );
			_toolStrip.Visible = ProfileManager.ToBool( strValue, true );

			ProfileManager.GetValue( _guts.StorageLocation, STATUSSTRIP_VISIBLE, out strValue );
			_statusStrip.Visible = ProfileManager.ToBool( strValue, true );
		}

		/// <summary>
		/// Runs the teardown only when disposing: remove from the cache, unsubscribe from
		/// ConnManager, dispose the guts, then StopWatching.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				RemoveForm( this, _interactionClientLib );
				ConnManager.Unsubscribe( this );
				_guts.Dispose();
				StopWatching();
			}

			base.Dispose( disposing );
		}

		#endregion

		#region UI Components

		/// <summary>
		/// Designer-generated: creates the controls, timers and dialogs, applies resource layout
		/// and hooks the handlers below (splitter, menus, timers, closing, help and right-to-left).
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( InteractionForm ) );
			this._splitter = new PELMEDEX.ThinClient.Common.CollapsibleSplitter();
			this._panelRight = new System.Windows.Forms.Panel();
			this._panelTabs = new System.Windows.Forms.Panel();
			this._tabs = new System.Windows.Forms.TabControl();
			this._tabNotes = new System.Windows.Forms.TabPage();
			this._panelNotes = new System.Windows.Forms.Panel();
			this._rtbNotes = new System.Windows.Forms.RichTextBox();
			this._panelAddNote = new System.Windows.Forms.Panel();
			this._btAddNote = new System.Windows.Forms.Button();
			this._tabLog = new System.Windows.Forms.TabPage();
			this._panelLog = new System.Windows.Forms.Panel();
			this._rtbLog = new System.Windows.Forms.RichTextBox();
			this._panelWraupCode = new System.Windows.Forms.Panel();
			this._cbWrapupCode = new System.Windows.Forms.ComboBox();
			this._lbWrapupCode = new System.Windows.Forms.Label();
			this._panelAccountCodes = new System.Windows.Forms.Panel();
			this._cbAccountCodes = new System.Windows.Forms.ComboBox();
			this._lbAccountCode = new System.Windows.Forms.Label();
			this._mainMenu = new PELMEDEX.ThinClient.Common.MenuStripEx();
			this._menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this._menuItemClose = new System.Windows.Forms.ToolStripMenuItem();
			this._menuitemPrintSeperator = new System.Windows.Forms.ToolStripSeparator();
			this._menuitemPageSetup = new System.Windows.Forms.ToolStripMenuItem();
			this._menuitemPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
			this._menuitemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this._menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this._menuOptions = new System.Windows.Forms.ToolStripMenuItem();
			this._menuView = new System.Windows.Forms.ToolStripMenuItem();
			this._menuItemToolbar = new System.Windows.Forms.ToolStripMenuItem();
			this._menuItemStatusBar = new System.Windows.Forms.ToolStripMenuItem();
			this._menuItemSideBar = new System.Windows.Forms.ToolStripMenuItem();
			this._menuActions = new System.Windows.Forms.ToolStripMenuItem();
			this._menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this._menuitemHelpContents = new System.Windows.Forms.ToolStripMenuItem();
			this._menuhelpIndex = new System.Windows.Forms.ToolStripMenuItem();
			this._seperatorObjectHelp = new System.Windows.Forms.ToolStripSeparator();
			this._menuitemObjectHelp = new System.Windows.Forms.ToolStripMenuItem();
			this._toolStrip = new PELMEDEX.ThinClient.Common.ActionsToolStrip();
			this._panelInteraction = new System.Windows.Forms.Panel();
			this._statusStrip = new System.Windows.Forms.StatusStrip();
			this._stripLabelID = new System.Windows.Forms.ToolStripStatusLabel();
			this._stripLabelDuration = new System.Windows.Forms.ToolStripStatusLabel();
			this._stripLabelRecord = new System.Windows.Forms.ToolStripStatusLabel();
			this._stripLabelMonitor = new System.Windows.Forms.ToolStripStatusLabel();
			this._stripLabelState = new System.Windows.Forms.ToolStripStatusLabel();
			this._timerDuration = new System.Timers.Timer();
			this._panelSeperator = new System.Windows.Forms.Panel();
			this._printDialog = new System.Windows.Forms.PrintDialog();
			this._printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this._timerOwnerCheck = new System.Timers.Timer();
			this._panelRight.SuspendLayout();
			this._panelTabs.SuspendLayout();
			this._tabs.SuspendLayout();
			this._tabNotes.SuspendLayout();
			this._panelNotes.SuspendLayout();
			this._panelAddNote.SuspendLayout();
			this._tabLog.SuspendLayout();
			this._panelLog.SuspendLayout();
			this._panelWraupCode.SuspendLayout();
			this._panelAccountCodes.SuspendLayout();
			this._mainMenu.SuspendLayout();
			this._statusStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._timerDuration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._timerOwnerCheck)).BeginInit();
			this.SuspendLayout();
			// 
			// _splitter
			// 
			this._splitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this._splitter.ControlToHide = this._panelRight;
			resources.ApplyResources( this._splitter, "_splitter" );
			this._splitter.ExpandParentForm = true;
			this._splitter.Name = "_splitter";
			this._splitter.TabStop = false;
			this._splitter.VisualStyle = PELMEDEX.ThinClient.Common.VisualStyles.Office2003;
			this._splitter.CollapsedChanged += new System.EventHandler( this.OnSplitterCollapsed );
			this._splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler( this.OnSplitterMoved );
			// 
			// _panelRight
			// 
			this._panelRight.Controls.Add( this._panelTabs );
			this._panelRight.Controls.Add( this._panelWraupCode );
			this._panelRight.Controls.Add( this._panelAccountCodes );
			resources.ApplyResources( this._panelRight, "_panelRight" );
			this._panelRight.Name = "_panelRight";
			// 
			// _panelTabs
			// 
			this._panelTabs.Controls.Add( this._tabs );
			resources.ApplyResources( this._panelTabs, "_panelTabs" );
			this._panelTabs.Name = "_panelTabs";
			// 
			// _tabs
			// 
			resources.ApplyResources( this._tabs, "_tabs" );
			this._tabs.Controls.Add( this._tabNotes );
			this._tabs.Controls.Add( this._tabLog );
			this._tabs.Name = "_tabs";
			this._tabs.SelectedIndex = 0;
			// 
			// _tabNotes
			// 
			this._tabNotes.Controls.Add( this._panelNotes );
			this._tabNotes.Controls.Add( this._panelAddNote );
			resources.ApplyResources( this._tabNotes, "_tabNotes" );
			this._tabNotes.Name = "_tabNotes";
			// 
			// _panelNotes
			// 
			this._panelNotes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._panelNotes.Controls.Add( this._rtbNotes );
			resources.ApplyResources( this._panelNotes, "_panelNotes" );
			this._panelNotes.Name = "_panelNotes";
			// 
			// _rtbNotes
			// 
			this._rtbNotes.BackColor = System.Drawing.SystemColors.Control;
			this._rtbNotes.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources( this._rtbNotes, "_rtbNotes" );
			this._rtbNotes.ForeColor = System.Drawing.SystemColors.ControlText;
			this._rtbNotes.HideSelection = false;
			this._rtbNotes.Name = "_rtbNotes";
			this._rtbNotes.ReadOnly = true;
			// 
			// _panelAddNote
			// 
			this._panelAddNote.Controls.Add( this._btAddNote );
			resources.ApplyResources( this._panelAddNote, "_panelAddNote" );
			this._panelAddNote.Name = "_panelAddNote";
			// 
			// _btAddNote
			// 
			resources.ApplyResources( this._btAddNote, "_btAddNote" );
			this._btAddNote.Name = "_btAddNote";
			this._btAddNote.Click += new System.EventHandler( this._btAddNote_Click );
			// 
			// _tabLog
			// 
			this._tabLog.Controls.Add( this._panelLog );
			resources.ApplyResources( this._tabLog, "_tabLog" );
			this._tabLog.Name = "_tabLog";
			// 
			// _panelLog
			// 
			this._panelLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._panelLog.Controls.Add( this._rtbLog );
			resources.ApplyResources( this._panelLog, "_panelLog" );
			this._panelLog.Name = "_panelLog";
			// 
			// _rtbLog
			// 
			this._rtbLog.BackColor = System.Drawing.SystemColors.Control;
			this._rtbLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources( this._rtbLog, "_rtbLog" );
			this._rtbLog.ForeColor = System.Drawing.SystemColors.ControlText;
			this._rtbLog.HideSelection = false;
			this._rtbLog.Name = "_rtbLog";
			this._rtbLog.ReadOnly = true;
			// 
			// _panelWraupCode
			// 
			this._panelWraupCode.Controls.Add( this._cbWrapupCode );
			this._panelWraupCode.Controls.Add( this._lbWrapupCode );
			resources.ApplyResources( this._panelWraupCode, "_panelWraupCode" );
			this._panelWraupCode.Name = "_panelWraupCode";
			// 
			// _cbWrapupCode
			// 
			resources.ApplyResources( this._cbWrapupCode, "_cbWrapupCode" );
			this._cbWrapupCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbWrapupCode.Name = "_cbWrapupCode";
			// 
			// _lbWrapupCode
			// 
			resources.ApplyResources( this._lbWrapupCode, "_lbWrapupCode" );
			this._lbWrapupCode.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbWrapupCode.Name = "_lbWrapupCode";
			// 
			// _panelAccountCodes
			// 
			this._panelAccountCodes.Controls.Add( this._cbAccountCodes );
			this._panelAccountCodes.Controls.Add( this._lbAccountCode );
			resources.ApplyResources( this._panelAccountCodes, "_panelAccountCodes" );
			this._panelAccountCodes.Name = "_panelAccountCodes";
			// 
			// _cbAccountCodes
			// 
			resources.ApplyResources( this._cbAccountCodes, "_cbAccountCodes" );
			this._cbAccountCodes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbAccountCodes.Name = "_cbAccountCodes";
			// 
			// _lbAccountCode
			// 
			resources.ApplyResources( this._lbAccountCode, "_lbAccountCode" );
			this._lbAccountCode.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbAccountCode.Name = "_lbAccountCode";
			// 
			// _mainMenu
			// 
			this._mainMenu.ClickThrough = true;
			this._mainMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this._menuFile,
            this._menuEdit,
            this._menuOptions,
            this._menuView,
            this._menuActions,
            this._menuHelp} );
			resources.ApplyResources( this._mainMenu, "_mainMenu" );
			this._mainMenu.Name = "_mainMenu";
			// 
			// _menuFile
			// 
			this._menuFile.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this._menuItemClose,
            this._menuitemPrintSeperator,
            this._menuitemPageSetup,
            this._menuitemPrintPreview,
            this._menuitemPrint} );
			this._menuFile.Name = "_menuFile";
			resources.ApplyResources( this._menuFile, "_menuFile" );
			this._menuFile.DropDownOpened += new System.EventHandler( this.OnFileMenuPopup );
			// 
			// _menuItemClose
			// 
			this._menuItemClose.Name = "_menuItemClose";
			resources.ApplyResources( this._menuItemClose, "_menuItemClose" );
			this._menuItemClose.Click += new System.EventHandler( this.OnClose );
			// 
			// _menuitemPrintSeperator
			// 
			this._menuitemPrintSeperator.Name = "_menuitemPrintSeperator";
			resources.ApplyResources( this._menuitemPrintSeperator, "_menuitemPrintSeperator" );
			// 
			// _menuitemPageSetup
			// 
			this._menuitemPageSetup.Name = "_menuitemPageSetup";
			resources.ApplyResources( this._menuitemPageSetup, "_menuitemPageSetup" );
			this._menuitemPageSetup.Click += new System.EventHandler( this.OnFilePageSetup );
			// 
			// _menuitemPrintPreview
			// 
			this._menuitemPrintPreview.Name = "_menuitemPrintPreview";
			resources.ApplyResources( this._menuitemPrintPreview, "_menuitemPrintPreview" );
			this._menuitemPrintPreview.Click += new System.EventHandler( this.OnFilePrintPreview );
			// 
			// _menuitemPrint
			// 
			this._menuitemPrint.Name = "_menuitemPrint";
			resources.ApplyResources( this._menuitemPrint, "_menuitemPrint" );
			this._menuitemPrint.Click += new System.EventHandler( this.OnFilePrint );
			// 
			// _menuEdit
			// 
			this._menuEdit.Name = "_menuEdit";
			resources.ApplyResources( this._menuEdit, "_menuEdit" );
			// 
			// _menuOptions
			// 
			this._menuOptions.Name = "_menuOptions";
			resources.ApplyResources( this._menuOptions, "_menuOptions" );
			// 
			// _menuView
			// 
			this._menuView.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this._menuItemToolbar,
            this._menuItemStatusBar,
            this._menuItemSideBar} );
			this._menuView.Name = "_menuView";
			resources.ApplyResources( this._menuView, "_menuView" );
			this._menuView.DropDownOpened += new System.EventHandler( this.OnViewPopup );
			// 
			// _menuItemToolbar
			// 
			this._menuItemToolbar.Name = "_menuItemToolbar";
			resources.ApplyResources( this._menuItemToolbar, "_menuItemToolbar" );
			this._menuItemToolbar.Click += new System.EventHandler( this.OnViewToolbar );
			// 
			// _menuItemStatusBar
			// 
			this._menuItemStatusBar.Name = "_menuItemStatusBar";
			resources.ApplyResources( this._menuItemStatusBar, "_menuItemStatusBar" );
			this._menuItemStatusBar.Click += new System.EventHandler( this.OnViewStatusBar );
			// 
			// _menuItemSideBar
			// 
			this._menuItemSideBar.Name = "_menuItemSideBar";
			resources.ApplyResources( this._menuItemSideBar, "_menuItemSideBar" );
			this._menuItemSideBar.Click += new System.EventHandler( this.OnViewSidebar );
			// 
			// _menuActions
			// 
			this._menuActions.Name = "_menuActions";
			resources.ApplyResources( this._menuActions, "_menuActions" );
			// 
			// _menuHelp
			// 
			this._menuHelp.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this._menuitemHelpContents,
            this._menuhelpIndex,
            this._seperatorObjectHelp,
            this._menuitemObjectHelp} );
			this._menuHelp.Name = "_menuHelp";
			resources.ApplyResources( this._menuHelp, "_menuHelp" );
			this._menuHelp.DropDownOpened += new System.EventHandler( this.OnHelpPopup );
			// 
			// _menuitemHelpContents
			// 
			this._menuitemHelpContents.Name = "_menuitemHelpContents";
			resources.ApplyResources( this._menuitemHelpContents, "_menuitemHelpContents" );
			this._menuitemHelpContents.Click += new System.EventHandler( this.OnHelpContents );
			// 
			// _menuhelpIndex
			// 
			this._menuhelpIndex.Name = "_menuhelpIndex";
			resources.ApplyResources( this._menuhelpIndex, "_menuhelpIndex" );
			this._menuhelpIndex.Click += new System.EventHandler( this.OnHelpIndex );
			// 
			// _seperatorObjectHelp
			// 
			this._seperatorObjectHelp.Name = "_seperatorObjectHelp";
			resources.ApplyResources( this._seperatorObjectHelp, "_seperatorObjectHelp" );
			// 
			// _menuitemObjectHelp
			// 
			this._menuitemObjectHelp.Name = "_menuitemObjectHelp";
			resources.ApplyResources( this._menuitemObjectHelp, "_menuitemObjectHelp" );
			this._menuitemObjectHelp.Click += new System.EventHandler( this.OnObjectHelp );
			// 
			// _toolStrip
			// 
			this._toolStrip.ClickThrough = true;
			this._toolStrip.DefaultButtons = null;
			this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._toolStrip.ImageScalingSize = new System.Drawing.Size( 24, 24 );
			resources.ApplyResources( this._toolStrip, "_toolStrip" );
			this._toolStrip.Name = "_toolStrip";
			this._toolStrip.ShowText = true;
			// 
			// _panelInteraction
			// 
			resources.ApplyResources( this._panelInteraction, "_panelInteraction" );
			this._panelInteraction.Name = "_panelInteraction";
			// 
			// _statusStrip
			// 
			resources.ApplyResources( this._statusStrip, "_statusStrip" );
			this._statusStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this._stripLabelID,
            this._stripLabelDuration,
            this._stripLabelRecord,
            this._stripLabelMonitor,
            this._stripLabelState} );
			this._statusStrip.Name = "_statusStrip";
			this._statusStrip.ShowItemToolTips = true;
			this._statusStrip.RightToLeftChanged += new System.EventHandler( this.StatusStripRightToLeftChanged );
			// 
			// _stripLabelID
			// 
			this._stripLabelID.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this._stripLabelID.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			this._stripLabelID.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources( this._stripLabelID, "_stripLabelID" );
			this._stripLabelID.Name = "_stripLabelID";
			// 
			// _stripLabelDuration
			// 
			this._stripLabelDuration.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this._stripLabelDuration.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			resources.ApplyResources( this._stripLabelDuration, "_stripLabelDuration" );
			this._stripLabelDuration.Name = "_stripLabelDuration";
			// 
			// _stripLabelRecord
			// 
			this._stripLabelRecord.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this._stripLabelRecord.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			this._stripLabelRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this._stripLabelRecord, "_stripLabelRecord" );
			this._stripLabelRecord.Name = "_stripLabelRecord";
			// 
			// _stripLabelMonitor
			// 
			this._stripLabelMonitor.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this._stripLabelMonitor.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			this._stripLabelMonitor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this._stripLabelMonitor, "_stripLabelMonitor" );
			this._stripLabelMonitor.Name = "_stripLabelMonitor";
			// 
			// _stripLabelState
			// 
			this._stripLabelState.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			resources.ApplyResources( this._stripLabelState, "_stripLabelState" );
			this._stripLabelState.Name = "_stripLabelState";
			this._stripLabelState.Spring = true;
			// 
			// _timerDuration
			// 
			this._timerDuration.Interval = 1000D;
			this._timerDuration.SynchronizingObject = this;
			this._timerDuration.Elapsed += new System.Timers.ElapsedEventHandler( this.OnDurationTimerElapsed );
			// 
			// _panelSeperator
			// 
			this._panelSeperator.BackColor = System.Drawing.SystemColors.ControlDark;
			resources.ApplyResources( this._panelSeperator, "_panelSeperator" );
			this._panelSeperator.Name = "_panelSeperator";
			// 
			// _printDialog
			// 
			this._printDialog.AllowPrintToFile = false;
			// 
			// _printPreviewDialog
			// 
			resources.ApplyResources( this._printPreviewDialog, "_printPreviewDialog" );
			this._printPreviewDialog.Name = "_printPreviewDialog";
			// 
			// _timerOwnerCheck
			// 
			this._timerOwnerCheck.AutoReset = false;
			this._timerOwnerCheck.SynchronizingObject = this;
			this._timerOwnerCheck.Elapsed += new System.Timers.ElapsedEventHandler( this.OnOwnerCheckTimerFired );
			// 
			// InteractionForm
			// 
			resources.ApplyResources( this, "$this" );
			this.Controls.Add( this._panelInteraction );
			this.Controls.Add( this._splitter );
			this.Controls.Add( this._panelRight );
			this.Controls.Add( this._statusStrip );
			this.Controls.Add( this._panelSeperator );
			this.Controls.Add( this._toolStrip );
			this.Controls.Add( this._mainMenu );
			this.DoubleBuffered = true;
			this.MainMenuStrip = this._mainMenu;
			this.Name = "InteractionForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.InteractionForm_FormClosed );
			this.Closing += new System.ComponentModel.CancelEventHandler( this.OnClosing );
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler( this.OnHelpRequested );
			this._panelRight.ResumeLayout( false );
			this._panelTabs.ResumeLayout( false );
			this._tabs.ResumeLayout( false );
			this._tabNotes.ResumeLayout( false );
			this._panelNotes.ResumeLayout( false );
			this._panelAddNote.ResumeLayout( false );
			this._tabLog.ResumeLayout( false );
			this._panelLog.ResumeLayout( false );
			this._panelWraupCode.ResumeLayout( false );
			this._panelWraupCode.PerformLayout();
			this._panelAccountCodes.ResumeLayout( false );
			this._panelAccountCodes.PerformLayout();
			this._mainMenu.ResumeLayout( false );
			this._mainMenu.PerformLayout();
			this._statusStrip.ResumeLayout( false );
			this._statusStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._timerDuration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._timerOwnerCheck)).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		private void Toolbar_SettingsChanged( object sender, EventArgs e )
		{
			// Persists both the toolbar's shown buttons and the show-text flag whenever the
			// toolbar reports a change.
			ProfileManager.SetValues( _guts.StorageLocation, TOOLBAR_BUTTON_LAYOUT, _toolStrip.GetShownButtons() );
			ProfileManager.SetValue( _guts.StorageLocation, TOOLBAR_SHOW_TEXT, _toolStrip.ShowText.ToString() );
		}

		private void OnViewStatusBar( object sender, EventArgs e )
		{
			// Toggles the status strip and stores the new state as the bool's string form, which
			// LoadSettings reads back with ToBool.
			_statusStrip.Visible = !_statusStrip.Visible;

			ProfileManager.SetValue( _guts.StorageLocation, STATUSSTRIP_VISIBLE, _statusStrip.Visible.ToString() );
		}

		private void OnViewToolbar( object sender, EventArgs e )
		{
			_toolStrip.Visible = !_toolStrip.Visible;

			ProfileManager.SetValue( _guts.StorageLocation, TOOLBAR_VISIBLE, _toolStrip.Visible.ToString() );
		}

		private void OnViewSidebar( object sender, EventArgs e )
		{
			// The collapsed state is saved by OnSplitterCollapsed, which handles the splitter's
			// CollapsedChanged event.
			_splitter.ToggleState();
		}

		private void OnClosing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// This handler for the Closing event stores the window position; the OnClosing
			// override further down runs the guts hook.
			LocalSettings.SaveFormPosition( this, _guts.StorageLocation );
		}

		private void OnClose( object sender, System.EventArgs e )
		{
			TraceTopics.Interactions.note( "InteractionForm.OnClose closing form intc:{}", _interactionObject );
			// Going through Close raises the closing events, so the position is saved and the guts
			// can cancel.
			Close();
		}

		private void OnViewPopup( object sender, System.EventArgs e )
		{
			// Check marks are re-synced with the actual state each time the View menu opens.
			_menuItemSideBar.Checked = !_splitter.IsCollapsed;
			_menuItemToolbar.Checked = _toolStrip.Visible;
			_menuItemStatusBar.Checked = _statusStrip.Visible;
		}

		private void OnSplitterMoved( object sender, System.Windows.Forms.SplitterEventArgs e )
		{
			// Each splitter move stores the side panel's current width in pixels.
			ProfileManager.SetValue( _guts.StorageLocation, RIGHT_PANEL_WIDTH, _panelRight.Width.ToString() );
		}

		private void OnSplitterCollapsed( object sender, EventArgs e )
		{
			ProfileManager.SetValue( _guts.StorageLocation, SIDE_BAR_COLLAPSED, _splitter.IsCollapsed.ToString() );
		}
		#endregion

		#region UI Updating

		/// <summary>
		/// Runs on the UI thread (AttributesChanged re-posts to it). It refreshes the form only
		/// while connected, with an interaction object and a valid flag, and otherwise disables the
		/// form. The ownership check comes first, then the common refresh, then updates keyed to
		/// the changed attributes, then the guts.
		/// </summary>
		private void UpdateForm( System.Collections.ObjectModel.ReadOnlyCollection<string> attributeNames )
		{
			// we can't be here if we aren't up
			if( ConnManager.Up && _interactionObject != null && _bValidInteraciton )
			{
				// call to check if user still owns the interaction, if it returns false, we have started the closing
				// the form in timer.
				try
				{
					if( VerifyUserOwnsInteraction() )
					{
						UpdateButtons();
						UpdateState();
						UpdateNameNumber();
						UpdateNotes();
						UpdateLog();

						// Only the attributes named in the event trigger these targeted updates; a
						// change to RecordersCombinedCount, for example, refreshes only the record
						// icon.
						foreach( string s in attributeNames )
						{
							if( s == InteractionAttributeName.State )
							{
								_bDisconnected = _interactionObject.IsDisconnected;
							}
							else if( s == InteractionAttributeName.RecordersCombinedCount )
							{
								UpdateIconPanel( _stripLabelRecord, _interactionObject.RecordersCombinedCount );
							}
							else if( s == InteractionAttributeName.MonitorsCombinedCount )
							{
								UpdateIconPanel( _stripLabelMonitor, _interactionObject.MonitorsCombinedCount );
							}
							else if( s == InteractionAttributeName.AccountCodeId )
							{
								_accm.UpdateSelection( _interactionObject.AccountCodeId );
							}
							else if( s == InteractionAttributeName.WrapUpCodeId )
							{
								_wuccm.UpdateSelection( _interactionObject.WrapUpCodeId );
							}
						}
						_guts.UpdateForm( EventArgs.Empty );
					}
				}
				catch( Exception ex )
				{
					TraceTopics.Interactions.exception( ex, "InteractionForm.UpdateForm" );
				}
			}
			else
			{
				Disable();
			}
		}

		/// <summary>
		/// Returns false only after it has started closing the form. A pending recheck timer skips
		/// the scan. Otherwise the user must appear, case-insensitively, in UserQueueNames. A
		/// missing user inside the grace period schedules a recheck; after it the form closes.
		/// Errors count as owned.
		/// </summary>
		private bool VerifyUserOwnsInteraction()
		{
			try
			{
				if( !_timerOwnerCheck.Enabled )
				{
					bool bUserOwns = false;
					foreach( string str in _interactionObject.UserQueueNames )
					{
						if( string.Compare( str, ConnManager.User, true ) == 0 )
						{
							// we found the user in one of the queues.
							bUserOwns = true;
							break;
						}
					}

					// if user doesn't own it.
					if( !bUserOwns )
					{
						// Example: a form loaded 1.2 s ago is inside the 3 s buffer and gets a
						// recheck 3 s later, when 4.2 s have passed and a missing user closes it.
						TimeSpan timeOpen = DateTime.Now - _timeFormLoaded;
						// if the form is new enough, we just let it check again in 3 seconds before closing.
						// we do this because timing otherwise as an allocation race condition.  If we close
						// right away we can have an empty form for a few seconds.
						if( timeOpen.TotalSeconds < FORM_OPEN_BUFFER )
						{
							TraceTopics.Interactions.note( "InteractionForm.VerifyUserOwnsInteraction user doesn't own interaction:{} yet, checking again in {} seconds", _interactionObject, FORM_OPEN_BUFFER );
							// 3 seconds times 1000 gives the 3000 ms interval a
							// System.Timers.Timer expects.
							_timerOwnerCheck.Interval = FORM_OPEN_BUFFER * 1000;
							_timerOwnerCheck.Start();
							return true;
						}
						TraceTopics.Interactions.note( "InteractionForm.UpdateForm closing form, no longer on user queue intc:{}", _interactionObject );
						// Cleared before Close so the OnClosing override skips the guts hook and
						// later updates and ticks stop.
						_bValidInteraciton = false;
						Close();
						return false;
					}
				}
			}
			catch( Exception ex )
			{
				// fall through and do what we normally do.
				TraceTopics.Interactions.exception( ex, "InteractionForm.VerifyUserOwnsInteraction" );
			}
			return true;
		}

		private void OnOwnerCheckTimerFired( object sender, ElapsedEventArgs e )
		{
			// Runs on the UI thread through SynchronizingObject; with AutoReset false the timer is
			// already disabled, so the scan actually runs.
			VerifyUserOwnsInteraction();
		}

		/// <summary>
		/// Picks the title format by which of RemoteDisplay and RemoteId are non-empty. For
		/// example, a name with an empty number gives the two-part format with the name, and with
		/// both empty the client-library interaction's ToString is used.
		/// </summary>
		private void UpdateNameNumber()
		{
			try
			{
				string name = _interactionObject.RemoteDisplay;
				string number = _interactionObject.RemoteId;
				if( IsSet( name ) && IsSet( number ) )
				{
					Text = String.Format( TITLEBAR_FORMAT_3, name, number, _guts.Type );
				}
				else if( IsSet( name ) )
				{
					Text = String.Format( TITLEBAR_FORMAT_2, name, _guts.Type );
				}
				else if( IsSet( number ) )
				{
					Text = String.Format( TITLEBAR_FORMAT_2, number, _guts.Type );
				}
				else
				{
					Text = String.Format( TITLEBAR_FORMAT_2, _interactionClientLib.ToString(), _guts.Type );
				}

				// The icon depends on the interaction state, and the status strip gets a bitmap
				// copy of it.
				Icon = _guts.GetTitleBarIcon( _interactionObject.State );
				// status strip needs a bitmap, scale not good how it is handled.
				_stripLabelState.Image = Icon.ToBitmap();	
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.UpdateNameNumber" );
				// On any failure the title falls back to the client-library interaction's
				// ToString.
				Text = string.Format( TITLEBAR_FORMAT_2, _interactionClientLib.ToString(), _guts.Type );
			}
		}

		private void UpdateLog()
		{
			try
			{
				// The log is replaced wholesale on each refresh rather than appended.
				_rtbLog.Text = _interactionObject.Log;
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.UpdateLog" );
			}
		}

		private void UpdateNotes()
		{
			try
			{
				_rtbNotes.Text = _interactionObject.Notes;
				// Re-enabled on each successful notes read; Disable turns it off again.
				_btAddNote.Enabled = true;
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.UpdateNotes" );
			}
		}

		private void UpdateState()
		{
			try
			{
				string state = _interactionObject.StateDescription;
				_stripLabelState.Text = state;
				_stripLabelState.ToolTipText = state;
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.UpdateState" );
			}
		}

		private void UpdateIconPanel( ToolStripStatusLabel panel, int value )
		{
			// A positive count shows the icon with the count as its tooltip; for example, 2
			// recorders gives a visible icon with tooltip "2". Zero or less hides it.
			if( value > 0 )
			{
				panel.Visible = true;
				panel.ToolTipText = value.ToString();
			}
			else
			{
				panel.Visible = false;
				panel.ToolTipText = string.Empty;
			}
		}

		/// <summary>
		/// Raises the <see cref="Form.Closing"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected override void OnClosing( CancelEventArgs e )
		{
			// only trigger if we are supposed to be here.
			if( _bValidInteraciton )
			{
				// The guts may cancel through e; it is skipped when the interaction is no longer
				// valid, such as after lost rights or a connection drop.
				_guts.OnClosing( e );
			}
			base.OnClosing( e );
		}

		private static bool IsSet( string s )
		{
			// Null and empty strings both count as unset.
			return ( s != null && s.Length > 0 );
		}

		private void Disable()
		{
			// A disposed form is left alone, including calls re-posted by BeginInvoke that arrive
			// after disposal.
			if( IsDisposed )
				return;

			if( InvokeRequired )
			{
				BeginInvoke( new MethodInvoker( Disable ) );
				return;
			}

			// Turns off note entry, refreshes the actions, lets the guts disable its own controls,
			// then disables the guts control itself.
			_btAddNote.Enabled = false;
			UpdateButtons();
			_guts.DisableForm( EventArgs.Empty );
			_guts.Enabled = false;
		}

		protected override void OnActivated( EventArgs e )
		{
			// Bringing the form to the front ends any taskbar flashing started by StartFlashing.
			StopFlashing();
			base.OnActivated( e );
		}

		delegate void UpdateFlashingDel( bool stop );
		public void StopFlashing() 
		{
			UpdateFlashing( true );
		}
		public void StartFlashing()
		{
			UpdateFlashing( false );
		}
		/// <summary>
		/// Marshals to the UI thread, ignores the request while no window handle exists, and
		/// ignores a start request when this form is already active. It then calls FlashWindowEx.
		/// </summary>
		private void UpdateFlashing( bool stop )
		{
			if ( this.InvokeRequired )
			{
				this.BeginInvoke( new UpdateFlashingDel( UpdateFlashing ),  new object[] { stop } );
				return;
			}

			// flash self.
			if( !IsHandleCreated )
			{
				TraceTopics.Interactions.status( "Interaction form ({}) does not have a handle created yet and an update to Flashing was received, ignoring.", _interactionObject );
				return;
			}
			else if( !stop && ActiveForm == this )
			{
				TraceTopics.Interactions.note( "Interaction form ({}) is the active form and a \"start flashing\" command was received, ignoring.", _interactionObject );
				return;
			}

			// flash the form window
			try
			{
				FLASHWINFO fwinfo = new FLASHWINFO();
				// FlashWindowEx requires cbSize to hold the marshalled size of the structure.
				fwinfo.cbSize = Convert.ToUInt32( Marshal.SizeOf( fwinfo ) ); 
				fwinfo.hwnd = Handle;
				// Stop uses FLASHW_STOP with count 0; start uses FLASHW_TIMERNOFG, which flashes
				// until the window comes to the foreground, with count 20 and timeout 0, the
				// default cursor blink rate.
				fwinfo.dwFlags = stop ? (uint) FlashFlags.FLASHW_STOP : (uint) ( FlashFlags.FLASHW_TIMERNOFG );
				fwinfo.uCount = stop ? (uint) 0 : (uint)20;
				fwinfo.dwTimeout = 0;
				TraceTopics.Interactions.note( "FlashWindowEx called for interaction form ({}) (stop={})", _interactionObject, stop );
				bool retVal = Win32.FlashWindowEx( ref fwinfo );
				TraceTopics.Interactions.verbose( "FlashWindowEx returned {}", retVal );
			}
			catch(Exception ex)
			{
				TraceTopics.Interactions.exception( ex, "Error while trying to flash the interaction form {}", _interactionObject );
			}
		}

		protected void UpdateButtons()
		{
			// since updatebuttons gets called from never ending threads
			// it can still try to get called after the null check and nr ipcclient.
			if ( this.InvokeRequired )
			{
				this.BeginInvoke( new MethodInvoker( UpdateButtons ) );
				return;
			}

			// the button strip only contains InteractionsActions
			foreach( PELMEDEX.ThinClient.Common.Action action in _guts.ActionsMain )
			{
				InteractionAction iAction = action as InteractionAction;
				if( iAction != null )
				{
					// Pushes the current interaction and queue into each InteractionAction; other
					// action types are left alone, and after a morph this hands them the new
					// interaction.
					iAction.SetInteractionAndQueue( _interactionClientLib, _scopedQueueName );
				}
			}

		}

		/// <summary>
		/// Attached to inbound-updated, outbound-updated and removed events; each of them just
		/// refreshes the buttons, without looking at the interaction passed in.
		/// </summary>
		private void MQE_OnUpdatedInteraction( Interaction intc, System.EventArgs e )
		{
			using( TraceTopics.Interactions.scope( "InteractionForm.MQE_OnUpdatedInteraction" ) )
			{
				try
				{
					UpdateButtons();
				}
				catch( Exception ex )
				{
					TraceTopics.Interactions.exception( ex );
				}
			}
		}

		/// <summary>
		/// Like UpdateButtons, but only StandardInteractionActions are asked to recompute their
		/// visibility.
		/// </summary>
		protected void UpdateButtonVisiblity()
		{
			if ( this.InvokeRequired )
			{
				this.BeginInvoke( new MethodInvoker( UpdateButtonVisiblity ) );
				return;
			}
			
			// the button strip only contains InteractionsActions
			foreach( PELMEDEX.ThinClient.Common.Action action in _guts.ActionsMain )
			{
				StandardInteractionAction iAction = action as StandardInteractionAction;
				if( iAction != null )
				{
					iAction.UpdateVisibility();
				}
			}
		}

		/// <summary>
		/// Lets the guts add a tab from any thread; a page already present, or a disposed form, is
		/// ignored.
		/// </summary>
		internal void AddTabPage( TabPage page )
		{
			if( InvokeRequired )
			{
				BeginInvoke( new AddTabPageDel( AddTabPage ), new object[] { page } );
				return;
			}

			if( !IsDisposed &&
				!_tabs.TabPages.Contains( page ) )
			{
				_tabs.TabPages.Add( page );
			}
		}

		/// <summary>
		/// <para>Handles the start watching interaction completed event which is sent after we are done registering.</para>
		/// </summary>
		/// <param name="sender">the sender</param>
		/// <param name="e">the async event args</param>
		private void StartWatchingCompleted( object sender, System.ComponentModel.AsyncCompletedEventArgs e )
		{
			// On an error the handler returns before the finally block, so the duration timer is
			// not started.
			if( e.Error != null )
			{
				TraceTopics.Interactions.exception( e.Error, "InteractionForm.StartWatchingCompleted" );
				return;
			}

			if( InvokeRequired )
			{
				// Re-posted to the UI thread so the guts callback and the timer start run there.
				BeginInvoke( new EventHandler<AsyncCompletedEventArgs>( StartWatchingCompleted ), new object[] { sender, e } );
			    return;
			}

			try
			{
				TraceTopics.Interactions.note( "InteractionForm.StartWatchingCompleted {}", _interactionObject );
				if( _guts != null ) 
				{
					_guts.InteractionStartWatchingCompleted();
				}
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.StartWatchingCompleted" );

			}
			finally
			{
				// The finally block shows a first duration and starts ticking even if the guts
				// callback throws.
				UpdateDurationValue(); 
				_timerDuration.Start();
			}
		}

		/// <summary>
		/// Re-posts itself to the UI thread, re-assigns the wrap-up manager's interaction, then
		/// refreshes from the changed attribute names.
		/// </summary>
		private void InteractionObject_AttributesChanged( object sender, PELMEDEX.IceLib.Interactions.AttributesEventArgs e )
		{
			TraceTopics.Interactions.verbose( "InteractionForm.InteractionObject_AttributesChanged {}", _interactionObject );
			if( InvokeRequired )
			{
				TraceTopics.Interactions.verbose( "InteractionForm.InteractionObject_AttributesChanged, reinvoking on main thread {}", _interactionObject );
				BeginInvoke( new EventHandler<PELMEDEX.IceLib.Interactions.AttributesEventArgs>( InteractionObject_AttributesChanged ), new object[] { sender, e } );
				return;
			}

			// our caching is a bit to stable, somtimes we are holding on to things that have changed because we don't
			// get an new event when something is hooked up.  this doesn't fix that, but makes it a little better.
			if (_wuccm != null)
			{
				_wuccm.Interaction = _interactionClientLib;
			}

			UpdateForm( e.InteractionAttributeNames );
		}

		private void InteractionObject_LostRights( object sender, EventArgs e )
		{
			TraceTopics.Interactions.note( "InteractionForm.InteractionObject_LostRights {}", _interactionObject );
            // This could get called more than once and the Close() seems to cause r4241 
			_bValidInteraciton = false;
			if( InvokeRequired )
			{
				BeginInvoke( new MethodInvoker( Close ) );
				return;
			}
			Close();
		}

		private void InteractionObject_Deallocated( object sender, EventArgs e )
		{
			TraceTopics.Interactions.note( "InteractionForm.InteractionObject_Deallocated {}", _interactionObject );
            // This could get called more than once and the Close() seems to cause r4241 
			_bValidInteraciton = false;
			if( InvokeRequired )
			{
				BeginInvoke( new MethodInvoker( Close ) );
				return;
			}
			Close();
		}

		/// <summary>
		/// The interaction became a different one, so the form switches over: it disables itself,
		/// unhooks from the old object, takes the new object and a client-library Interaction built
		/// from its id, then watches the new one and becomes valid again.
		/// </summary>
		private void InteractionObject_Morphed( object sender, InteractionEventArgs e )
		{
			TraceTopics.Interactions.note( "InteractionForm.InteractionObject_Morphed changing form from intc:{} to intc:{}", _interactionObject, e.Interaction );
			Disable();
			StopWatching();
			_interactionClientLib = new Interaction( e.Interaction.InteractionId.Id );
			_interactionObject = e.Interaction;
			StartWatching();
		}

		internal bool IsValidInteraction
		{
			get
			{
				// Read-only view of the flag that gates updates, duration ticks and the guts
				// closing hook.
				return _bValidInteraciton;
			}
		}

		// This is our heart beat.  We set a timer from our own event handler start watching so it stays in sequence
		// with the state checks we need to run.  If there is a client call lost here, we leave network thread so we don't
		// kill any other events.
		private void StopWatching()
		{
			try
			{
				// Cleared first so duration ticks and attribute updates stop acting while the form
				// is torn down.
				_bValidInteraciton = false;
				_timerDuration.Stop();
				if( _watchedInteraction != null )
				{
					// Handlers come off _watchedInteraction, the object they were attached to,
					// which after a morph is no longer _interactionObject.
					_watchedInteraction.AttributesChanged -= new EventHandler<PELMEDEX.IceLib.Interactions.AttributesEventArgs>( InteractionObject_AttributesChanged );
					_watchedInteraction.LostRights -= new EventHandler( InteractionObject_LostRights );
					_watchedInteraction.Morphed -= new EventHandler<PELMEDEX.IceLib.Interactions.InteractionEventArgs>( InteractionObject_Morphed );
					_watchedInteraction.Deallocated -= new EventHandler( InteractionObject_Deallocated );
				}
				// The server-side stop is requested only while connected, and only then is
				// _watchedInteraction cleared.
				if( ConnManager.Up && _watchedInteraction != null )
				{
					TraceTopics.Interactions.note( "InteractionForm.StopWatching {}", _watchedInteraction );
                    _interactionObject.StopWatchingAsync( null, null );
					_watchedInteraction = null;
				}
				// Removing a new delegate for the same method and target detaches the one added in
				// StartWatching, by C# delegate equality.
				PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnUpdatedInboundInteraction -= new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler( MQE_OnUpdatedInteraction );
				PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction -= new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler( MQE_OnUpdatedInteraction );
				PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnInteractionRemoved -= new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler( MQE_OnUpdatedInteraction );
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.StopWatching {}", _interactionObject );
			}
		}

		/// <summary>
		/// Remembers which IceLib object currently has this form's handlers, so StopWatching
		/// detaches from the right one.
		/// </summary>
		private PELMEDEX.IceLib.Interactions.Interaction _watchedInteraction = null;
		private void StartWatching()
		{
			try
			{
				if( ConnManager.Up && _interactionObject != null )
				{

					// Attributes the guts needs beyond the form's defaults.
					string[] aInteractionAttributeNames = _guts.GetInteractionAttributes();
					// The form's four defaults, plus whatever AddNecessaryAttributes adds, come
					// first and the guts names follow; for example, with N defaults and 3 guts
					// names the array has N + 3 entries and the guts names sit at N to N + 2.
					// Duplicates are not removed.
					string[] aDefaultAttributeNames = IntcHelpers.AddNecessaryAttributes( new string[]
					{
						"Eic_MonitorsCombinedCount",
						"Eic_RecordersCombinedCount",
						"Eic_Note",
						"CallLog"
					} );

					string[] aInteractionAttributeNamesAggregate = new string[aDefaultAttributeNames.Length + aInteractionAttributeNames.Length];
					for( int i = 0; i < aDefaultAttributeNames.Length; ++i)
					{
						aInteractionAttributeNamesAggregate[i] = aDefaultAttributeNames[i];
					}
					for( int i = 0; i < aInteractionAttributeNames.Length; ++i)
					{
						aInteractionAttributeNamesAggregate[i+aDefaultAttributeNames.Length] = aInteractionAttributeNames[i];
					}

					if( _interactionObject != null )
					{
						// Marked valid and all four handlers attached before the asynchronous
						// start is requested.
						_bValidInteraciton = true;
						_interactionObject.AttributesChanged += new EventHandler<PELMEDEX.IceLib.Interactions.AttributesEventArgs>( InteractionObject_AttributesChanged );
						_interactionObject.LostRights += new EventHandler( InteractionObject_LostRights );
						_interactionObject.Morphed += new EventHandler<PELMEDEX.IceLib.Interactions.InteractionEventArgs>( InteractionObject_Morphed );
						_interactionObject.Deallocated += new EventHandler( InteractionObject_Deallocated );
						_watchedInteraction = _interactionObject;
						// StartWatchingCompleted is the completion callback; the interaction
						// itself is passed as the user state.
						_interactionObject.StartWatchingAsync( aInteractionAttributeNamesAggregate, StartWatchingCompleted, _interactionObject );
						PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnUpdatedInboundInteraction += new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler( MQE_OnUpdatedInteraction );
						PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction += new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler( MQE_OnUpdatedInteraction );
						PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnInteractionRemoved += new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler( MQE_OnUpdatedInteraction );
					}
				}
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.StartWatching {}", _interactionObject );
			}
		}

		/// <summary>
		/// the new connection event was triggered, everything should be ok.
		/// </summary>
		public void NewConn()
		{
			// The first call only sets _bBeenHere; any later call is traced as an error.
			TraceTopics.Interactions.note( "InteractionForm.NewConn intc:{}", _interactionObject );
			if( _bBeenHere )
			{
				TraceTopics.Interactions.error( "InteractionForm.NewConn this shouldn't be getting called intc:{}", _interactionObject );
			}
			_bBeenHere = true;
		}

		bool _bBeenHere = false;
		/// <summary>
		/// the conn was killed from the client app or someplace else, close down the form.
		/// </summary>
		public void ConnKilled()
		{
			TraceTopics.Interactions.note( "InteractionForm.ConnKilled closing form intc:{}", _interactionObject );
			// Invalidated before closing so the guts closing hook is skipped and updates stop.
			_bValidInteraciton = false;
			Close();
		}

		public void ConnDown()
		{
			TraceTopics.Interactions.note( "InteractionForm.ConnDown closing form intc:{}", _interactionObject );
			// Same as ConnKilled: a lost connection closes the form.
			_bValidInteraciton = false;
			Close();
		}

		public void ConnUp()
		{
			// this handler should just getting called to being with
			TraceTopics.Interactions.error( "InteractionForm.ConnUp this shouldn't be getting called intc:{}", _interactionObject );
		}

		/// <summary>
		/// File changes are ignored; only value changes matter here.
		/// </summary>
		public void UserSettingsFileChanged(string p_FileName)
		{
		}
		 
		public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
		{
			// for changes to the EndChat button allow or disallow.
			UpdateButtonVisiblity();
		}

		private void OnDurationTimerElapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
			// Runs on the UI thread because the timer's SynchronizingObject is this form.
			UpdateDurationValue();
		}

		/// <summary>
		/// Stops ticking when the form is disposed, the interaction is invalid or the call is
		/// disconnected, leaving the last value shown. Otherwise it formats the interaction's
		/// Duration for the status strip.
		/// </summary>
		private void UpdateDurationValue()
		{
			if( InvokeRequired )
			{
				BeginInvoke( new MethodInvoker( UpdateDurationValue ) );
				return;
			}

			if( IsDisposed || !_bValidInteraciton )
			{
				_timerDuration.Stop();
				return;
			}

			if( _bDisconnected )
			{
				TraceTopics.Interactions.note( "InteractonForm.GetDurationValue stopping duration ticking because intc:{} is disconnected. Last duration:{}", _interactionClientLib, _stripLabelDuration.Text );
				_timerDuration.Stop();
				return;
			}

			try
			{
				if( ConnManager.Up && _interactionObject != null )
				{
					_stripLabelDuration.Text = PELMEDEX.ThinClient.Common.DateTimeHelpers.FormatDuration( _interactionObject.Duration );
				}
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.UpdateDurationValue" );
			}
		}

		#endregion

		private void _btAddNote_Click(object sender, System.EventArgs e)
		{
			// Opens the note form for this interaction, with this form passed along.
			NoteForm.ShowCommonForm( _interactionClientLib, this );
		}

		private void OnFilePrint( object sender, EventArgs e )
		{
			try
			{
				// A guts without a PrintDocument prints through its own OnFilePrint instead of the
				// shared dialog.
				if( _guts.PrintDocument == null )
				{
					TraceTopics.Interactions.note( "InteractionsForm.OnFilePrintPreview -_guts.PrintDocument == null, calling _guts.OnFilePrintPreview to handle the printing" );
					_guts.OnFilePrint(sender, e);
					return;
				}

				_printDialog.Document = _guts.PrintDocument;
				DialogResult diaResult = _printDialog.ShowDialog();
				if( diaResult == DialogResult.OK )
				{
					// Printing happens only when the user confirms the print dialog with OK.
					_printDialog.Document.Print();
				}
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.OnFilePrint {}", _interactionClientLib );
			}
		}

		private void OnFilePrintPreview( object sender, EventArgs e )
		{
			try
			{
				if( _guts.PrintDocument == null )
				{
					TraceTopics.Interactions.note( "InteractionsForm.OnFilePrintPreview -_guts.PrintDocument == null, calling _guts.OnFilePrintPreview to handle the printing" );
					// As with printing, a guts without a PrintDocument handles its own preview.
					_guts.OnFilePrintPreview(sender, e);
					return;
				}
				_printPreviewDialog.Document = _guts.PrintDocument;
				_printPreviewDialog.ShowDialog();
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.OnFilePrintPreview {}", _interactionClientLib );
			}
		}
		
		private void OnFilePageSetup( object sender, EventArgs e )
		{
			try
			{
				// The File menu shows this item only when the guts has a PrintDocument.
				PageSetupDialog dialogBox = new PageSetupDialog();
				dialogBox.Document = _guts.PrintDocument;
				dialogBox.ShowDialog();
			}
			catch( Exception ex )
			{
				TraceTopics.Interactions.exception( ex, "InteractionForm.OnFilePageSetup {}", _interactionClientLib );
			}
		}

		private void OnFileMenuPopup( object sender, EventArgs e )
		{
			// Recomputed each time the File menu opens, because the guts' print support and
			// document can change.
			bool supportsPrinting = false;
			if( _guts != null && _guts.SupportsPrinting )
			{
				supportsPrinting = true;
			}

			_menuitemPageSetup.Visible = supportsPrinting && _guts.PrintDocument != null;
			// Print, preview and their separator follow SupportsPrinting alone; page setup also
			// needs a PrintDocument.
			_menuitemPrint.Visible = _menuitemPrintPreview.Visible = _menuitemPrintSeperator.Visible = supportsPrinting;
		}

		private void OnHelpRequested( object sender, System.Windows.Forms.HelpEventArgs hlpevent )
		{
			using( TraceTopics.Interactions.scope( "InteractoionForm.OnHelpRequested" ) )
			{
				// F1 shows the object's help, and Handled stops the event from being processed
				// further.
				ShowObjectHelp();
				hlpevent.Handled = true;
			}
		}

		private void OnHelpContents( object sender, EventArgs e )
		{
			using( TraceTopics.Interactions.scope( "InteractoionForm.OnHelpContents" ) )
			{
				// General help contents, independent of the interaction type.
				PrimeForm.ShowHelp();
			}
		}

		private void OnHelpIndex( object sender, EventArgs e )
		{
			using( TraceTopics.Interactions.scope( "InteractoionForm.OnHelpIndex" ) )
			{
				PrimeForm.ShowHelpIndex();
			}
		}

		private void OnObjectHelp( object sender, EventArgs e )
		{
			using( TraceTopics.Interactions.scope( "InteractoionForm.OnObjectHelp" ) )
			{
				ShowObjectHelp();
			}
		}

		private void OnHelpPopup( object sender, EventArgs e )
		{
			// The object-help item and its separator appear only when the guts has a HelpID of
			// zero or more; the label comes from the guts.
			bool bHasHelp = _guts != null && _guts.HelpID >= 0;
			_menuitemObjectHelp.Visible = bHasHelp;
			_seperatorObjectHelp.Visible = _menuitemObjectHelp.Visible;
			if( _guts != null )
			{
				_menuitemObjectHelp.Text = _guts.HelpMenuLabel;
			}
		}

		private void ShowObjectHelp()
		{
			// A negative HelpID, or no guts, falls back to general help.
			if( _guts != null && _guts.HelpID >= 0 )
			{
				PrimeForm.ShowHelp( _guts.HelpID );
			}
			else
			{
				PrimeForm.ShowHelp();
			}
		}

		private void InteractionForm_FormClosed( object sender, FormClosedEventArgs e )
		{
			// Disables the owner-check timer so a pending recheck does not fire on a closed form.
			_timerOwnerCheck.Enabled = false;
		}

		/// <summary>
		/// <para>Handles the <see cref="Control.RightToLeftChanged"/> event for 
		/// the <see cref="StatusStrip"/>, since the <see cref="StatusStrip"/> 
		/// isn't RightToLeft friendly, it must be handled manually.</para>
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		private void StatusStripRightToLeftChanged( object sender, EventArgs e )
		{
			// Labels get a right-side border for left-to-right layout and a left-side border when
			// the form's RightToLeft is Yes, so the separators sit between labels either way.
			var borderSides = ToolStripStatusLabelBorderSides.Right;
			
			if( RightToLeft == RightToLeft.Yes )
			{
				borderSides = ToolStripStatusLabelBorderSides.Left;
			}

			_stripLabelID.BorderSides = borderSides;
			_stripLabelDuration.BorderSides = borderSides;
			_stripLabelRecord.BorderSides = borderSides;
			_stripLabelMonitor.BorderSides = borderSides;
			_stripLabelState.BorderSides = borderSides;
		}
	}
}
