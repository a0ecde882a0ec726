/*
 * Defers the expensive InitializeControl() call of registered controls until a chosen moment: an
 * application-wide "as soon as possible" signal, a control's Load, application idle time, or the
 * first time a control becomes visible. Register routes each control into a pending list or an
 * event subscription, and the event handlers and AsSoonAsPossibleIsNow later feed controls into
 * InitializeControl. The _asapControls and _idleControls lists and the _asSoonAsPossibleReached
 * flag are shared state, touched only under _syncLock on the single Instance. InitializeControl
 * marshals the real call onto a control's UI thread with BeginInvoke, or re-registers the control
 * if no window handle exists yet.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// This class is used by certain controls that are not perfrormance critical on Thin Client.
	/// They can be registered to fire at one of three times.  Obviously, the "OnLoad" is by far the
	/// fastest.  There are cases where the controls will be procedurally added to a more critical
	/// control and then loaded.  When this happens, you can chose to wait until we are done loading
	/// the starting set of controls before you switch on their performance intensive initialization.
	/// "AsSoonAsPossible" will switch them on after we are done initializing and maybe have a performance
	/// improvement, respectively.  Finally, the OnIdle is so we don't ever block while we are
	/// loading other things.  
	/// </summary>
	public class ControlInitializer
	{
		#region Public methods

		public enum InitializationType
		{
			/// <summary>
			/// Held in _asapControls until AsSoonAsPossibleIsNow is called, or run at once if that
			/// call has already happened.
			/// </summary>
			AsSoonAsPossible,
			/// <summary>
			/// Run when the control raises Load, but still held until the ASAP point has been
			/// reached.
			/// </summary>
			OnLoad,
			/// <summary>
			/// Run one control per Application.Idle event, and only after the ASAP point.
			/// </summary>
			OnIdle,
			/// <summary>When the control is first shown (its page is first activated).</summary>
			OnFirstActivation
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Single shared instance, created by the static constructor before first use.
		/// </summary>
		public static ControlInitializer Instance { get { return s_instance; } }

		#endregion

		#region Public methods

		/// <summary>
		/// Throws ArgumentNullException for a null control; an unknown initType is only traced and
		/// the control is never initialized.
		/// </summary>
		public void Register( IDelayedInitializationControl control, InitializationType initType )
		{
			using( ScopeTrace scopeTrace = TraceTopics.Docking.scope( "ControlInitializer.Register()" ) )
			{
				#region Parameter checks

				if( control == null )
				{
					ArgumentNullException argumentNullException = new ArgumentNullException( "control" );
					TraceTopics.Docking.error( argumentNullException.Message );
					throw argumentNullException;
				}

				#endregion

				TraceTopics.Docking.verbose( "Waiting for lock..." );
				// Monitor locks are reentrant, so InitializeControl can call back into Register on
				// this thread while the lock is held.
				lock( _syncLock )
				{
					TraceTopics.Docking.verbose(
						"Lock acquired.  Registering an object of type '{}' to be initialized '{}'.",
						control.GetType(),
						initType );
					switch( initType )
					{
						case InitializationType.AsSoonAsPossible:
							if( _asSoonAsPossibleReached )
							{
								TraceTopics.Docking.verbose( "ASAP has already been reached." );
								InitializeControl( control );
							}
							else
							{
								TraceTopics.Docking.verbose( "ASAP has not been reached yet.  Adding control to list of things to initialize ASAP." );
								_asapControls.Add( control );
							}
							break;

						case InitializationType.OnLoad:
							control.Load += new EventHandler( Control_Load );
							break;

						case InitializationType.OnIdle:
							// The handler is attached only when the list goes from empty to one
							// entry, because Application_Idle detaches it once the list drains.
							_idleControls.Add( control );
							if( _idleControls.Count == 1 )
							{
								TraceTopics.Docking.verbose(
									"This is the first control to initialize OnIdle.  Attatching the Idle event handler." );
								// Removing before adding guarantees a single subscription even if
								// the handler is still attached from an earlier batch.
								Application.Idle -= new EventHandler( Application_Idle );
								Application.Idle += new EventHandler( Application_Idle );
							}
							break;

						// The control is cast to Control, so registering with this type needs a
						// real Control or the cast throws.
						case InitializationType.OnFirstActivation:
							((Control)control).VisibleChanged += new EventHandler( Control_VisibleChanged );
							break;

						default:
							TraceTopics.Docking.error( "Unknown state {}.", initType );
							break;
					}
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Unsubscribes itself, so each OnLoad registration fires once; re-registration subscribes
		/// again.
		/// </summary>
		private void Control_Load( object sender, EventArgs e )
		{
			using( ScopeTrace scopeTrace = TraceTopics.Docking.scope( "ControlInitializer.Control_Load()" ) )
			{
				#region Parameter checks

				IDelayedInitializationControl control = sender as IDelayedInitializationControl;
				if( control == null )
				{
					InvalidCastException invalidCastException = new InvalidCastException(
						"The 'sender' cannot be cast to an IDelayedInitializationControl." );
					TraceTopics.Docking.error( invalidCastException.Message );
					throw invalidCastException;
				}
				control.Load -= new EventHandler( Control_Load );

				#endregion

				TraceTopics.ThinClient.verbose( "The control's Window handle is '{}'.", control.Handle );

				TraceTopics.Docking.verbose( "Waiting for lock..." );
				lock( _syncLock )
				{
					TraceTopics.Docking.verbose( 
						"Acquired lock.  Processing a control of type {}.",
						control.GetType() );
					// A Load before the ASAP point is treated like an ASAP registration, so OnLoad
					// controls still wait for AsSoonAsPossibleIsNow.
					if( _asSoonAsPossibleReached )
					{
						TraceTopics.Docking.verbose( "ASAP has already been reached." );
						InitializeControl( control );
					}
					else
					{
						TraceTopics.Docking.verbose( "ASAP has not been reached yet.  Adding control to list of things to initialize ASAP." );
						_asapControls.Add( control );
						// Watches for the handle being destroyed while the control is still
						// waiting, so a stale entry can be pulled back out.
						control.HandleDestroyed += new EventHandler( Control_HandleDestroyed );
					}
				}
			}
		}

		private void Control_VisibleChanged( object sender, EventArgs e )
		{
			Control control = (Control)sender;
			// Hide transitions are ignored; only the first change to visible triggers
			// initialization and removes the handler.
			if( !control.Visible )
				return;
			control.VisibleChanged -= new EventHandler( Control_VisibleChanged );
			lock( _syncLock )
				InitializeControl( (IDelayedInitializationControl)control );
		}

		/// <summary>
		/// Only subscribed from Control_Load for controls that are still queued.
		/// </summary>
		private void Control_HandleDestroyed( object sender, EventArgs e )
		{
			using( ScopeTrace scopeTrace = TraceTopics.Docking.scope( "ControlInitializer.Control_HandleDestroyed()" ) )
			{
				#region Parameter checks

				IDelayedInitializationControl control = sender as IDelayedInitializationControl;
				if( control == null )
				{
					InvalidCastException invalidCastException = new InvalidCastException(
						"The 'sender' cannot be cast to an IDelayedInitializationControl.");
					TraceTopics.Docking.error( invalidCastException.Message );
					throw invalidCastException;
				}
				control.HandleDestroyed -= new EventHandler( Control_HandleDestroyed );

				#endregion

				TraceTopics.Docking.verbose( "Waiting for lock..." );
				lock( _syncLock )
				{
					TraceTopics.Docking.verbose( "Acquired lock." );
					int index = _asapControls.IndexOf( control );
					// If the control was already initialized it is not in the list, and nothing
					// more happens.
					if( index >= 0 )
					{
						TraceTopics.Docking.verbose( 
							"Handle destroyed for unitialized control at position {} of the ASAP list.",
							index );
						_asapControls.RemoveAt( index );
						// Re-arms the Load route, so the control is queued again when it is loaded
						// again with a new handle.
						control.Load += new EventHandler( Control_Load );
					}
				}
			}
		}

		private void Application_Idle( object sender, EventArgs e )
		{
			using( ScopeTrace scopeTrace = TraceTopics.Docking.scope( "ControlInitializer.Application_Idle()" ) )
			{
				TraceTopics.Docking.verbose( "Waiting for lock..." );
				lock( _syncLock )
				{
					TraceTopics.Docking.verbose( "Acquired lock." );
					// Returning here leaves the handler attached, so idle events keep polling
					// until the ASAP point is reached.
					if( false == _asSoonAsPossibleReached )
					{
						TraceTopics.Docking.verbose( "ASAP has not yet been reached." );
						return;
					}

					if( _idleControls.Count == 0 )
					{
						TraceTopics.Docking.verbose(
							"The list of controls to initialize OnIdle is empty.  Detacthing the Idle event handler." );
						Application.Idle -= new EventHandler( Application_Idle );
						return;
					}

					TraceTopics.Docking.verbose(
						"Processing 1 of {} controls to initialize OnIdle.",
						_idleControls.Count );
					// Initializes only the oldest control per idle event: with three queued, three
					// idle events initialize one each and the fourth detaches the handler.
					IDelayedInitializationControl idCandidate = _idleControls[ 0 ];
					_idleControls.RemoveAt( 0 );
					InitializeControl( idCandidate );
				}
			}
		}
		
		/// <summary>
		/// Public trigger for the ASAP point; later ASAP and Load registrations initialize
		/// immediately instead of queuing.
		/// </summary>
		public void AsSoonAsPossibleIsNow()
		{
			using( ScopeTrace scopeTrace = TraceTopics.Docking.scope( "ControlInitializer.AsSoonAsPossibleIsNow()" ) )
			{
				TraceTopics.Docking.verbose( "Waiting for lock..." );
				lock( _syncLock )
				{
					TraceTopics.Docking.verbose( "Acquired lock." );

					// Setting the flag before draining the list makes any registration that
					// reaches Register after this point go straight to InitializeControl.
					_asSoonAsPossibleReached = true;

					TraceTopics.Docking.verbose(
						"Processing {} controls to be initialized ASAP.",
						_asapControls.Count );
					// InitializeControl re-registers only as OnIdle or OnLoad, neither of which
					// touches this list while it is being enumerated.
					foreach( IDelayedInitializationControl control in _asapControls )
					{
						InitializeControl( control );
					}
					_asapControls.Clear();
				}
			}
		}

		/// <summary>
		/// Needs some control in the parent chain with a created handle, because BeginInvoke
		/// requires one to post to the UI thread.
		/// </summary>
		private void InitializeControl( IDelayedInitializationControl control )
		{
			using( ScopeTrace scopeTrace = TraceTopics.Docking.scope( "ControlInitializer.InitializeControl()" ) )
			{
				try
				{
					Control parentControl = control as Control;
					while( parentControl != null  &&  false == parentControl.IsHandleCreated ) { parentControl = parentControl.Parent; };
					// No handle anywhere up the chain: the control goes back to Register as OnIdle
					// when AutoPromoteToOnIdle is set, otherwise as OnLoad, and is tried again
					// later.
					if( parentControl == null )
					{
						InitializationType newInitType = control.AutoPromoteToOnIdle ? InitializationType.OnIdle : InitializationType.OnLoad;
						TraceTopics.Docking.verbose(
							"Handle not created yet.  Changing registration type of an object of type '{}' to '{}'.",
							control.GetType(),
							newInitType );
						Register( control, newInitType );
						return;
					}

					TraceTopics.Docking.verbose( "Invoking InitializeControl() on an object of type '{}'.",
						control.GetType() );
					// For a child without a handle whose parent has one, the call is posted
					// through the parent; both share a UI thread, so the work still runs there.
					parentControl.BeginInvoke( new MethodInvoker( ()=>
					{
						try
						{
							control.InitializeControl();
						}
						catch( Exception e )
						{
							TraceTopics.Docking.exception( e, "An exception occurred while calling InitializeControl() on the control." );
							// Rethrown on the UI thread from inside the posted delegate, not to
							// the caller of InitializeControl, which has already returned.
							throw;
						}

						//If bidirectional text is enabled in the ThinForm, it will not signal a BidiTextnewLayout on it's first layout pass.
						//For controls initialized through the ControlInitializer, this means that they are not laid out or painted correctly after their asynchronous initialization
						//is complete. This forced refresh alleviates the issue by forcing a 'true' paint event through the form.
						Form form = control.FindForm();
						// The Refresh is skipped when the control is not yet on a form; that case
						// is only traced.
						if ( form != null )
							control.FindForm().Refresh();
						else
							TraceTopics.Docking.status("No parent form found for control {}", control.GetType());
					} ) );

				}
				catch( Exception e )
				{
					// Covers failures while walking parents, re-registering or posting, not
					// failures inside the posted delegate.
					TraceTopics.Docking.exception( e,
						"An exception occurred while attempting to BeginInvoke." );
					throw;
				}
			}
		}

		#endregion

		#region Private statics

		static ControlInitializer s_instance;
		#endregion

		#region Private constructors/destructors/disposers

		/// <summary>
		/// Runs once before first use of the class, so Instance is never null unless construction
		/// threw.
		/// </summary>
		static ControlInitializer()
		{
			using( ScopeTrace scopeTrace = TraceTopics.Docking.scope( "ControlInitializer static constructor" ) )
			{
				try
				{
					s_instance = new ControlInitializer();
				}
				catch( Exception e )
				{
					TraceTopics.Docking.exception( e );
					throw;
				}
			}
		}

		private ControlInitializer()
		{
			using( ScopeTrace scopeTrace = TraceTopics.Docking.scope( "ControlInitializer constructor" ) )
			{
				try
				{
					// Fields are set here rather than at declaration so that a failure is traced
					// by the catch below.
					_asSoonAsPossibleReached = false;
					_syncLock = new object();
					_asapControls = new List<IDelayedInitializationControl>();
					_idleControls = new List<IDelayedInitializationControl>();
				}
				catch( Exception e )
				{
					TraceTopics.Docking.exception( e );
					throw;
				}
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// Flips to true only in AsSoonAsPossibleIsNow and never goes back to false.
		/// </summary>
		private bool _asSoonAsPossibleReached;
		private object _syncLock;
		private List<IDelayedInitializationControl> _asapControls;
		private List<IDelayedInitializationControl> _idleControls;

		#endregion
	}
}
