/*
 * Keeps one process-wide object that tracks the live ClientBHO helper objects and owns a single
 * CallControlBase. That CallControlBase is created when the first helper is added and disposed
 * when the last one is removed. The class implements ICallControlImpl, so the call control calls
 * back into it. Most callbacks do nothing, but UpdateLoginInfo records the connection state and
 * raises ConnectionStateChanged when it changes. All list access is locked on the list itself.
 * ActiveClientBrowserHelperObject picks the first tracked helper that is visible, showing UI and
 * activated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;


using PELMEDEX.ThinClient.Common;


using PELMEDEX.Integrations.Windows.Base;

namespace PELMEDEX.Integrations.PlugIn.ClientBHO {
	internal class ClientCommunicationManager : IDisposable, ICallControlImpl {
		public delegate void ConnectionStateChangedDelegate(bool NewState);

		/// <summary>
		/// Guards lazy creation of the singleton; the helper list has its own lock.
		/// </summary>
		private static object s_syncObject = "Locker";
		private static ClientCommunicationManager s_instance = null;

		/// <summary>
		/// Creates the instance on first access; later calls return the same object.
		/// </summary>
		public static ClientCommunicationManager Instance {
			get {
				lock (s_syncObject) {
					if (s_instance == null) {
						s_instance = new ClientCommunicationManager();
					}
				}
				return s_instance;
			}
		}

		/// <summary>
		/// Registered helpers, in add order; also the lock used for the list and for creating and
		/// disposing m_callControl.
		/// </summary>
		private List<ClientBHO> m_clientBHOsToMonitor = new List<ClientBHO>();


		public event ConnectionStateChangedDelegate ConnectionStateChanged;


		private CallControlBase m_callControl;
		public CallControlBase ClientCallControlBase {
			get {
				return m_callControl;
			}
		}

		/// <summary>
		/// Adds bho once (a duplicate is ignored) and creates the call control if none exists,
		/// passing this object as its callback. Returns false for null, or after a logged
		/// exception.
		/// </summary>
		public bool AddClientBHO(ClientBHO bho) {
			bool bRet = false;

            using (TraceTopics.BHO.scope("ClientCommunicationManager.AddClientBHO"))
            {
    			try {
                    if (bho != null) {
                        lock (m_clientBHOsToMonitor) {
                            if (!m_clientBHOsToMonitor.Contains(bho)) {
                                m_clientBHOsToMonitor.Add(bho);
                            }
                            if (m_callControl == null) {
                                TraceTopics.BHO.status("Creating CallControlBase instance.");
                                m_callControl = new CallControlBase(this);
                            }
                            bRet = true;
                        }
                    }
                } catch (Exception e) {
                    TraceTopics.BHO.exception(e, "Exception caught in ClientCommunicationManager.AddClientBHO");
                }

                TraceTopics.BHO.verbose("Return: {}", bRet);
            }

			return bRet;
		}

		/// <summary>
		/// Removes cbho if present. When the list becomes empty, disposes and clears the call
		/// control, so the next AddClientBHO creates a fresh one. Returns true for any non-null
		/// argument that did not throw, even if it was not in the list.
		/// </summary>
		public bool RemoveClientBHO(ClientBHO cbho) {
			bool bRet = false;
            using (TraceScope_RemoveClientBHO())
            {
				try {
                    if (cbho != null) {
                        lock (m_clientBHOsToMonitor) {
                            if (m_clientBHOsToMonitor.Contains(cbho)) {
                                m_clientBHOsToMonitor.Remove(cbho);
                            }
                            if (m_clientBHOsToMonitor.Count == 0) {
                                // m_callControl is cleared only when it implements IDisposable;
                                // otherwise it stays set while the list is empty.
                                if (m_callControl != null) {
                                    IDisposable d = m_callControl as IDisposable;
                                    if (d != null) {
                                        TraceTopics.BHO.status("Disposing CallControlBase instance.");
                                        d.Dispose();
                                        m_callControl = null;
                                    }
                                }
                            }
                            bRet = true;
                        }
                    }
                } catch (Exception e) {
                    TraceTopics.BHO.exception(e, "Exception caught in ClientCommunicationManager.RemoveClientBHO");
                }
    			TraceTopics.BHO.verbose("Return: {}", bRet);
            }

			return bRet;

		}

		private IDisposable TraceScope_RemoveClientBHO() {
			return TraceTopics.BHO.scope("ClientCommunicationManager.RemoveClientBHO");
		}

		/// <summary>
		/// Empties the list but leaves the call control in place, unlike removing the last helper
		/// one at a time.
		/// </summary>
		public bool StopMonitoringAllClientBHOs() {

			bool bRet = false;

            using (TraceTopics.BHO.scope("ClientCommunicationManager.StopMonitoringAllClientBHOs"))
            {
				try {
                    lock (m_clientBHOsToMonitor) {
                        m_clientBHOsToMonitor.Clear();
                    }
					bRet = true;
                } catch (Exception e) {
                    TraceTopics.BHO.exception(e, "Exception caught in ClientCommunicationManager.StopMonitoringAllClientBHOs");
                }

                TraceTopics.BHO.verbose("Return: {}", bRet);
            }
            return bRet;
		}

		/// <summary>
		/// Returns null when no tracked helper meets all three conditions; when several do, list
		/// order decides.
		/// </summary>
		public ClientBHO ActiveClientBrowserHelperObject {
			get {

				lock (m_clientBHOsToMonitor) {
					foreach (ClientBHO bho in m_clientBHOsToMonitor) {
						if (bho.IsVisibleInIEFrame && bho.ShouldShowUI && bho.IsActivated) {
							return bho;
						}
					}
				}
				return null;

			}
		}

		/// <summary>
		/// Returns the process name reported by ProcessInfo, tracing it on the way.
		/// </summary>
		public string GetAppName() {

            string appName;

            using (TraceTopics.BHO.scope("GetAppName"))
            {
                appName = ProcessInfo.GetProcessName();
                TraceTopics.BHO.verbose("Return: {}", appName);
            }

            return appName;
		}

		// Not needed
		public string[] GetWatchedAttributes() {
			return new string[] {};
		}

		// Not needed
		public void PerformCustomAction(string p_Command, PELMEDEX.ThinClient.ClientLib.Session p_Session) {
		}

		// Not needed
		public bool PopInteraction(PELMEDEX.ThinClient.ClientLib.Session p_Session, PELMEDEX.ThinClient.Interaction p_Interaction) {
            using (TraceTopics.BHO.scope("ClientBrowserHelperObjectManager.PopInteraction"))
            {
                TraceTopics.BHO.verbose("Return: {}", false);
            }

            return false;
		}

		// Not needed
		public void UpdateButtonState(ButtonStateParams p_Params) {
		}

		// Not needed
		public void UpdateButtonVisibility(int p_Capabilities) {
		}

		// Not needed
		public void UpdateCallerID(string p_RemoteID, string p_RemoteName) {
		}

		// This is called when our socket is connected or disconnected
		public void UpdateLoginInfo(bool p_Connected, PELMEDEX.ThinClient.ClientLib.Session p_Session) {
            using (TraceTopics.BHO.scope("ClientBrowserHelperObjectManager.UpdateLoginInfo"))
            {
    			// Only a change of state is recorded and announced, so repeated calls with the
    			// same value raise no event. Exceptions from handlers are logged and not passed
    			// back to the caller.
    			if (m_bConnectedToClient != p_Connected) {
		    		m_bConnectedToClient = p_Connected;
			    	if (ConnectionStateChanged != null) {
				    	try {
					    	ConnectionStateChanged(m_bConnectedToClient);
                        } catch (Exception e) {
                            TraceTopics.BHO.exception(e, "Exception caught firing connection state changed event.");
					    }
				    }
			    }
            }
		}

		private bool m_bConnectedToClient = false;
		public bool ConnectedToClient { 
			get {
				return m_bConnectedToClient;
			}
		}


		/// <summary>
		/// Only drops the reference to the call control; the tracked list is left as it is.
		/// </summary>
		void IDisposable.Dispose() {
			m_callControl = null;
		}
	}
}
