/*
 * Handles events and errors raised by the softphone engine for the station's lines and calls, and
 * turns them into call-state strings passed to _SIPStationImpl.DoCallStateChange or into toast and
 * call-window UI. An inbound indication on a line is resolved to a call handle with spe_get_call
 * and recorded in _ActiveCalls under its callId while _activeCallsLock is held. The call is then
 * either answered at once or reported as alerting. HandleCallNotify later removes that entry on a
 * disconnect indication and destroys the engine call on the confirmation, updating the shared
 * _ExistingCall, _CallStartTime and _IncomingCallId fields along the way. UI work is posted with
 * BeginInvoke so the handlers can run on a thread other than the form's. Helpers walk every line
 * in _Lines, resolve each call ID that GetActiveCalls returns, and use the handles to list calls
 * or to send DTMF; another helper writes the chosen language to the registry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELMEDEX.SIPSoftStation.Provision;
using PELMEDEX.Interop.Windows;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX;
using System.Text;
using System.Collections.ObjectModel;
// using PELMEDEX.Client.Common.Interactions;  // binds nothing in the tree
using PELMEDEX.Client.Common;
using PELMEDEX.SIPSoftStation.Internal;
using System.Reflection;
using System.Resources;
// using PELMEDEX.Client.Common.Net.ProtocolSettingsObjects;  // binds nothing in the tree
using PELMEDEX.Client.Common.UI;

namespace PELMEDEX.SIPSoftStation.Desktop
{
   public partial class SIPSoftstationClient : Form
   {
      #region SoftphoneEngine interfaces 
      #region Line functions & Handlers 
      /// <summary>
      /// Entry point for line-level engine events. The properties of every event are written to the
      /// verbose trace. Only "SIPInboundIndication" and "SIPCheckSyncNotifyIndication", compared
      /// case-insensitively, lead to further work. Any exception inside is traced and is not passed
      /// back to the caller.
      /// </summary>
      void HandleLineNotify(IntPtr data, IntPtr handle, String strEvent, ReadOnlyCollection<SpeProperty> props)
      {
         string strRemoteStationCallId = string.Empty;
         // Set while the properties are scanned, when an alertInfo value carries alert-autoanswer.
         // It decides later whether the call is answered here or only reported as alerting.
         bool bAutoAnswer = false;

         // The scope is disposed in the finally block below rather than by a using statement, so
         // it also closes when the handler exits through an exception.
         ScopeTrace loScope = TraceTopics.Line.scope();
         try
         {
            TraceTopics.Line.status("HandleLineNotify is called, Event= {}", strEvent);
            try
            {
               // Each property becomes one text line of the form "name : v1,v2,". For example, a
               // lineId property with the single value 3 gives "lineId : 3,".
               StringBuilder strModInfo = new StringBuilder();
               foreach (SpeProperty prop in props)
               {
                  strModInfo.Append(prop.Name + " : ");
                  foreach (String ulist in prop.Values)
                  {
                     strModInfo.Append(ulist + ",");
                  }
                  strModInfo.Append(System.Environment.NewLine);
               }

               TraceTopics.Line.status("Receiving a {} event.", strEvent);
               TraceTopics.Line.verbose("Properties: {}", strModInfo.ToString());

               if (string.Compare(strEvent, "SIPInboundIndication", StringComparison.OrdinalIgnoreCase) == 0)
               {
                  #region SIPInboundIndication
                  // Get the Line ID
                  string strLineId = string.Empty;
                  // Set the current station handle
                  _ActiveLineHandle = handle;

                  // A single pass over the properties collects the line ID and the auto-answer
                  // flag, so the order in which the engine lists them does not matter.
                  foreach (SpeProperty prop in props)
                  {
                     if (string.Compare(prop.Name, "lineId", StringComparison.OrdinalIgnoreCase) == 0)
                     {
                        // Only the first value of "lineId" is used. The loop goes on, so an
                        // "alertInfo" property that comes after "lineId" in the list is still
                        // examined.
                        strLineId = prop.Values[0];
                        continue;
                     }
                     else if ((string.Compare(prop.Name, "alertInfo", StringComparison.OrdinalIgnoreCase) == 0) &&
                              (prop.Values.Count > 0))
                     {
                        // If the alert info holds an 'alert-autoanswer' parameter, the call
                        // is answered automatically on behalf of the soft phone.
                        string pAutoAnswerString = prop.Values[0];

                        // Split
                        string[] AutoAnswerExpressions = pAutoAnswerString.Split(';');
                        // The value is split on ';'. A value such as
                        // "<sip:x>;info=alert-autoanswer" yields two pieces, and the second one
                        // matches. The test is a case-sensitive substring match, so the marker can
                        // appear anywhere inside a piece.
                        foreach (string s in AutoAnswerExpressions)
                        {
                           TraceTopics.Application.verbose("Param: {}", s);
                           if (s.Contains("alert-autoanswer"))
                           {
                              bAutoAnswer = true;
                              // This break leaves only the loop over the split pieces. The loop
                              // over the properties keeps running.
                              break;
                           }
                        }
                     }
                  }

                  string strUrl = string.Empty;
                  string strRemoteDisplayName = string.Empty;
                  string hangUpTxt = string.Empty;

                  // A new ResourceManager is built on each inbound call. It reads the "Strings"
                  // resources from this form's namespace in the executing assembly.
                  ResourceManager _resManager = new ResourceManager(this.GetType().Namespace + ".Strings", Assembly.GetExecutingAssembly());

                  if (_resManager != null)
                  {
                     hangUpTxt = _resManager.GetString("strIncomingCall");
                  }

                  // If fromDisplayName is missing or has no values, the remote name stays empty
                  // and goes out as "RemoteName=|" in the state string.
                  SpeProperty SpeProp = FindProperty("fromDisplayName", props);
                  if (SpeProp != null)
                  {
                     if (SpeProp.Values.Count > 0)
                     {
                        strRemoteDisplayName = SpeProp.Values[0];
                     }
                  }

                  SpeProp = FindProperty("fromUrl", props);
                  if (SpeProp != null)
                  {
                     if (SpeProp.Values.Count > 0)
                     {
                        string strRawData = SpeProp.Values[0];
                        // The raw fromUrl is converted by UrlToDialString. The result becomes the
                        // remote number that is stored in _IncomingCallId and reported to
                        // listeners.
                        strUrl = UrlToDialString(strRawData);
                     }
                  }

                  SpeProp = FindProperty("toUrl", props);
                  string strToUrl = string.Empty;
                  if (SpeProp != null)
                  {
                     string strTo = SpeProp.Values[0];
                     strToUrl = UrlToDialString(strTo);
                  }

                  TraceTopics.Line.status("Incoming call from {} to {}.", strUrl, strToUrl);

                  // _IncomingCallId is shared with HandleCallNotify, which overwrites it when a
                  // SIPAnswerIndication carries a contact.
                  _IncomingCallId = strUrl;
                  string strCallId = string.Empty;
                  // The callId string is the key under which the call is stored in _ActiveCalls.
                  // HandleCallNotify removes the call by the same string on disconnect.
                  SpeProp = FindProperty("callId", props);
                  if (SpeProp != null)
                  {
                     if (SpeProp.Values.Count > 0)
                     {
                        strCallId = SpeProp.Values[0];
                     }
                  }

                  // While this block runs, trace output is tagged with the line ID taken from the
                  // properties. The ID is empty if no lineId property was present.
                  using (TraceContext.SIPSoftStationLineId.create(strLineId))
                  {
                     TraceTopics.Line.status("Incoming call on line {}.", strLineId);
                     SpeErrorInfo speInfo;
                     ReadOnlyCollection<SpeProperty> pOutProps;
                     // The notification's full property list is passed on so that the engine can
                     // pick out the call it describes.
                     IntPtr hCallHandle = SoftphoneEngine.spe_get_call(handle, props, out pOutProps, out speInfo);

                     // If the engine fails, the error is only traced and the call is not recorded
                     // in _ActiveCalls. The state notification below is still issued.
                     if (speInfo != null)
                     {
                        TraceTopics.Line.error("An error occurred getting an incoming call. \nError = {} [{}]",
                                               speInfo.ErrorCode,
                                               speInfo.ErrorMessage);
                        speInfo = null;
                     }
                     else
                     {
                        TraceTopics.Application.status("Call {} is now alerting and is being added to the list of active calls.",
                                                       strCallId);
                        lock (_activeCallsLock)
                        {
                           // The lock is the same _activeCallsLock that HandleCallNotify takes to
                           // remove the entry, so adding and removing never interleave.
                           _ActiveCalls.Add(strCallId, hCallHandle);
                        }
                     }

                     StringBuilder oStringBuilder = new StringBuilder();
                     // Builds the common prefix of the state string, for example
                     // "RemoteNumber=5551234|RemoteName=Front Desk|", to which the CallState and
                     // AlertSoundURI fields are appended.
                     oStringBuilder.AppendFormat("RemoteNumber={0}|RemoteName={1}|", _IncomingCallId, strRemoteDisplayName);

                     // With auto-answer, the engine is told to answer and listeners receive
                     // CallState=2. Without it, they receive CallState=1, the alerting state.
                     if (bAutoAnswer)
                     {
                        /// A SIPInboundIdication with auto-answer was sent so we pickup the call here.
                        TraceTopics.Application.status("A SIPInboundIndication with auto-answer set was sent so we pickup the call here..", strCallId);

                        SpeErrorInfo speInfo2;
                        SoftphoneEngine.spe_control_call(
                                            hCallHandle,
                                            "answer",
                                            null,
                                            out pOutProps, out speInfo2);
                        // An answer failure is only traced. Listeners are still told the call is
                        // connected.
                        if (speInfo2 != null)
                        {
                           TraceTopics.Call.error("spe_control_call failed. Error: {}",
                                                 speInfo2.ErrorMessage);
                           speInfo2 = null;
                        }

                        // If we're auto answering the call then just issue the StateChange as connected.
                        _SIPStationImpl.DoCallStateChange(oStringBuilder.ToString() + "CallState=2|AlertSoundURI=");
                     }
                     else
                     {
                        // Issue the notify to things interested in Call State Change
                        _SIPStationImpl.DoCallStateChange(oStringBuilder.ToString() + "CallState=1|AlertSoundURI=");
                     }
                  }
                  #endregion
               }

               // This is a separate if and not an else-if, but the two event names differ, so at
               // most one branch runs for a given event.
               if (string.Compare(strEvent, "SIPCheckSyncNotifyIndication", StringComparison.OrdinalIgnoreCase) == 0)
               {
                  // Restarting the reconfigure timer is routed through StartReloadTimer, so this
                  // handler never touches the timer from its own thread.
                  StartReloadTimer();
               }
            }
            catch (Exception ex)
            {
               TraceTopics.Line.exception(ex);
            }
         }
         finally
         {
            if (loScope != null)
            {
               loScope.Dispose();
            }
         }
      }

      /// <summary>
      /// When called off the form's thread, the method posts itself back with BeginInvoke and
      /// returns at once without waiting. m_ReconfigureTimer.Start therefore always runs on the
      /// thread that owns the form.
      /// </summary>
      void StartReloadTimer()
      {
         if (this.InvokeRequired == false)
         {
            m_ReconfigureTimer.Start();
         }
         else
         {
            this.BeginInvoke(new MethodInvoker(StartReloadTimer));
         }
      }

      /// <summary>
      /// Opens the call window when the balloon tip appears. The incoming-call data is read from
      /// the notify icon's Tag. The CallForm singleton gets the line and station handles before
      /// PopIncomingCall is given the call handle and caller ID.
      /// </summary>
      void _NotifyIcon_BalloonTipShown(object sender, EventArgs e)
      {
         NotifyIcon icon = sender as NotifyIcon;
         BalloonTipIncomingCallData balloonTipData = icon.Tag as BalloonTipIncomingCallData;
         

         CallForm.Instance.StartPosition = FormStartPosition.CenterScreen;
         CallForm.Instance.LineHandle = balloonTipData.LineHandle;
         CallForm.Instance.StationHandle = _StationHandle;
         if (balloonTipData != null)
         {
            CallForm.Instance.PopIncomingCall(this, balloonTipData.CallHandle, balloonTipData.IncomingCallerId);
         }
         // The handler unsubscribes itself. As a result, only the first balloon tip shown after
         // subscription pops the call window, and later tips do not.
         _NotifyIcon.BalloonTipShown -= _NotifyIcon_BalloonTipShown;
      }

      #endregion // Line Handling

      #region Call handling

      /// <summary>
      /// Generic getting all active call handles.
      /// </summary>
      /// <returns>An ReadOnlyCollection of IntPtrs for each call.</returns>
      ReadOnlyCollection<IntPtr> GetActiveCallHandles()
      {
         // Walks every line in _Lines and every call ID that GetActiveCalls reports for it. A call
         // that fails to resolve is traced and skipped, so the result can be shorter than the
         // number of IDs, and it is empty when there are no lines or calls.
         Collection<IntPtr> retHandles = new Collection<IntPtr>();

         using (ScopeTrace loScope = TraceTopics.Application.scope())
         {
            foreach (KeyValuePair<String, IntPtr> kvpLine in _Lines)
            {
               ReadOnlyCollection<string> callIds = GetActiveCalls(kvpLine.Value);
               foreach (string strCallId in callIds)
               {
                  // The engine is queried with a one-item property list, "callId" with that ID as
                  // its only value, which selects the call on that line.
                  Collection<SpeProperty> inProps = new Collection<SpeProperty>();
                  SpeProperty prop = new SpeProperty();
                  SpeErrorInfo speInfo;
                  ReadOnlyCollection<SpeProperty> outProps = null;

                  prop.Name = "callId";
                  prop.Values = Array.AsReadOnly(new string[] { strCallId });
                  inProps.Add(prop);

                  IntPtr hCallHandle = SoftphoneEngine.spe_get_call(kvpLine.Value, new ReadOnlyCollection<SpeProperty>(inProps), out outProps, out speInfo);
                  if (speInfo != null)
                  {
                     TraceTopics.Call.error("spe_get_call failed. Error: ({}) {}", speInfo.ErrorCode, speInfo.ErrorMessage);
                  }
                  else
                  {
                     retHandles.Add(hCallHandle);
                  }	
               }
            }
         }

         // The collection is returned as a read-only wrapper, so callers cannot add or remove
         // handles.
         return new ReadOnlyCollection<IntPtr>(retHandles);
      }

      /// <summary>
      /// Send DTMF to the first call that is not on hold.
      /// </summary>
      /// <param name="strDTMF">A string indicating the DTMF tones to send.</param>
      public void SendDTMF(string strDTMF)
      {
         // Sends the whole digit string to one call only. Lines and their calls are tried in
         // enumeration order, and the first call whose "hold" property is not "true" receives a
         // "dtmf" control with a "digits" property. If no call qualifies, nothing is sent.
         using (ScopeTrace loScope = TraceTopics.Application.scope())
         {

            SpeErrorInfo speInfo;

            bool fSentDigits = false;
            foreach (KeyValuePair<String, IntPtr> kvpLine in _Lines)
            {
               ReadOnlyCollection<string> callIds = GetActiveCalls(kvpLine.Value);
               foreach (string strCallId in callIds)
               {
                  Collection<SpeProperty> speCallProps = new Collection<SpeProperty>();
                  SpeProperty speProp = new SpeProperty();
                  ReadOnlyCollection<SpeProperty> outProps = null;
                  // A call whose query returns no "hold" property keeps this false value and is
                  // treated as not held.
                  bool on_hold = false;

                  speProp.Name = "callId";
                  speProp.Values = Array.AsReadOnly(new string[] { strCallId });
                  speCallProps.Add(speProp);

                  IntPtr hCallHandle = SoftphoneEngine.spe_get_call(kvpLine.Value, new ReadOnlyCollection<SpeProperty>(speCallProps), out outProps, out speInfo);
                  if (speInfo != null)
                  {
                     TraceTopics.Call.error("spe_get_call failed. Error: ({}) {}", speInfo.ErrorCode, speInfo.ErrorMessage);
                     // A failed lookup ends the scan of the current line only. The outer loop then
                     // goes on to the next line.
                     break;
                  }

                  // Make sure we're only sending digits to calls that aren't on hold.
                  SoftphoneEngine.spe_query_call(hCallHandle, null, out outProps, out speInfo);
                  // If the query returned no properties, the call is neither checked nor sent
                  // digits, and the scan moves on.
                  if (outProps != null)
                  {
                     foreach (SpeProperty sp in outProps)
                     {
                        if (sp.Name == "hold")
                        {
                           // The match is exact and case-sensitive, so only the value "true" marks
                           // a call as held. If several "hold" properties appear, the last one
                           // wins.
                           on_hold = ((sp.Values[0] == "true") ? true : false);
                        }
                     }

                        // This check runs after every property has been read, so the order of
                        // the properties does not matter.
                        if (!on_hold)
                        {
                           Collection<SpeProperty> speProps = new Collection<SpeProperty>();
                           SpeProperty speDigitsProp = new SpeProperty();
                           ReadOnlyCollection<SpeProperty> outDigitProps = null;

                           speDigitsProp.Name = "digits";
                           speDigitsProp.Values = Array.AsReadOnly(new string[] { strDTMF });
                           speProps.Add(speDigitsProp);

                           // The full strDTMF string goes out in a single engine call. It is not
                           // split into separate tones here.
                           SoftphoneEngine.spe_control_call(
                              hCallHandle,
                              "dtmf",
                              new ReadOnlyCollection<SpeProperty>(speProps),
                              out outDigitProps, out speInfo);
                           if (speInfo != null)
                           {
                              TraceTopics.Application.error("spe_control_call error: {} - {}",
                                                         speInfo.ErrorCode,
                                                         speInfo.ErrorMessage);
                           }

                           // The method returns even if the engine reported an error. The digits
                           // are therefore never retried on another call.
                           fSentDigits = true;
                           return; // only end on first non-held call
                        }
                  }

                  if (fSentDigits == true)
                  {
                     return;
                  }
               }
            }
         }
      }
      /// <summary>
      /// Builds and shows an error toast with the given caption and message. Both error handlers
      /// below reach it through BeginInvoke, so the toast is created on the form's thread.
      /// </summary>
      void ShowCallErrorToast(String strCaption, String strErrorText)
      {
         Toast showCallError = new Toast();
         showCallError.NotificationType = NotificationClass.Error;
         showCallError.MessageText = strErrorText;
         showCallError.Text = strCaption;
         showCallError.Show();
      }
      /// <summary>
      /// Any line-level error shows the same localized "unable to create call" toast, whatever its
      /// error code. errorInfo is dereferenced at once, so it must not be null. The toast is posted
      /// and not awaited.
      /// </summary>
      void HandleLineError(IntPtr data, IntPtr callHandle, SpeErrorInfo errorInfo)
      {
         string hangUpTxt = string.Empty;
         string bodyTxt = string.Empty;

         using (ScopeTrace loScope = TraceTopics.Line.scope())
         {
            TraceTopics.Line.error("Error Message = {}, XML = {}",
                                    errorInfo.ErrorMessage,
                                    errorInfo.ErrorXml);


            // Both texts come from the Localization singleton by key. The caption is
            // strUnableToCreateCall and the body is strMakeCallError.
            hangUpTxt = Localization.Instance().GetString("strUnableToCreateCall");
            bodyTxt = Localization.Instance().GetString("strMakeCallError");

            CallErrorToastDelegate onHangUp = new CallErrorToastDelegate(ShowCallErrorToast);
            BeginInvoke(onHangUp, new object[] { hangUpTxt, bodyTxt });
         }
      }

      /// <summary>
      /// Every call error is traced. Only three audio-related error codes, compared
      /// case-insensitively, also show a toast. The caption is always strNoCallAudio, and each code
      /// selects its own localized body text.
      /// </summary>
      void HandleCallError(IntPtr data, IntPtr callHandle, SpeErrorInfo errorInfo)
      {
         using (ScopeTrace loScope = TraceTopics.Call.scope())
         {
            TraceTopics.Call.error("Error Message = {}, XML = {}.",
                                    errorInfo.ErrorMessage,
                                    errorInfo.ErrorXml);
            
            string hangUpTxt = Localization.Instance().GetString("strNoCallAudio"); ;
            string bodyTxt = string.Empty;
            bool boolShowCallErrorToast = false;

            // The mapping is: createresource gives strErrorAudioResource, create_endpoint gives
            // strErrorAudioCreate, and set_endpoint_data gives strErrorAudioConfiguration. Any
            // other code leaves the flag false.
            if (string.Compare(errorInfo.ErrorCode, "error.softphoneengine.audioresource.createresource", StringComparison.OrdinalIgnoreCase) == 0)
            {
               boolShowCallErrorToast = true;
               bodyTxt = Localization.Instance().GetString("strErrorAudioResource"); ;
            }

            else if (string.Compare(errorInfo.ErrorCode, "error.softphoneengine.specall.create_endpoint", StringComparison.OrdinalIgnoreCase) == 0)
            {
               boolShowCallErrorToast = true;
               bodyTxt = Localization.Instance().GetString("strErrorAudioCreate"); ;
            }

            else if (string.Compare(errorInfo.ErrorCode, "error.softphoneengine.specall.set_endpoint_data", StringComparison.OrdinalIgnoreCase) == 0)
            {
               boolShowCallErrorToast = true;
               bodyTxt = Localization.Instance().GetString("strErrorAudioConfiguration"); ;
            }

            if (boolShowCallErrorToast) // if there is call error related with audio
            {
               // Notify the user of the issue via Toast Popup
               CallErrorToastDelegate notifyUser = new CallErrorToastDelegate(ShowCallErrorToast);
               BeginInvoke(notifyUser, new object[] { hangUpTxt, bodyTxt });
            }
         }
      }
      /// <summary>
      /// Dispatches call-level engine events by name, compared case-insensitively. Events that no
      /// branch handles are only traced. The callId is parsed before the try block, so it must be a
      /// decimal number that fits in UInt32; any other value throws to the caller instead of being
      /// traced.
      /// </summary>
      void HandleCallNotify(IntPtr data, IntPtr callHandle, String strEvent, ReadOnlyCollection<SpeProperty> props)
      {
         // The value stays 0 when the event has no callId. Trace lines are then tagged with call
         // 0, and strCallId stays empty.
         UInt32 pulCallId = 0;
         // Find the callId.
         SpeProperty pro = null;

         string strCallId = string.Empty;

         pro = FindProperty("callId", props);
         if (pro != null)
         {
            if (pro.Values.Count > 0)
            {
               strCallId = pro.Values[0];
               pulCallId = UInt32.Parse(pro.Values[0]);
            }
         }

         // The numeric call ID tags all trace output produced inside this block.
         using (ContextAttributeTracer contextTracer = TraceContext.SIPSoftStationCallId.create(pulCallId)) 
         using (ScopeTrace loScope = TraceTopics.Call.scope())
         {
            TraceTopics.Call.status("HandleCallNotify called, Event = {}.",
                                             strEvent);
            try
            {
               StringBuilder strModInfo = new StringBuilder();
               foreach (SpeProperty prop in props)
               {
                  strModInfo.Append(prop.Name);
                  strModInfo.Append(": ");
                  foreach (String ucalls in prop.Values)
                  {
                     strModInfo.Append(ucalls).Append(",");
                  }

                  strModInfo.Append(System.Environment.NewLine);
                  // This trace runs inside the loop over the properties. Three properties
                  // therefore produce three traces, and only the last one holds all three lines.
                  TraceTopics.Call.status("Call Properties: \n {}", strModInfo.ToString());
               }

               if (string.Compare(strEvent, "SIPDisconnectIndication", StringComparison.OrdinalIgnoreCase) == 0)
               {
                  #region SIPDisconnectIndication

                  TraceTopics.Call.status("SIPDisconnectIndication, Call ID= {}", pulCallId);

                  IntPtr handle_;
                  // Remove the call from the active calls and disconnect it.
                  lock (_activeCallsLock)
                  {
                     // A callId that was never recorded, or that has already been removed, is
                     // simply not found. The disconnect below still runs.
                     if (_ActiveCalls.TryGetValue(strCallId, out handle_))
                     {
                        TraceTopics.Application.status("Removing call {} from the list of active calls.", pulCallId);
                        _ActiveCalls.Remove(strCallId);
                     }
                  }

                  SpeErrorInfo speInfo;
                  ReadOnlyCollection<SpeProperty> outProps;

                  // The engine is told to disconnect the call. CallState=5 is reported to
                  // listeners whether or not the command succeeds.
                  SoftphoneEngine.spe_control_call(
                     callHandle,
                     "disconnect",
                     null,
                     out outProps, out speInfo);
                  if (speInfo != null)
                  {
                     TraceTopics.Application.error("spe_control_call error issuing a disconnect command: {}",
                                                speInfo.ErrorMessage);
                     speInfo = null;
                  }
                  _SIPStationImpl.DoCallStateChange("CallState=5");

                  #endregion
               }
               else if (string.Equals(strEvent, "SIPDisconnectConfirmation", StringComparison.OrdinalIgnoreCase))
               {
                  #region SIPDisconnectConfirmation
                  //Destroy our call.
                  TraceTopics.Call.status("SIPDisconnectConfirmation, Call ID = {}", pulCallId);
                  SpeErrorInfo speInfo2;
                  ReadOnlyCollection<SpeProperty> outProps;

                  // The engine call is destroyed only on this confirmation. The indication branch
                  // above only disconnects it, and both branches report CallState=5.
                  SoftphoneEngine.spe_destroy_call(callHandle, null, out outProps, out speInfo2);
                  if (speInfo2 != null)
                  {
                     TraceTopics.Application.error("spe_destroy_call error : {}", speInfo2.ErrorMessage);
                     speInfo2 = null;
                  }

                  // Clearing _ExistingCall undoes the flag that the two answer branches set.
                  _ExistingCall = false;
                  TraceTopics.Call.verbose("Issuing Call State Change event for interested clients.");
                  _SIPStationImpl.DoCallStateChange("CallState=5");

                  #endregion
               }
               else if (string.Compare(strEvent, "SIP3PCCIndication", StringComparison.OrdinalIgnoreCase) == 0)
               {
                  #region SIP3PCCIndication

                  TraceTopics.Call.status("SIP3PCCIndication, Call ID = {}", pulCallId);
                  // Only a thirdPartyCCEvent value of "Talk", compared case-insensitively, answers
                  // the call. Other values are traced as unsupported, and a missing or empty
                  // property is logged as a warning.
                  SpeProperty prop = FindProperty("thirdPartyCCEvent", props);

                  if ((prop != null) && (prop.Values.Count > 0))
                  {
                     if (string.Compare(prop.Values[0], "Talk", StringComparison.OrdinalIgnoreCase) == 0)
                     {
                        /// A SIP3PCCIndication with a 'Talk' indication was sent so we pickup the call here.
                        TraceTopics.Application.status("A 'Talk' event has been received for call '{}' so we will answer the call here.", pulCallId);

                        SpeErrorInfo speInfo2;
                        ReadOnlyCollection<SpeProperty> outProps;
                        SoftphoneEngine.spe_control_call(
                                            callHandle,
                                            "answer",
                                            null,
                                            out outProps, out speInfo2);
                        if (speInfo2 != null)
                        {
                           TraceTopics.Call.error("spe_control_call failed. Error: {}",
                                                 speInfo2.ErrorMessage);
                           speInfo2 = null;
                        }

                        // After a third-party answer, listeners get CallState=3, the same value
                        // that SIPAnswerConfirmation reports.
                        _SIPStationImpl.DoCallStateChange("CallState=3");
                     }
                     else
                     {
                        TraceTopics.Call.status("We currently don't support the SIP3PCCIndication '{}'.", prop.Values[0]);
                     }
                  }
                  else
                  {
                     TraceTopics.Call.warning("No value was received for this SIP3PCCIndication so this must be an improperly-formed indication.");
                  }

                  #endregion
               }
               else if (string.Compare(strEvent, "SIPAnswerConfirmation", StringComparison.OrdinalIgnoreCase) == 0)
               {
                  #region SIPAnswerConfirmation

                  TraceTopics.Call.status("SIPAnswerConfirmation, Call ID = {}", pulCallId);

                  // Marks a call as in progress and stamps its start with local time. Unlike
                  // SIPAnswerIndication, no remote number is sent with the state change.
                  _ExistingCall = true;

                  // Save start time for this call.
                  _CallStartTime = DateTime.Now;
                  _SIPStationImpl.DoCallStateChange("CallState=3");

                  #endregion
               }
               else if (string.Compare(strEvent, "SIPAnswerIndication", StringComparison.OrdinalIgnoreCase) == 0)
               {
                  #region SIPAnswerIndication
                  TraceTopics.Call.status("SIPAnswerIndication, Call ID = {}.", pulCallId);

                  _ExistingCall = true;

                  _CallStartTime = DateTime.Now;

                  // Only the first "contact" property is used, because of the break below. If no
                  // contact is present, no state change is issued, although _ExistingCall and
                  // _CallStartTime have already been set.
                  foreach (SpeProperty prop in props)
                  {
                     if (string.Compare(prop.Name, "contact", StringComparison.OrdinalIgnoreCase) == 0)
                     {
                        // The first value of the contact becomes the remote number, for example
                        // "RemoteNumber=5551234|CallState=3", and it also replaces
                        // _IncomingCallId.
                        string strUrl = UrlToDialString(prop.Values[0]);

                        TraceTopics.Application.verbose("Incoming call from {}", strUrl);

                        _IncomingCallId = strUrl;

                        StringBuilder strBuilder = new StringBuilder();
                        strBuilder.AppendFormat("RemoteNumber={0}|CallState=3", strUrl);
                        _SIPStationImpl.DoCallStateChange(strBuilder.ToString());
                        break;
                     }
                  }
                  #endregion
               }
            }
            catch (Exception ex)
            {
               // Exceptions raised while handling the event are traced here and not passed back to
               // the engine.
               TraceTopics.Call.exception(ex);
            }
         }
      }
      #endregion // Call handling

      #endregion // SoftPhoneEngine interfaces  


      #region Private Methods

      /// <summary>
      /// Stores _Language as the "Language" value under a subkey of HKEY_CURRENT_USER that is
      /// opened for writing. OpenSubKey returns null when the subkey does not exist. In that case
      /// nothing is created and only a warning is traced; other failures are caught and traced.
      /// </summary>
      void SaveLanguage()
      {
         Microsoft.Win32.RegistryKey key;
         Microsoft.Win32.RegistryKey cu;

         using (ScopeTrace loScope = TraceTopics.Application.scope())
         {
            try
            {
               cu = Microsoft.Win32.Registry.CurrentUser;
               key = cu.OpenSubKey("Software\\Interactive Intelligence\\SIP Soft Phone", true);

               TraceTopics.Application.verbose("Setting language to '{}'.", _Language);

               if (key != null)
               {
                  key.SetValue("Language", _Language);
                  // The key is closed right after the write, so the registry handle is not held
                  // open.
                  key.Close();
               }
               else
               {
                  TraceTopics.Application.warning("Error opening the registry to save the language settings.");
               }
            }
            catch (Exception ex)
            {
               TraceTopics.Application.exception(ex);
            }
         }
      }
      #endregion
   }
}
