using System;
using System.Collections;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientLib;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	public partial class CallControlToolbar : ICallControlImpl, IDisposable
	{
		/// <summary>
		/// These tag strings identify each control on the bar. The GUID suffix keeps them apart
		/// from tags that other add-ins may use.
		/// </summary>
		public const string I3_CALL_CONTROL_TOOLBAR = "I3_CALL_CONTROL_TOOLBAR_{B84004A0-FB94-4aff-8E8A-2CF8D0BED9AA}";

		public const string I3_CALL_CONTROL_HELP	= "I3_CALL_CONTROL_HELP_{57664743-6247-4608-90B4-351078AD081D}";
		public const string I3_CALL_CONTROL_CALLER_INFO	= "I3_CALL_CONTROL_CALLER_INFO_{863FFA05-966E-4d8a-A734-472F52E4E9EA}";
		public const string I3_CALL_CONTROL_ACTION_PICKUP = "I3_CALL_CONTROL_ACTION_PICKUP_{CDBF7585-A568-4073-BCFA-056298E244BC}";
		public const string I3_CALL_CONTROL_ACTION_HOLD	= "I3_CALL_CONTROL_ACTION_HOLD_{4941FC96-860E-430b-AD09-FC8664768D96}";
		public const string I3_CALL_CONTROL_ACTION_TRANSFER	= "I3_CALL_CONTROL_ACTION_TRANSFER_{AE862BA5-5392-4eec-8095-E20E67C0A8F2}";
		public const string I3_CALL_CONTROL_ACTION_VOICEMAIL = "I3_CALL_CONTROL_ACTION_VOICEMAIL_{3B01217E-4722-4fb2-9EBF-D86AAD5AACE1}";
		public const string I3_CALL_CONTROL_ACTION_DISCONNECT = "I3_CALL_CONTROL_ACTION_DISCONNECT_{C3C4EEC7-61D9-443d-A9BA-CD5EB4061E8F}";
		public const string I3_CALL_CONTROL_ACTION_LISTEN = "I3_CALL_CONTROL_ACTION_LISTEN_{7F659D97-A286-4a06-953F-95D2848B4438}";
		public const string I3_CALL_CONTROL_ACTION_RECORD = "I3_CALL_CONTROL_ACTION_RECORD_{CBA28117-1D95-41bc-B0B2-D08E0F3891C6}";
		public const string I3_CALL_CONTROL_ACTION_PAUSE = "I3_CALL_CONTROL_ACTION_PAUSE_{A3D319D3-6557-4ac1-974C-B43BF6F3F8C5}";
		public const string I3_CALL_CONTROL_ACTION_MUTE = "I3_CALL_CONTROL_ACTION_MUTE_{2BBCBBF4-82A9-49af-9ED2-DA1234AF7465}";
		public const string I3_CALL_CONTROL_ACTION_ASSISTANCE = "I3_CALL_CONTROL_ACTION_ASSISTANCE_{93A4BA98-2F85-456a-AFFB-B951857E0AAD}";
		public const string I3_CALL_CONTROL_ACTION_PRIVATE = "I3_CALL_CONTROL_ACTION_PRIVATE_{4C1302A2-EBF2-4d1c-ABC9-173466865C6C}";

		private Disp_CommandBar	m_callControlToolbar = null;

		/// <summary>
		/// This is filled in by the static constructor, before any instance can need it.
		/// </summary>
		private static string		s_noCallerInfo = "";

		private OfficeBarCallControlButton	m_pickup;
		private OfficeBarCallControlButton	m_disconnect;
		private OfficeBarCallControlButton	m_hold;
		private OfficeBarCallControlButton	m_transfer;
		private OfficeBarCallControlButton	m_voicemail;
		private OfficeBarCallControlButton	m_listen;
		private OfficeBarCallControlButton	m_record;
		private OfficeBarCallControlButton	m_pause;
		private OfficeBarCallControlButton	m_mute;
		private OfficeBarCallControlButton	m_private;
		private OfficeBarCallControlButton	m_assistance;

		private Disp_CommandBarButton	m_callerInfo;
		private Disp_CommandBarButton	m_help;

		private static string				s_helpButtonCaption = Localization.LoadString("TOOLBAR_HELP_BUTTON_TOOLTIP");
		private static OfficeButtonImages	s_helpButtonCommandBarButtonImage = new OfficeButtonImages(ImageHelpers.HelpButtonIcon);

		private static bool					s_bCreationAllowed = true;

		public static bool CreationAllowed
		{
			get
			{
				return s_bCreationAllowed;
			}

			set
			{
				s_bCreationAllowed = value;
			}
		}

		static CallControlToolbar()
		{
			using( TraceTopics.OfficeBase.scope("InitializeStatics") )
			{
				TraceTopics.OfficeBase.note("Initializing CallControl static data.");
				// The text is loaded once here, because every caller-ID update with no data shows
				// it.
				s_noCallerInfo = Localization.LoadString("NO_CALLER_INFO");
			}
		}

		public Disp_CommandBar CommandBar
		{
			get
			{
				return m_callControlToolbar;
			}
		}

		public static bool CommandBarsContainsCallControlToolbar(Disp_CommandBars CmdBars)
		{
			// The toolbar is looked up by its label. A null CommandBars collection counts as not
			// found.
			return ( ( CmdBars != null ) && ( CmdBars.GetCommandBarByName(OfficeBase.CallControlToolbarLabel) != null ) ) ;
		}
		
		public CallControlToolbar(Disp_CommandBars CmdBars)
		{
			using( TraceTopics.OfficeBase.scope("CallControlToolbar ctor") )
			{
				// Callers must check CreationAllowed first, or this constructor throws.
				if( ! s_bCreationAllowed )
				{
					throw new Exception("Unable to create CallControlToolbar.  Creation has been suppressed.  Check CreationAllowed static before trying to create if you don't want to have the constructor throw!");
				}

				// Create the Call Control Toolbar.
				bool bToolbarExists = false;

				// The toolbar is found by its control tag, not by its label alone. The GUID suffix
				// in I3_CALL_CONTROL_TOOLBAR keeps that tag distinct from other command bars.
				m_callControlToolbar = ToolbarHelpers.GetCommandBarByControlTag(CmdBars, I3_CALL_CONTROL_TOOLBAR, OfficeBase.CallControlToolbarLabel, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, true, ref bToolbarExists);

				// When no command bar is returned, the object is left with a null CommandBar and
				// no callback is registered.
				if( m_callControlToolbar == null )
				{
					// No command bar could be found - do not want to add buttons to the wrong command bar.
					return;
				}

				// Check to see if we created it or not.
				if( ! bToolbarExists )
				{
					// We've got it already, forget about this.
					TraceTopics.OfficeBase.note("Not creating call control toolbar because call control toolbar already exists.");

					// Setting this to null will cause the destructor not to do anything as well!
					m_callControlToolbar = null;
					return;
				}

				// The image setter and the callback registration are reached only when this
				// instance keeps the command bar. An instance that returned early gets no updates.
				OfficeBase.SetImages(new OfficeBase.ImageSetter(FixButtons));
				CallControlMultiBase.Instance().AddCallControlCallback(this);

				if( bToolbarExists )
				{
					m_callControlToolbar.Visible = true;
				}

				// Set the protection so that the menu cannot be removed from the IPMenuToolbar.
				m_callControlToolbar.Protection = Microsoft.Office.Core.MsoBarProtection.msoBarNoCustomize;
			}
		}

		private ArrayList m_buttons = new ArrayList();
		
		private delegate void UpdateLoginInfoDelegate( bool p_Connected, Session p_Session );

		public void UpdateLoginInfo( bool p_Connected, Session p_Session )
		{
			// Toolbar state can only be touched on the interface thread. Calls from other threads
			// are re-posted there with BeginInvoke, which returns at once, so the caller is not
			// blocked while the toolbar updates.
			if( OfficeBase.BasePrimeForm.InvokeRequired )
			{
				UpdateLoginInfoDelegate theDelegate = new UpdateLoginInfoDelegate(UpdateLoginInfo);
				OfficeBase.BasePrimeForm.BeginInvoke(theDelegate, new object[] {p_Connected, p_Session});
				return;
			}
			
			foreach( OfficeBarCallControlButton button in m_buttons )
			{
				button.UpdateForLogin(p_Connected);
			}
		}

		private delegate void UpdateCallerIDDelegate( string p_RemoteID, string p_RemoteName );

		public void UpdateCallerID( string p_RemoteID, string p_RemoteName )
		{
			if( OfficeBase.BasePrimeForm.InvokeRequired )
			{
				UpdateCallerIDDelegate theDelegate = new UpdateCallerIDDelegate(UpdateCallerID);
				OfficeBase.BasePrimeForm.BeginInvoke(theDelegate, new object[] {p_RemoteID, p_RemoteName});
				return;
			}
			
			string displayCallerInfo = null;
			bool enableCallerInfoButton;
			// Both arguments must be non-null, because Length is read on each of them. When both
			// are empty, the localized no-caller text is shown and the button is disabled.
			if( (p_RemoteID.Length == 0) && (p_RemoteName.Length == 0) )
			{
				displayCallerInfo = s_noCallerInfo;
				enableCallerInfoButton = false;
			}
			else if( (p_RemoteID.Length == 0) || (p_RemoteName.Length == 0) )
			{
				// When only one of the two values is present, it is shown on its own, with no
				// separator.
				displayCallerInfo = p_RemoteID + p_RemoteName;
				enableCallerInfoButton = true;
			}
			else
			{
				// When both values are present, they are joined with " - ", for example "100" and
				// "Front desk" give "100 - Front desk".
				displayCallerInfo = p_RemoteID + " - " + p_RemoteName;
				enableCallerInfoButton = true;
			}

			if( m_callerInfo != null )
			{
				// Caption and Enabled are written only when they change, which avoids needless COM
				// property sets on every update.
				if( m_callerInfo.Caption != displayCallerInfo )
				{
					m_callerInfo.Caption = displayCallerInfo;
				}
				if( m_callerInfo.Enabled != enableCallerInfoButton )
				{
					m_callerInfo.Enabled = enableCallerInfoButton;
				}
			}
		}
		public bool PopInteraction( Session p_Session, PELMEDEX.ThinClient.Interaction p_Interaction )
		{
			using( TraceTopics.OfficeBase.scope("PopInteraction") )
			{
				TraceTopics.OfficeBase.note("Returning false.");
				// Returning false here means this toolbar never handles the interaction pop
				// itself.
				return false;
			}
		}

		public string[] GetWatchedAttributes()
		{
			using( TraceTopics.OfficeBase.scope("GetWatchedAttributes") )
			{
				TraceTopics.OfficeBase.note("Returning 0 element string array for watched attributes.");
				// An empty array means no interaction attributes are watched for this toolbar.
				return new string[0];
			}
		}

		private delegate void UpdateButtonVisibilityDelegate( int p_Capabilities );

		public void UpdateButtonVisibility(int p_Capabilities)
		{
			if( OfficeBase.BasePrimeForm.InvokeRequired )
			{
				UpdateButtonVisibilityDelegate theDelegate = new UpdateButtonVisibilityDelegate(UpdateButtonVisibility);
				OfficeBase.BasePrimeForm.BeginInvoke(theDelegate, new object[] {p_Capabilities});
				return;
			}
			
			foreach( OfficeBarCallControlButton button in m_buttons )
			{
				button.UpdateButtonVisibility(p_Capabilities);
			}
		}

		public string GetAppName()
		{
			using( TraceTopics.OfficeBase.scope("GetAppName") )
			{
				System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();

				// This is the host executable name without its extension, for example "app.exe"
				// gives "app".
				string appName = System.IO.Path.GetFileNameWithoutExtension(process.MainModule.ModuleName);

				TraceTopics.OfficeBase.note("Returning '{}' from GetAppName.",appName);

				return appName;
			}
		}

		private delegate void UpdateButtonStateDelegate( ButtonStateParams p_Params );

		public void UpdateButtonState(ButtonStateParams p_Params)
		{
			try
			{
				if( OfficeBase.BasePrimeForm.InvokeRequired )
				{
					UpdateButtonStateDelegate theDelegate = new UpdateButtonStateDelegate(UpdateButtonState);
					OfficeBase.BasePrimeForm.BeginInvoke(theDelegate, new object[] {p_Params});
					return;
				}
			
				foreach( OfficeBarCallControlButton button in m_buttons )
				{
					// The pending flag is re-checked before every COM write. Once a newer state
					// update has been queued, this stale pass stops part way through and leaves
					// the remaining buttons for the newer pass.
					if( CallControlMultiBase.ButtonStateUpdatesPending )
					{
						return;
					}
					button.UpdateForCapabilities(p_Params.Capabilities);
				}

				if( m_hold != null )
				{
					// The same check sits before each pushed-state write, for the same reason.
					// Moving these writes above the check would let an outdated hold, mute, pause,
					// private, record or listen state be shown.
					if( CallControlMultiBase.ButtonStateUpdatesPending )
					{
						return;
					}
					m_hold.SetPushedState(p_Params.Held);
				}

				if( m_mute != null )
				{
					if( CallControlMultiBase.ButtonStateUpdatesPending )
					{
						return;
					}
					m_mute.SetPushedState(p_Params.Muted);
				}

				if( m_pause != null )
				{
					if( CallControlMultiBase.ButtonStateUpdatesPending )
					{
						return;
					}
					m_pause.SetPushedState(p_Params.Paused);
				}

				if( m_private != null )
				{
					if( CallControlMultiBase.ButtonStateUpdatesPending )
					{
						return;
					}
					m_private.SetPushedState(p_Params.Private);
				}

				if( m_record != null )
				{
					if( CallControlMultiBase.ButtonStateUpdatesPending )
					{
						return;
					}
					m_record.SetPushedState(p_Params.Recorded);
				}

				if( m_listen != null )
				{
					if( CallControlMultiBase.ButtonStateUpdatesPending )
					{
						return;
					}
					m_listen.SetPushedState(p_Params.Listening);
				}
			}
			catch( Exception exc )
			{
				// Exceptions are traced and swallowed here. This call may run from a BeginInvoke
				// on the interface thread, where nothing would catch an exception thrown out of
				// it.
				TraceTopics.OfficeBase.exception(exc, "Exception caught in UpdateButtonState");
			}
		}

		public void PerformCustomAction(string p_Command, Session p_Session)
		{
			using( TraceTopics.OfficeBase.scope("PerformCustomAction") )
			{
				TraceTopics.OfficeBase.note("CustomAction command is '{}'",p_Command);
			}
		}

		public void Dispose()
		{
			using( TraceTopics.OfficeBase.scope("CallControlToolbar::Dispose") )
			{
				// Cleanup does the real teardown. Dispose only wraps it in a trace scope.
				Cleanup();
			}
		}

		private void m_help_click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// This opens the call control topic in the help file of the main form.
			Help.ShowHelp(PrimeForm.Form, PrimeForm.Form.HelpFile, HelpNavigator.Topic, "Using_Call_Control_Toolbar.htm");
		}

		private void CallerInfo_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// Popping the client goes through the same op queue as the call buttons. It therefore
			// runs on a worker thread, in order with any other queued actions.
			OfficeBarCallControlButton.AddCallControlOp(CallControlBase.CommandPopClient, true);
		}
	}

	internal partial class OfficeBarCallControlButton
	{
		protected static ArrayList			s_CallControlOps				= new ArrayList();

		protected int							m_capability;
		protected Disp_CommandBarButton		m_button		= null;

		private static Hashtable			s_officeButtonImages			= new Hashtable();
		private static Hashtable			s_buttonBitmaps					= new Hashtable();
		private static Hashtable			s_buttonBitmapMasks				= new Hashtable();	
		protected eActnType							m_actionType;

		public static void AddCallControlOp(string Op, bool startProcessing)
		{
			// Null and empty ops are dropped here. This is what keeps the empty string free to act
			// as the end-of-queue marker in ExecuteOps.
			if( Op != null && Op.Length > 0 )
			{
				lock( s_CallControlOps )
				{
					s_CallControlOps.Add( Op );
				}
				if( startProcessing )
				{
					ProcessOps();
				}
			}
		}

		protected static void ProcessOps()
		{
			lock( s_CallControlOps )
			{
				if( s_CallControlOps.Count > 0)
				{
					// A new thread is started for each processing request. A thread that finds the
					// queue already drained by an earlier thread simply exits.
					System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(ExecuteOps));
					if( thread != null )
					{
						thread.Start();
					}
				}
			}
		}

		protected static void ExecuteOps(  )
		{
			// The queue lock is held while every op is performed. Ops therefore run one at a time,
			// in the order they were added, even when several worker threads have been started.
			// Monitor locks are re-entrant, so the nested lock in GetCallControlOp does not block
			// this thread.
			lock( s_CallControlOps )
			{
				// The loop stops when GetCallControlOp returns an empty string. AddCallControlOp
				// never queues a null or empty op, so an empty string can only mean the queue is
				// drained.
				for( string Op = GetCallControlOp(); Op.Length > 0; Op = GetCallControlOp() )
				{
					CallControlMultiBase.CallControlBaseInstance.PerformAction( Op );
				}
			}
		}

		protected static string GetCallControlOp()
		{
			lock( s_CallControlOps )
			{
				if( s_CallControlOps.Count == 0 )
				{
					return "";
				}
				// Ops are taken from the front of the list, so they are performed first in, first
				// out.
				string Op = (string)s_CallControlOps[0];
				s_CallControlOps.RemoveAt(0);
				return Op;
			}
		}

		/// <summary>
		/// The base handler only traces the click. Each button subclass overrides it to queue its
		/// own command.
		/// </summary>
		protected virtual void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Call control toolbar button clicked.  Click handler not overridden.  Doing nothing.  Button action is {}",m_actionType);
		}

		protected void ProcessActionOnOtherThread(string ActionToPerform)
		{
			// Queuing and starting processing in one call means the click handler returns at once,
			// while the action itself runs on a worker thread.
			AddCallControlOp(ActionToPerform, true);
		}

		private static System.Drawing.Bitmap GetMaskForBitmap(System.Drawing.Bitmap BMP)
		{
			if( BMP == null )
				return null;

			// The source is cloned, so the bitmap cached for the action type is never altered by
			// the mask pass.
			System.Drawing.Bitmap mask = (System.Drawing.Bitmap)BMP.Clone();
			
			// The background colour is sampled at (1,1), not (0,0). Every pixel that differs from
			// it becomes black and every pixel that matches becomes white, giving a two-colour
			// mask the same size as the image.
			System.Drawing.Color backgroundColor = mask.GetPixel(1,1);

			for( int x = 0; x < mask.Width; x++ )
			{
				for( int y = 0; y < mask.Height; y++ )
				{
					if( mask.GetPixel(x,y) != backgroundColor )
					{
						mask.SetPixel(x,y,System.Drawing.Color.Black );
					}
					else
					{
						mask.SetPixel(x,y,System.Drawing.Color.White );
					}
				}
			}

			// The corner pixel is forced to white after the loop, whatever colour it had in the
			// source.
			mask.SetPixel(0,0,System.Drawing.Color.White);

			return mask;
		}

		private static System.Drawing.Bitmap FixBitmap(System.Drawing.Bitmap BMP)
		{
			if( BMP == null )
				return null;

			System.Drawing.Bitmap fixedBitmap = (System.Drawing.Bitmap)BMP.Clone();
			
			// Here the background is taken from (0,0). Every pixel of that colour is turned white,
			// and all other pixels keep their colour.
			System.Drawing.Color backgroundColor = fixedBitmap.GetPixel(0,0);

			for( int x = 0; x < fixedBitmap.Width; x++ )
			{
				for( int y = 0; y < fixedBitmap.Height; y++ )
				{
					if( fixedBitmap.GetPixel(x,y) == backgroundColor )
					{
						fixedBitmap.SetPixel(x,y,System.Drawing.Color.White);
					}
				}
			}

			// The corner pixel is set back to its original colour, so (0,0) still holds the
			// background key after the rest of the background has become white.
			fixedBitmap.SetPixel(0,0,backgroundColor);

			return fixedBitmap;
		}

		private static void LoadBitmapsForActionType(eActnType ActionType)
		{
			TraceTopics.OfficeBase.note("Loading bitmap for action type {}", ActionType);
			
			// Load the bitmap data into the static hashtable.
			System.Drawing.Bitmap buttonBitmap = (System.Drawing.Bitmap)ActionIcons.GetImage(ActionType, eActnSize.e16);
						
			s_buttonBitmaps[ActionType] = buttonBitmap;
			s_buttonBitmapMasks[ActionType] = GetMaskForBitmap(buttonBitmap);
		}

		public static System.Drawing.Bitmap GetMaskForActionType(eActnType ActionType)
		{
			// Bitmaps and masks are loaded lazily, once per action type. A null image is stored
			// under its key too, so later calls return null without loading again.
			if( ! s_buttonBitmapMasks.Contains(ActionType) )
			{
				LoadBitmapsForActionType(ActionType);
			}

			if( s_buttonBitmapMasks.Contains(ActionType) )
			{
				return (System.Drawing.Bitmap)s_buttonBitmapMasks[ActionType];
			}

			return null;
		}

		private static OfficeButtonImages GetOfficeButtonImageForActionType(eActnType ActionType)
		{
			if( ! s_officeButtonImages.Contains(ActionType) )
			{
				// One OfficeButtonImages is built per action type and then reused for every later
				// button of that type.
				s_officeButtonImages[ActionType] = new OfficeButtonImages(GetBitmapForActionType(ActionType));
			}

			return s_officeButtonImages[ActionType] as OfficeButtonImages;
		}

		public static System.Drawing.Bitmap GetBitmapForActionType(eActnType ActionType)
		{
			if( ! s_buttonBitmaps.Contains(ActionType) )
			{
				LoadBitmapsForActionType(ActionType);
			}

			if( s_buttonBitmaps.Contains(ActionType) )
			{
				return (System.Drawing.Bitmap)s_buttonBitmaps[ActionType];
			}

			return null;
		}

		public Disp_CommandBarButton DispButton
		{
			get
			{
				return m_button;
			}
		}

		public void UpdateForCapabilities( int Capabilities )
		{
			if( m_button != null )
			{
				// The button is enabled when its own bit is set in the capability word. For
				// example, with Capabilities = 260 (256 + 4), pickup and hold are enabled, and
				// disconnect is disabled because 260 & 2 is 0.
				int ent = Capabilities & m_capability;
				bool bEnabled = ent != 0 ? true : false;
				if( ((Microsoft.Office.Core._CommandBarButton)m_button.Button).Enabled != bEnabled )
				{
					((Microsoft.Office.Core._CommandBarButton)m_button.Button).Enabled = bEnabled;
				}
			}
		}

		public void UpdateButtonVisibility( int Capabilities )
		{
			if( m_button != null )
			{
				// This uses the same bit test as UpdateForCapabilities, but it drives visibility
				// instead of the enabled state, so one capability word can hide a button entirely.
				int ent = Capabilities & m_capability;
				bool bVisible = ent != 0 ? true : false;
				if( m_button.Visible != bVisible )
				{
					m_button.Visible = bVisible;
				}
			}
		}

		public void UpdateForLogin( bool Connected )
		{
			// This only ever disables. Logging in does not re-enable the button here; enabling is
			// left to the next capability update.
			if( ! Connected && m_button != null )
			{
				m_button.Enabled = false;
			}
		}

		public void SetPushedState( bool Pushed )
		{
			Microsoft.Office.Core.MsoButtonState newState = Microsoft.Office.Core.MsoButtonState.msoButtonUp;

			if( Pushed )
			{
				newState = Microsoft.Office.Core.MsoButtonState.msoButtonDown;
			}
			else
			{
				newState = Microsoft.Office.Core.MsoButtonState.msoButtonUp;
			}

			// The button is redrawn only when its state actually changes.
			if( m_button.State != newState )
			{
				m_button.State = newState;
				m_button.ForceUpdate();
			}
		}
	}

	internal class OfficeBarPickupButton : OfficeBarCallControlButton
	{
		/// <summary>
		/// Each button's capability is a single bit. Pickup is 256, hold 4, transfer 4096,
		/// voicemail 16, disconnect 2, listen 8, record 1024, pause 128, mute 32, assistance 2048
		/// and private 512, so no two buttons share a bit and one capability word can drive every
		/// button independently.
		/// </summary>
		public OfficeBarPickupButton(Disp_CommandBar CmdBar) : base(CmdBar, 256, eActnType.ePickup, Localization.LoadString("CALLCONTROL_PICKUP"), CallControlToolbar.I3_CALL_CONTROL_ACTION_PICKUP)
		{
		}

		protected override void	Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Pickup button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup is destroyed will block the tool bar for showing popups 
			// until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandPickup);
		}
	}

	internal class OfficeBarHoldButton : OfficeBarCallControlButton
	{
		public OfficeBarHoldButton(Disp_CommandBar CmdBar) : base(CmdBar, 4, eActnType.eHold, Localization.LoadString("CALLCONTROL_HOLD"), CallControlToolbar.I3_CALL_CONTROL_ACTION_HOLD)
		{
		}

		protected override void	Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Hold button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandHold);
		}
	}

	internal class OfficeBarTransferButton : OfficeBarCallControlButton
	{
		public OfficeBarTransferButton(Disp_CommandBar CmdBar) : base(CmdBar, 4096, eActnType.eTransfer, Localization.LoadString("CALLCONTROL_TRANSFER"), CallControlToolbar.I3_CALL_CONTROL_ACTION_TRANSFER)
		{
		}

		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Transfer button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandTransfer);
		}
	}

	internal class OfficeBarVoicemailButton : OfficeBarCallControlButton
	{
		public OfficeBarVoicemailButton(Disp_CommandBar CmdBar) : base(CmdBar, 16, eActnType.eVoicemail, Localization.LoadString("CALLCONTROL_VOICEMAIL"), CallControlToolbar.I3_CALL_CONTROL_ACTION_VOICEMAIL)
		{
		}

		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Voicemail button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandVoicemail);
		}
	}

	internal class OfficeBarDisconnectButton : OfficeBarCallControlButton
	{
		public OfficeBarDisconnectButton(Disp_CommandBar CmdBar) : base(CmdBar, 2, eActnType.eDisconnect, Localization.LoadString("CALLCONTROL_DISCONNECT"), CallControlToolbar.I3_CALL_CONTROL_ACTION_DISCONNECT)
		{
		}

		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Disconnect button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandDisconnect);
		}
	}

	internal class OfficeBarListenButton : OfficeBarCallControlButton
	{
		public OfficeBarListenButton(Disp_CommandBar CmdBar) : base(CmdBar, 8, eActnType.eListen, Localization.LoadString("CALLCONTROL_LISTEN"), CallControlToolbar.I3_CALL_CONTROL_ACTION_LISTEN)
		{
		}

		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Listen button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandListen);
		}
	}

	internal class OfficeBarRecordButton : OfficeBarCallControlButton
	{
		public OfficeBarRecordButton(Disp_CommandBar CmdBar) : base(CmdBar, 1024, eActnType.eRecord, Localization.LoadString("CALLCONTROL_RECORD"), CallControlToolbar.I3_CALL_CONTROL_ACTION_RECORD)
		{
		}
		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Record button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandRecord);
		}
	}

	internal class OfficeBarPauseButton : OfficeBarCallControlButton
	{
		public OfficeBarPauseButton(Disp_CommandBar CmdBar) : base(CmdBar, 128, eActnType.ePause, Localization.LoadString("CALLCONTROL_PAUSE"), CallControlToolbar.I3_CALL_CONTROL_ACTION_PAUSE)
		{
		}
		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Pause button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandPause);
		}
	}

	internal class OfficeBarMuteButton : OfficeBarCallControlButton
	{
		public OfficeBarMuteButton(Disp_CommandBar CmdBar) : base(CmdBar, 32, eActnType.eMute, Localization.LoadString("CALLCONTROL_MUTE"), CallControlToolbar.I3_CALL_CONTROL_ACTION_MUTE)
		{
		}
		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Mute button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandMute);
		}
	}

	internal class OfficeBarAssistanceButton : OfficeBarCallControlButton
	{
		public OfficeBarAssistanceButton(Disp_CommandBar CmdBar) : base(CmdBar, 2048, eActnType.eAssistance, Localization.LoadString("CALLCONTROL_ASSISTANCE"), CallControlToolbar.I3_CALL_CONTROL_ACTION_ASSISTANCE)
		{
		}
		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Assistance button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandAssistance);
		}
	}

	internal class OfficeBarPrivateButton : OfficeBarCallControlButton
	{
		public OfficeBarPrivateButton(Disp_CommandBar CmdBar) : base(CmdBar, 512, eActnType.ePrivate, Localization.LoadString("CALLCONTROL_PRIVATE"), CallControlToolbar.I3_CALL_CONTROL_ACTION_PRIVATE)
		{
		}
		protected override void Button_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			TraceTopics.OfficeBase.note("Private button clicked.");
			// The command bar will popup an additional toolbar for the second set of plugin buttons.
			// Doing something in this handler which causes which causes the popup to be displayed with a blocking
			// call that does not return until the popup (just started) is closed.  Unfortunately, when an interruption pops up in CIC, the
			// command bar popup is *NOT* closed, which causes the plugin agent icon to think that the popup is still
			// opening for a client interface (and subsequent attempts won't work).  Thus, we push this to another
			// thread and let the thread do the work.
			ProcessActionOnOtherThread(CallControlBase.CommandPrivate);
		}
	}
	
}
