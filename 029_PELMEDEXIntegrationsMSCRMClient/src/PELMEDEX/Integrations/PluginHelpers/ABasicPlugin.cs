using System;
using System.Collections.Generic;
using System.Configuration.Install;

using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.Integrations.PluginHelpers
{
	/// <summary>
	/// Enabled state is kept per concrete type in a static list, so every instance of the same
	/// plugin class shares one enabled flag.
	/// </summary>
	public abstract class ABasicPlugin : APluginTransition
	{

		#region Public delegates

		public delegate void EnabledStateChangedDelegate(bool NewState);

		#endregion

		#region Fields

		/// <summary>
		/// Holds each enabled plugin type at most once, because SetEnabledState only adds when the
		/// type is not already present. All access goes through s_enabledSyncRoot.
		/// </summary>
		private static List<Type> s_enabledPlugins = new List<Type>();
		private static readonly object s_enabledSyncRoot = new object();

		#endregion



		#region Public Constructors

		public ABasicPlugin()
		{
			using (GetTracingTopic().scope("ABasicPlugin (ctor)")) { }
		}

		#endregion


		#region Public properties

		/// <summary>
		/// Returns the tracing topic that will be used in this class for logging. Derived classes may
		/// customize the log object that is used by providing an overridden version of this method.
		/// </summary>
		/// <returns></returns>
		public virtual TopicTracer GetTracingTopic()
		{
			return TraceTopics.BasicPlugin;
		}

		#endregion

		#region Public Static events

		/// <summary>
		/// Event for globally-available events to subscribe to when the enabled state of this plugin changes.
		/// </summary>
		public static event EnabledStateChangedDelegate EnabledStateChanged;

		#endregion

		#region Public methods

		/// <summary>
		/// Enabling a plugin that is already enabled does nothing and raises no event.
		/// </summary>
		public void Enable()
		{
			using (
				GetTracingTopic().scope("ABasicPlugin.Enable")
				)
			{
				SetEnabledState(true);
			}
		}

		public void Disable()
		{
			using (
				GetTracingTopic().scope("ABasicPlugin.Disable")
				)
			{
				SetEnabledState(false);
			}
		}

		#endregion

		# region Public Static methods

		/// <summary>
		/// A null type always gives false, and is never looked up in the list.
		/// </summary>
		public static bool IsPluginEnabled(Type PluginClassType)
		{
			using (
				TraceTopics.BasicPlugin.scope("ABasicPlugin.IsPluginEnabled"))
			{
				if (PluginClassType != null)
				{
					lock (s_enabledSyncRoot)
					{
						return s_enabledPlugins.Contains(PluginClassType);
					}
				}
				else
				{
					// Can't be in the list if it's null!
					return false;
				}
			}
		}

		#endregion


		#region Public Properties

		public bool IsEnabled
		{
			get
			{
				using (GetTracingTopic().scope("ABasicPlugin.IsEnabled (get)"))
				{
					lock (s_enabledSyncRoot)
					{
						return s_enabledPlugins.Contains(GetType());
					}
				}
			}
		}

		#endregion

		#region Non-public methods

		/// <summary>
		/// Changes the shared list under the lock, then notifies subscribers outside it. A handler
		/// that throws is logged and the remaining handlers are still called. Any other failure is
		/// logged and not rethrown.
		/// </summary>
		private void SetEnabledState(bool NewState)
		{
			using (
				GetTracingTopic().scope("ABasicPlugin.SetEnabledState")
				)
			{
				try
				{
					Delegate[] arrInvocationList = null;
					// Prepare the invocation list within the lock.
					lock (s_enabledSyncRoot)
					{
						bool bCurrentState = IsEnabled;
						GetTracingTopic().status("CurrentState={}, NewState={}", bCurrentState, NewState);

						// A repeated Enable or Disable returns here, so subscribers hear only
						// about real changes. Re-entering the lock through IsEnabled is allowed
						// because Monitor locks are reentrant on the same thread.
						if (NewState == IsEnabled)
						{
							GetTracingTopic().status("CurrentState and NewState are the same.  Nothing to do.");
							return;
						}

						if (NewState == false)
						{
							GetTracingTopic().status(
								"Setting enabled state to false by removing type '{}' from the enabled plugin list.",
								GetType().FullName);
							s_enabledPlugins.Remove(GetType());
						}
						else
						{
							GetTracingTopic().status(
								"Setting enabled state to true by adding type '{}' to the enabled plugin list.",
								GetType().FullName);
							s_enabledPlugins.Add(GetType());
						}

						// Copy the list of event handlers to avoid recalculating this with each call.
						if (EnabledStateChanged == null)
						{
							GetTracingTopic().note(
								"No delegates registered with the EnabledStateChanged event.  Nobody to notify of the enabled state change.");
							// This return runs inside the try, so the list has already been
							// updated; only the notification is skipped.
							return;
						}

						GetTracingTopic().note("Getting cloned list of delegates to call from EnabledStateChanged event.");
						// Get the list of delegates in the invocation list to call later.
						arrInvocationList = EnabledStateChanged.GetInvocationList().Clone() as Delegate[];
					}
					// Now run the list of delegates outside the lock.  We don't want anyone who subscribes to this event
					// calling back in to this plugin to either cause a deadlock or unnecessary serialization of work.
					if (arrInvocationList != null && arrInvocationList.Length > 0)
					{
						GetTracingTopic().note(
							"Calling {} delegate(s) one at a time to let them know about enabled state change.");
						// Each handler is cast back to EnabledStateChangedDelegate. This holds
						// because the invocation list comes from an event of that delegate type.
						foreach (EnabledStateChangedDelegate dlg in arrInvocationList)
						{
							try
							{
								dlg(NewState);
							}
							catch (Exception e)
							{
								GetTracingTopic().exception(e,
															"Exception caught when calling delegate in EnabledStateChanged invocation list.");
							}
						}
						GetTracingTopic().note("Finished calling enabled state changed delegates.");
					}
					else
					{
						GetTracingTopic().note("No delegates registered for the EnabledStateChanged event.");
					}
				}
				catch (Exception e)
				{
					GetTracingTopic().exception(e, "Exception caught trying to set the enabled state of the plugin.");
				}
			}
		}

		#endregion

		#region AconPluginTransition methods

		/// <summary>
		/// The Install method is called when the plugin is being installed.  It gives the plugin
		/// a chance to do all the steps necessary to be functional, such as providing reference to
		/// the PluginSocket that is used to interface between this plugin and the client.
		/// </summary>
		/// <param name="socket">A reference to the PluginSocket that can be used to communicate between
		/// the plugin and the client.</param>
		public override void Install(PluginSocket socket)
		{
			using (
				GetTracingTopic().scope("ABasicPlugin.Install")
				)
			{
				GetTracingTopic().status("Calling APluginSocket.Install(socket)");
				base.Install(socket);
			}
		}

		/// <summary>
		/// The Uninstall method is called when the plugin is being uninstalled from the client.  It gives
		/// the plugin an opportunity to clean up the references that it obtained on the Install method, as well
		/// as undoing anything that the plugin might have done on the client, such as inserting code blocks into
		/// the UserInterfaceMenu system.
		/// </summary>
		public override void Uninstall()
		{
			using (
				GetTracingTopic().scope("ABasicPlugin.Uninstall")
				)
			{
				GetTracingTopic().status("Calling APluginSocket.Uninstall");
				base.Uninstall();
			}
		}

		/// <summary>
		/// The Initializes method is called when the plugin manager decides that all plugins
		/// are sufficiently installed for the plugin to be used.  This action takes place at the
		/// embedded application's startup, no later than the completion of the login process following
		/// client startup, and no sooner than the completion of the remaining plugins' install sequences.
		/// 
		/// At this point, we are not enabled, but we need to prepare to allow user-interface elements to
		/// be inserted into the appropriate areas.
		/// </summary>
		public override void Initialize()
		{
			using (
				GetTracingTopic().scope("ABasicPlugin.Initialize")
				)
			{
				GetTracingTopic().status("Setting plugin enabled state to true.");
				// Initialize is the point where the plugin becomes enabled. Shutdown reverses it.
				Enable();
			}
		}

		/// <summary>
		/// The Shutdown method is called when the plugin manager knows beyond any doubt that the plugin needs
		/// to prepare for shutdown.  This action can take place either at system shutdown, when the user logs off
		/// current icUser, or otherwise closes the session (i.e. user logoff, user password change, etc.).  The plugin
		/// should remove any user-interface elements, and prepare to be uninstalled should the user choose to 
		/// uninstall the plugin.
		/// </summary>
		public override void Shutdown()
		{
			using (
				GetTracingTopic().scope("ABasicPlugin.Shutdown")
				)
			{
				GetTracingTopic().status("Setting plugin enabled state to false.");
				// Disable runs before base.Shutdown, so subscribers learn of the change while the
				// plugin is still live.
				Disable();
				GetTracingTopic().status("Calling APluginTransition.Shutdown()");
				base.Shutdown();
			}
		}

		#endregion

	}
}
