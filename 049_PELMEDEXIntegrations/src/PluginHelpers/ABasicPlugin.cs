using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.Integrations.PluginHelpers
{
    /// <summary>
    /// Base class for a basic I3 plugin providing common place needs and common
    /// things not provided by either the I3 SDK or the I3 Take Charge SDK.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>This class also provides the only current way to determine if the plugin is
    /// of a certain type and if the is actively running by using the following static
    /// methods:
    /// <list type="bullet">
    /// <item>IsPluginEnabled</item>
    /// </list>
    /// </para>
    /// </remarks>
    /// 
    public abstract class ABasicPlugin : APluginTransition
    {
        #region Member data
        //-----------------------------------------------------------------------
        // Member Data
        //-----------------------------------------------------------------------

        private static List<Type> s_enabledPlugins = new List<Type>();

        // Used to synchronize access to s_enabledPlugins.
        private static readonly object s_enabledSyncRoot = new object();

        /// <summary>
        /// Signature of a method that can be used to recieve a notification that the
        /// enabled state of this plugin changed.
        /// </summary>
        /// <param name="NewState"></param>
        public delegate void EnabledStateChangedDelegate( bool NewState );

        /// <summary>
        /// One static event shared by all plugin types; handlers receive the new state but not
        /// which type changed.
        /// </summary>
        private static EnabledStateChangedDelegate s_EnabledStateChanged = null;

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ABasicPlugin() : base()
        {
            // An empty scope that only traces construction; it calls the virtual GetTracingTopic
            // before derived constructors have run.
            using( this.GetTracingTopic().scope( "ABasicPlugin (ctor)" ) )
            {
            }
        }

        #endregion


        #region Tracing

        /// <summary>
        /// Overridable method to get a TopicTracer for use by the plugin for writing
        /// trace messages.
        /// </summary>
        /// <returns>Returns the I3Trace topic tracer used to write trace messages.</returns>
        /// <remarks>
        /// The default version of this method returns the PluginHelpers common
        /// plugin helpers tracer as defined in the PluginHelpers.TraceBasicPluginTopic
        /// class.  Override this method to return a different topic tracer object for
        /// this plugin.
        /// </remarks>
        public virtual TopicTracer GetTracingTopic()
        {
            return TraceTopics.BasicPlugin;
        }

        #endregion

        #region Static Utility Methods

        /// <summary>
        /// Static method that can be used to determine if the passed in type
        /// represents a Take Charge SDK plugin type that has been installed,
        /// is active and is enabled.
        /// </summary>
        /// <param name="PluginClassType">CLR type object of the plugin</param>
        /// <remarks>
        /// <para>This method provides the only static way to determine whether a
        /// given type is a Take Charge plugin of a certain type, and if it is enabled.
        /// The state of a plugin's enabled state is maintained through the Enable and
        /// Disable methods defined in the PluginHelpers.ABasicPlugin class.
        /// </para>
        /// <para>The EnabledStateChanged event can be used to receive notification
        /// when the plugin's enabled state changes.
        /// </para>
        /// </remarks>
        /// <returns>Returns true if the type is a plugin type managed via the
        /// PluginHelpers.ABasicPlugin base class, and it is currently enabled.
        /// Otherwise false is returned.
        /// </returns>
        public static bool IsPluginEnabled( Type PluginClassType )
        {
            // A null type counts as not enabled and throws nothing.
            bool bReturn;
            using( TraceTopics.BasicPlugin.scope( "ABasicPlugin.IsPluginEnabled" ) )
            {
                if( PluginClassType != null )
                {
                    // Every read or write of s_enabledPlugins holds s_enabledSyncRoot, because
                    // plugins may be enabled or checked from other threads.
                    lock( s_enabledSyncRoot )
                    {
                        // Matches the exact runtime type only, so a subclass of PluginClassType is
                        // not reported as enabled.
                        bReturn = s_enabledPlugins.Contains( PluginClassType );
                    }

                }
                else
                {
                    bReturn = false;
                }
            }
            return bReturn;
        }

        #endregion

        #region Events
        //-----------------------------------------------------------------------
        /// <summary>
        /// Event that is fired whenever the enabled state
        /// of the plugin is changed.  This is most notable during Enable() and Disable()
        /// calls.
        /// </summary>
        public static event EnabledStateChangedDelegate EnabledStateChanged
        {
            // Synchronized add and remove lock on the type itself, not on s_enabledSyncRoot;
            // SetEnabledState reads the delegate while holding only s_enabledSyncRoot.
            [MethodImpl( MethodImplOptions.Synchronized )]
            add
            {
                s_EnabledStateChanged += value;
            }
            [MethodImpl( MethodImplOptions.Synchronized )]
            remove
            {
                s_EnabledStateChanged -= value;
            }
        }
        #endregion

        #region Concrete Methods and Properties

        /// <summary>
        /// Enables the Plugin.
        /// </summary>
        public void Enable()
        {
            using( GetTracingTopic().scope( "ABasicPlugin.Enable" ) )
            {
                SetEnabledState( true );
            }

        }

        /// <summary>
        /// Disables the plugin for use by the client and any other plugins.
        /// </summary>
        public void Disable()
        {
            using( GetTracingTopic().scope( "ABasicPlugin.Disable" ) )
            {
                SetEnabledState( false );
            }
        }
       

        /// <summary>
        /// Indicates if the plugin is enabled.
        /// </summary>
        public bool IsEnabled
        {
            // Enabled state is kept per type, not per instance, so two instances of the same
            // plugin class share one state.
            get
            {
                bool bReturn;
                using( GetTracingTopic().scope( "ABasicPlugin.IsEnabled (get)" ) )
                {
                    lock( s_enabledSyncRoot )
                    {
                        bReturn = s_enabledPlugins.Contains( this.GetType() );
                    }
                }
                return bReturn;
            }
        }

        // Internal method to set the enabled automatically locks/unlocks s_enabledSyncRoot
        private void SetEnabledState( bool NewState )
        {
            // Nothing thrown inside, including a handler fault, escapes to callers of Enable or
            // Disable.
            using( ScopeTrace entryTrace = GetTracingTopic().scope( "ABasicPlugin.SetEnabledState" ) )
            {
                try
                {
                    Delegate[] delegateList = null;
                    bool bCurrentState;
                    // The lock is re-entrant, so the IsEnabled calls inside it can take
                    // s_enabledSyncRoot again.
                    lock( s_enabledSyncRoot )
                    {
                        bCurrentState = IsEnabled;
                        GetTracingTopic().status( "CurrentState={}, NewState={}", bCurrentState, NewState );

                        // Setting the current state again is a no-op, so the list never holds
                        // duplicates and handlers fire only on real changes.
                        if( NewState == this.IsEnabled )
                        {
                            GetTracingTopic().status( "CurrentState and NewState are the same.  Nothing to do." );
                            return;
                        }
                        else
                        {
                            if( !NewState )
                            {
                                GetTracingTopic().status( "Setting enabled state to false by removing type '{}' from the enabled plugin list.", this.GetType().FullName );
                                s_enabledPlugins.Remove( this.GetType() );

                            }
                            else
                            {
                                GetTracingTopic().status( "Setting enabled state to true by adding type '{}' to the enabled plugin list.", this.GetType().FullName );
                                s_enabledPlugins.Add( this.GetType() );
                            }

                            if( s_EnabledStateChanged == null )
                            {
                                GetTracingTopic().note( "No delegates registered with the EnabledStateChanged event.  Nobody to notify of the enabled state change." );
                                return;
                            }
                            else
                            {
                                GetTracingTopic().note( "Getting cloned list of delegates to call from EnabledStateChanged event." );
                                // The invocation list is copied inside the lock, and handlers are
                                // called after it is released, so a handler can query or change
                                // enabled state without deadlocking.
                                delegateList = (Delegate[])s_EnabledStateChanged.GetInvocationList().Clone();
                            }
                        }
                    }
                    if( delegateList != null && delegateList.Length > 0 )
                    {
                        // The count placeholder is given no argument.
                        GetTracingTopic().note( "Calling {} delegate(s) one at a time to let them know about enabled state change." );
                        foreach( Delegate del in delegateList )
                        {
                            EnabledStateChangedDelegate currentDelegate = (EnabledStateChangedDelegate)del;
                            // Each handler is isolated, so one that throws does not stop the rest
                            // from being notified.
                            try
                            {
                                currentDelegate( NewState );
                            }
                            catch( Exception invokeDelegateException )
                            {
                                GetTracingTopic().exception( invokeDelegateException, "Exception caught when calling delegate in EnabledStateChanged invocation list." );
                            }
                        }
                        GetTracingTopic().note( "Finished calling enabled state changed delegates." );
                    }
                    else
                    {
                        GetTracingTopic().note( "No delegates registered for the EnabledStateChanged event." );
                    }
                }
                catch( Exception caught )
                {
                    GetTracingTopic().exception( caught, "Exception caught trying to set the enabled state of the plugin." );
                }
            }
        }

        #endregion

        #region Virtuals Implemented

        //-----------------------------------------------------------------------
        #region Install
        /// <summary>
        /// Method called by the I3 client service as the plugin is POSTED to the client via
        /// its plugin POST URI.
        /// </summary>
        /// <param name="socket">I3 assigned socket object</param>
        public override void Install( PluginSocket socket )
        {
            using( this.GetTracingTopic().scope( "ABasicPlugin.Install" ) )
            {
                GetTracingTopic().status( "Calling APluginSocket.Install(socket)" );
                base.Install( socket );
            }
        }
        #endregion

        #region Uninstall
        /// <summary>
        /// Method called by the I3 client service when UnInstall request is sent to the
        /// client service.
        /// </summary>
        public override void Uninstall()
        {
            using( GetTracingTopic().scope( "ABasicPlugin.Uninstall" ) )
            {
                GetTracingTopic().status( "Calling APluginSocket.Uninstall" );
                base.Uninstall();
            }
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Method called by the I3 client service during initialization of the plugin class,
        /// before the I3 Take Charge UI is launched.
        /// </summary>
        public override void Initialize()
        {
            using( this.GetTracingTopic().scope( "ABasicPlugin.Initialize" ) )
            {
                GetTracingTopic().status( "Setting plugin enabled state to true." );
                // The plugin counts as enabled from Initialize onward, and IsPluginEnabled
                // reflects that for its type.
                Enable();
            }
        }
        #endregion

        #region Shutdown
        /// <summary>
        /// Method called by the I3 client service during shutdown of the plugin.
        /// </summary>
        public override void Shutdown()
        {
            using( this.GetTracingTopic().scope( "ABasicPlugin.Shutdown" ) )
            {
                GetTracingTopic().status( "Setting plugin enabled state to false." );
                // Disable runs before base.Shutdown, so handlers see the plugin disabled while the
                // base is still up.
                Disable();
                GetTracingTopic().status( "Calling APluginTransition.Shutdown()" );
                base.Shutdown();
            }
        }


        #endregion


        #endregion
    }

}
