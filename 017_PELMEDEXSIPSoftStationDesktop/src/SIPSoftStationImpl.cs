/*
 * Exposes the softphone station to COM clients. Calls made through ISIPSoftStation are forwarded
 * to a SIPSoftstationClient. Three events (quit, registration complete and call state change) are
 * published through the ISIPSoftPhoneEvents source interface. The station raises these events by
 * calling the Do methods, which invoke the handlers that COM or .NET clients attached through the
 * synchronized add and remove accessors. GetConnections reports whether any handler is attached,
 * and DisconnectAllConnections cuts the COM connections behind the call-state handlers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using PELMEDEX.Interop.Windows;
using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.SIPSoftStation.Provision;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    [Guid("A9AFAD53-0675-43fd-8F49-CDC88AAD8F63"),
     ComVisible(true),
     ClassInterface(ClassInterfaceType.None),
     ComSourceInterfaces(typeof(ISIPSoftPhoneEvents))]
    public class SIPSoftStationImpl : ISIPSoftStation
    {
        public delegate void QuitEventDelegate();
        public delegate void StationRegistrationCompleteDelegate(
            string sbStationName);
        public delegate void CallStateChangeDelegate(string strCallInfo);

        /// <summary>
        /// Every forwarding method uses this field, and none of them checks it for null.
        /// </summary>
        SIPSoftstationClient _SIPSoftStationClient;
        QuitEventDelegate m_OnQuit;
        StationRegistrationCompleteDelegate m_OnStationRegistrationComplete;
        CallStateChangeDelegate m_OnCallStateChange;
        
        #region -- Constructors --

        /// <summary>
        /// Leaves the client null, so any forwarding member called on an instance built this way
        /// throws NullReferenceException. DialCall throws only when given a non-empty target.
        /// </summary>
        public SIPSoftStationImpl()
        {
        }

        public SIPSoftStationImpl(SIPSoftstationClient client)
        {
            _SIPSoftStationClient = client;
        }

        #endregion

        #region ISIPSoftStation Members

        public string GetStationName()
        {
            return _SIPSoftStationClient.GetStationName();
        }

        public void SendDTMF(string strDTMF)
        {
            _SIPSoftStationClient.SendDTMF(strDTMF);
        }

        public bool CallInProgress()
        {
            return _SIPSoftStationClient.CallInProgress();
        }

        public void LaunchAutoProvisionWizard()
        {
            _SIPSoftStationClient.AutoProvision();
        }

        /// <summary>
        /// The parent window handle arrives from COM as an int and is wrapped in an IntPtr for the
        /// AutoProvision overload that takes a window handle.
        /// </summary>
        public void LaunchAutoProvisionWizardCentered(int hwndParent)
        {
            _SIPSoftStationClient.AutoProvision(new IntPtr(hwndParent));
        }

        public void LaunchAudioTuningWizard()
        {
            _SIPSoftStationClient.DisplayAudioTuningWizard();
        }

        public void LaunchAudioTuningWizardCentered(int hwndParent)
        {
            _SIPSoftStationClient.DisplayAudioTuningWizard(new IntPtr(hwndParent));
        }

        #endregion

        #region DialCall

        public void DialCall(string strTarget)
        {
            // Null or empty dial strings are logged and dropped, so the client never receives
            // them. Whitespace-only strings still get through.
            if (string.IsNullOrEmpty(strTarget) == true)
            {
                TraceTopics.Application.error("Cannot place call since dial string is invalid.");
                return;
            }

            _SIPSoftStationClient.DialCall(strTarget);
        }

        #endregion

        #region DisconnectActiveCall()

        public void DisconnectActiveCall()
        {
            _SIPSoftStationClient.DisconnectActiveCall();
        }

        #endregion

        #region Events

        public event QuitEventDelegate OnQuit
        {
            // Synchronized instance methods lock on the object, so every add and remove on all
            // three events is serialized against the others.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnQuit += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnQuit -= value; }
        }

        public event StationRegistrationCompleteDelegate OnStationRegistrationComplete
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnStationRegistrationComplete += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnStationRegistrationComplete -= value; }
        }

        public event CallStateChangeDelegate OnCallStateChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnCallStateChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnCallStateChange -= value; }
        }

        /// <summary>
        /// Each Do method invokes the handler field directly and does nothing when there are no
        /// subscribers.
        /// </summary>
        public void DoQuit()
        {
            if (null != m_OnQuit)
                m_OnQuit();
        }

        public void DoStationRegistrationComplete(
            string strStationName)
        {
            if (null != m_OnStationRegistrationComplete)
                m_OnStationRegistrationComplete(strStationName);
        }

        /// <summary>
        /// Unlike the other two Do methods, this one logs and swallows exceptions from handlers. A
        /// multicast invocation stops at the first handler that throws, so handlers after it miss
        /// that change.
        /// </summary>
        public void DoCallStateChange(string strCallAlerting)
        {
            if (null != m_OnCallStateChange)
            {
                try
                {
                    m_OnCallStateChange(strCallAlerting);
                }
                catch (System.Runtime.InteropServices.COMException cex)
                {
                    // A COMException here is logged with the likely cause. The failing handler is
                    // not removed and stays attached until the client unsubscribes or
                    // DisconnectAllConnections runs.
                    TraceTopics.Application.exception(
                        cex,
                        "The remotely-connected client has likely gone away.");
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        #endregion

        #region -- Properties --

        /// <summary>
        /// This returns true if there are any connections to a client.
        /// </summary>
        internal bool GetConnections()
        {
            // Returns true as soon as any one of the three events has a subscriber.
            return ((null != m_OnCallStateChange) ||
                (null != m_OnQuit) ||
                (null != m_OnStationRegistrationComplete));
        }

        /// <summary>
        /// This revokes any connections made to the object.
        /// </summary>
        internal void DisconnectAllConnections()
        {
            using (var scope = TraceTopics.Application.scope())
            {
                try
                {
                    // Only the call-state handlers are examined. Quit and registration handlers
                    // are left connected.
                    if (null != m_OnCallStateChange)
                    {
                        foreach (Delegate del in m_OnCallStateChange.GetInvocationList())
                        {
                            object target = del.Target;
                            // Handlers with a null or managed target are skipped. For a COM object
                            // target, CoDisconnectObject is called on its IUnknown with the
                            // reserved argument 0.
                            if ((null != target) && (target.GetType().IsCOMObject == true))
                            {
                                var unk = Marshal.GetIUnknownForObject(target);
                                Ole32.CoDisconnectObject(unk, 0);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure ends the loop, so handlers after the failing one stay connected.
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        #endregion

    }
}
