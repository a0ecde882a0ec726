/*
 * Gives a Session the call-control operations for interactions: placing and consult calls,
 * conferences, transfers, parking, toggles such as hold, mute and record, help requests, digit
 * playback and station volume. Most operations come as a Begin/End pair. A Begin method checks the
 * session, validates arguments, writes a typed message payload field by field and sends it through
 * m_IceLibSession. The matching End method collects the reply, passes its reader to
 * CheckLastError, then reads the reply fields in order. Errors inside the try blocks are stored
 * with SetLastError and show up as a null IAsyncResult or false, while argument checks before a
 * try throw to the caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

using PELMEDEX.ThinBridge;

namespace PELMEDEX.ThinClient.ClientLib
{
    public partial class Session : MarshalByRefObject, ISessionSite, IDisposable, IErrorState, IConnection, IProfile, IUserSettings, IVoicePrompts, IQueue, IInteractions, IDirectories, IGeneralEvents, ILicense, IVoiceMessage, IServerParameters
    {
        //----------------------------------------------------------------------------------------
        // IConnection implementation
        #region IConnection
        /// <summary>
        /// makes a call to the specific address, with optional workgroup
        /// completion is done through the CallMade event
        /// </summary>
        public bool MakeCall(string p_Target, string p_InBehalfOfWorkgroup, MakeCallParams p_Params, out Interaction p_Interaction)
        {
            // Each public method runs inside a named trace scope from
            // TraceTopics.ClientLibSession, and the using block disposes that scope on every exit
            // path, including a thrown exception.
            using (TraceTopics.ClientLibSession.scope("MakeCall"))
            {
                // Routes through RequestMakeCall with a null attribute list, so the MakeCall
                // message carries a pair count of 0; the blocking call returns false and leaves
                // p_Interaction null if the send could not be started.
                return this.RequestMakeCall(p_Target, p_InBehalfOfWorkgroup, null, p_Params, out p_Interaction);
            }
        }

        /// <summary>
        /// makes a consult call ot the specific address
        /// completion is done through the CallMade event
        /// </summary>
        public bool ConsultMakeCall(string p_Target, MakeCallParams p_Params, out Interaction p_Interaction)
        {
            using (TraceTopics.ClientLibSession.scope("ConsultMakeCall"))
            {
                // Cleared first so the caller sees null whenever the Begin step fails and
                // EndConsultMakeCall never runs.
                p_Interaction = null;
                bool t_bRetVal = false;
                IAsyncResult t_iAsyncResult;

                // No callback or state is passed because the result is collected right below by
                // calling the End method directly on this thread.
                t_iAsyncResult = this.BeginConsultMakeCall(p_Target, p_Params, null, null);

                // A null result means BeginMakeCallInternal caught an error and recorded it
                // through SetLastError, so End is only called with a result that came from a send.
                if (t_iAsyncResult != null)
                {
                    t_bRetVal = this.EndConsultMakeCall(out p_Interaction, t_iAsyncResult);
                }

                return t_bRetVal;
            }
        }

        /// <summary>
        /// converts one or more non-conference interactions to a new conference. It assumes fullcontrol.
        /// </summary>
        public bool MakeNewConference(string p_ConferenceType, out int p_ConferenceID, params Interaction[] p_Interactions)
        {
            using (TraceTopics.ClientLibSession.scope("MakeNewConference"))
            {
                // Zeroed up front so the out value is 0 when the Begin step returns null and End
                // is skipped.
                p_ConferenceID = 0;
                bool t_bRetVal = false;
                IAsyncResult t_iAsyncResult;

                // A new conference is requested as an add-parties call with conference ID 0, and
                // the same MakeNewConference message type is used.
                t_iAsyncResult = this.BeginMakeNewConference(p_ConferenceType,null, null, p_Interactions);

                if (t_iAsyncResult != null)
                {
                    t_bRetVal = this.EndMakeNewConference(out p_ConferenceID, t_iAsyncResult);
                }

                return t_bRetVal;
            }
        }

        /// <summary>
        /// Add parties to an established partyline conference. In fullcontrol mode, the interaction must
        /// already be a participant in the conference. In other groupmode, it can be also, but doesn't
        /// have to be.
        /// </summary>
        public bool ConferenceAddParties(string p_ConferenceType, ref int p_ConferenceID, params Interaction[] p_Interactions)
        {
            using (TraceTopics.ClientLibSession.scope("ConferenceAddParties"))
            {
                bool t_bRetVal = false;
                IAsyncResult t_iAsyncResult;

                // The caller's current ID goes out in the request; only after End runs is the ref
                // value replaced by the ID from the reply.
                t_iAsyncResult = this.BeginConferenceAddParties(p_ConferenceType, p_ConferenceID, null, null, p_Interactions);

                if (t_iAsyncResult != null)
                {
                    // EndConferenceAddParties zeroes the ID before reading the reply, so a failed
                    // reply leaves the caller's ID at 0, while a failed Begin leaves the caller's
                    // original ID untouched.
                    t_bRetVal = this.EndConferenceAddParties(out p_ConferenceID, t_iAsyncResult);
                }

                return t_bRetVal;
            }
        }

        /// <summary>
        /// retrieves active conference parties. Pass 0 to get default internal
        /// conference number. In PartylineFullControl mode, the interaction making
        /// the call must be a participant of the partyline.
        /// </summary>
        public bool ConferenceGetParties(string p_ConferenceType, int p_ConferenceID, out Interaction[] p_Interactions)
        {
            using (TraceTopics.ClientLibSession.scope("ConferenceGetParties"))
            {
                // Null until a successful reply has been read, so callers must check the return
                // value before using the array.
                p_Interactions = null;
                bool t_bRetVal = false;
                IAsyncResult t_iAsyncResult;

                // The conference type and ID are sent as given; a null type throws
                // ArgumentNullException to the caller here, before any message is built.
                t_iAsyncResult = this.BeginConferenceGetParties(p_ConferenceType, p_ConferenceID, null, null);

                if (t_iAsyncResult != null)
                {
                    // The party array is built from the handles in the reply; see
                    // EndConferenceGetParties for the layout it reads.
                    t_bRetVal = this.EndConferenceGetParties(out p_Interactions, t_iAsyncResult);
                }

                return t_bRetVal;
            }
        }

        /// <summary>
        /// terminates and disconnects the specific interaction from the
        /// telephony infrastructure
        /// </summary>
        public IAsyncResult BeginDisconnect(Interaction p_Interaction, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginDisconnect"))
            {
                // A simple action sends only the interaction and the verb; the IAsyncResult it
                // returns must be finished with EndDisconnect, which goes through the shared
                // EndAction.
                return this.BeginSimpleAction(p_Interaction, SecondaryVerbs.Disconnect, p_Callback, p_State);
            }
        }

        public bool EndDisconnect(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndDisconnect"))
            {
                // All interaction actions started through the shared Begin helpers finish through
                // EndAction, which returns the outcome as a bool.
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// answers the incoming call
        /// </summary>
        public IAsyncResult BeginPickup(Interaction p_Interaction, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginPickup"))
            {
                // Same simple-action path as Disconnect with the Pickup verb and no extra
                // arguments.
                return this.BeginSimpleAction(p_Interaction, SecondaryVerbs.Pickup, p_Callback, p_State);
            }
        }

        public bool EndPickup(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndPickup"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// does a blind transfer. The target field specifies the destination.
        /// </summary>
        public IAsyncResult BeginBlindTransfer(Interaction p_Interaction, string p_Target, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginBlindTransfer"))
            {
                // A target action adds the destination string to the interaction and verb.
                return this.BeginTargetAction(p_Interaction, SecondaryVerbs.BlindTransfer, p_Target, p_Callback, p_State);
            }
        }

        public bool EndBlindTransfer(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndBlindTransfer"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// does a consult transfer where the participant must already be consulting.
        /// </summary>
        public IAsyncResult BeginConsultTransfer(Interaction p_Interaction, Interaction p_InteractionConsult, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginConsultTransfer"))
            {
                // A consult action carries a second interaction, the consult leg, along with the
                // one being transferred.
                return this.BeginConsultAction(p_Interaction, SecondaryVerbs.ConsultTransfer, p_InteractionConsult, p_Callback, p_State);
            }
        }

        public bool EndConsultTransfer(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndConsultTransfer"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// transfers the call to voicemail
        /// return status is not useful
        /// </summary>
        public IAsyncResult BeginTransferToVoicemail(Interaction p_Interaction, string p_ScopedQueueName, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginTransferToVoicemail"))
            {
                // The scoped queue name is sent in the target slot of a target action.
                return this.BeginTargetAction(p_Interaction, SecondaryVerbs.TransferToVoicemail, p_ScopedQueueName, p_Callback, p_State);
            }
        }

        public bool EndTransferToVoicemail(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndTransferToVoicemail"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// parks the selected interaction at the specified address.
        /// conitnues to ring at destination until pickup or timeout
        /// </summary>
        public IAsyncResult BeginPark(Interaction p_Interaction, string p_Target, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginPark"))
            {
                // Uses the same target-action path as BlindTransfer, with the Park verb and the
                // park address as target.
                return this.BeginTargetAction(p_Interaction, SecondaryVerbs.Park, p_Target, p_Callback, p_State);
            }
        }

        public bool EndPark(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndPark"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        //--------------------------------------------------------
        #region legacy supervision actions
        /// <summary>
        /// toggles "listen" supervision for the specified interaction
        /// The state can be true of false. p_Supervisor indicates supervisor mode in the
        /// remote cstacore (so the supervised devices will hear a beep)
        /// </summary>
        public IAsyncResult BeginListen(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginListen"))
            {
                // The supervisor variant of the toggle helper sends two flags: the on/off state
                // and the supervisor-mode flag.
                return this.BeginToggleSupervisorAction(p_Interaction, SecondaryVerbs.Listen, p_On, p_Supervisor, p_Callback, p_State);
            }
        }

        public bool EndListen(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndListen"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// toggles "coach" supervision for the specified interaction
        /// state can be true or false. p_Supervisor indicates supervisor mode
        /// in the remote cstacore (so the supervisied devices will hear a beep)
        /// </summary>
        public IAsyncResult BeginCoach(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginCoach"))
            {
                // Same path as Listen, differing only in the Coach verb.
                return this.BeginToggleSupervisorAction(p_Interaction, SecondaryVerbs.Coach, p_On, p_Supervisor, p_Callback, p_State);
            }
        }

        public bool EndCoach(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndCoach"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }
        #endregion
        //--------------------------------------------------------

        /// <summary>
        /// toggles the hold state for a specified interaction
        ///
        /// the state can be true of false
        /// </summary>
        public IAsyncResult BeginHold(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginHold"))
            {
                // The plain toggle helper carries only the on/off state, without the supervisor
                // flag.
                return this.BeginToggleAction(p_Interaction, SecondaryVerbs.Hold, p_On, p_Callback, p_State);
            }
        }

        public bool EndHold(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndHold"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// toggles remote mute
        ///
        /// the state can be true of false
        /// </summary>
        public IAsyncResult BeginMute(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginMute"))
            {
                // Same toggle path as Hold, with the Mute verb.
                return this.BeginToggleAction(p_Interaction, SecondaryVerbs.Mute, p_On, p_Callback, p_State);
            }
        }

        public bool EndMute(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndMute"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// toggles the pause state of the interaction.
        /// pausing an interaction pauses any recording activity on that particular call,
        /// and applies to the voice path only
        /// </summary>
        public IAsyncResult BeginPause(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginPause"))
            {
                // Same toggle path as Hold, with the Pause verb.
                return this.BeginToggleAction(p_Interaction, SecondaryVerbs.Pause, p_On, p_Callback, p_State);
            }
        }

        public bool EndPause(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndPause"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }


        /// <summary>
        /// toggles the private state of the interaction
        /// this applies to outbound calls, preventing them from being
        /// intruded on by supervision functions
        /// </summary>
        public IAsyncResult BeginPrivate(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginPrivate"))
            {
                // Same toggle path as Hold, with the Private verb.
                return this.BeginToggleAction(p_Interaction, SecondaryVerbs.Private, p_On, p_Callback, p_State);
            }
        }

        public bool EndPrivate(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndPrivate"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }
        
        /// <summary>
        /// toggles the record state of the interaction
        /// record can be toggle true of false.
        /// p_Supervisor indicates supervisor mode
        /// in the remote cstacore (so the supervisied devices will hear a beep)
        /// </summary>
        public IAsyncResult BeginRecord(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginRecord"))
            {
                // Record uses the supervisor variant like Listen and Coach, unlike Hold, Mute,
                // Pause and Private, so it takes the extra supervisor flag.
                return this.BeginToggleSupervisorAction(p_Interaction, SecondaryVerbs.Record, p_On, p_Supervisor, p_Callback, p_State);
            }
        }

        public bool EndRecord(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndRecord"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// Sends the same TransferToVoicemail verb as BeginTransferToVoicemail but through the
        /// simple-action path, so no queue name is included.
        /// </summary>
        public IAsyncResult BeginVoicemail(Interaction p_Interaction, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginVoicemail"))
            {
                // Finish with EndVoicemail, which goes through EndAction like the other
                // interaction actions.
                return this.BeginSimpleAction(p_Interaction, SecondaryVerbs.TransferToVoicemail, p_Callback, p_State);
            }
        }

        public bool EndVoicemail(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndVoicemail"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// joins or leaves the interaction into the current partyline
        /// </summary>
        public IAsyncResult BeginJoin(Interaction p_Interaction, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginJoin"))
            {
                // A simple action with the Join verb; no partyline or conference ID is passed.
                return this.BeginSimpleAction(p_Interaction, SecondaryVerbs.Join, p_Callback, p_State);
            }
        }

        public bool EndJoin(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndJoin"))
            {
                return this.EndAction(p_AsyncResult);
            }
        }

        /// <summary>
        /// requests help (paging) on the selected interaction
        /// any custom message can be passed (or an empty string)
        /// </summary>
        public IAsyncResult BeginRequestHelp(Interaction p_Interaction, string p_Message, AsyncCallback p_Callback, object p_State)
        {
            // Unlike the other methods here, the trace scope is opened without an explicit name.
            using (var t_Scope = TraceTopics.ClientLibSession.scope())
            {
                // The session is checked before the argument guards, so a bad session is reported
                // before a bad argument.
                this._server.CheckSession();

                // The guards sit outside the try, so a null interaction or message throws to the
                // caller instead of being stored as the last error; an empty message string
                // passes.
                PELMEDEX.Guard.ArgumentNotNull(p_Interaction, "p_Interaction");
                PELMEDEX.Guard.ArgumentNotNull(p_Message, "p_Message");

                // The returned IAsyncResult is this wait state rather than the raw send result; it
                // keeps the caller's callback and state together with the interaction and the
                // RequestHelp verb.
                InitiateActionWaitState t_State = new InitiateActionWaitState(p_Callback, p_State, p_Interaction, SecondaryVerbs.RequestHelp);

                try
                {
                    // If no action message is created, nothing is sent and the wait state is
                    // completed at once.
                    Message t_Message = this.CreateActionMessage(p_Interaction, SecondaryVerbs.RequestHelp);

                    if (t_Message != null)
                    {
                        // The help text is written after whatever CreateActionMessage already put
                        // in the payload, so it is the last field of the request.
                        t_Message.Payload.Writer.Write(p_Message);
                        // The send completes into BeginSendActionMessageComplete with the wait
                        // state as its state, and the inner send result is kept on the state as
                        // IntermediateResult.
                        t_State.IntermediateResult = this.m_IceLibSession.BeginSendMessage(t_Message, new AsyncCallback(BeginSendActionMessageComplete), t_State);
                    }
                    else
                    {
                        // Nothing was sent, but the wait state is still marked complete so the
                        // caller gets a finished IAsyncResult it can pass to EndRequestHelp.
                        t_State.SetCompletedSynchronously();
                    }
                }
                catch (Exception e)
                {
                    // A failure while building or sending is stored as the last error, and the
                    // state is completed at once so the method still returns a usable, already
                    // finished IAsyncResult instead of throwing.
                    this.SetLastError(e);
                    t_State.SetCompletedSynchronously();
                }

                return t_State;
            }
        }

        public bool EndRequestHelp(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndRequestHelp"))
            {
                // Takes the wait state returned by BeginRequestHelp and ends it through EndAction,
                // like the other interaction actions.
                return this.EndAction(p_AsyncResult);
            }
        }

        //--------------------------------------------------------
        #region Media
        /// <summary>
        /// plays (generates tones) into selected interaction
        /// </summary>
        public IAsyncResult BeginPlayDigits(Interaction p_Interaction, string p_Digits, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginPlayDigits"))
            {
                // Stays null if CreateMessage returns null or anything in the try throws, which is
                // how callers learn the request was not sent.
                IAsyncResult t_IAsync = null;

                this._server.CheckSession();

                // The argument checks come before the try, so these exceptions reach the caller
                // rather than going to SetLastError.
                if (p_Interaction == null)
                {
                    throw new ArgumentNullException("p_Interaction");
                }

                if (p_Digits == null)
                {
                    throw new ArgumentNullException("p_Digits");
                }

                // An empty digit string is rejected as well as a null one, so at least one
                // character is always sent.
                if (p_Digits.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_Digits");
                }

                try
                {
                    Message t_Message = this.m_IceLibSession.CreateMessage((long)MessageType.PlayDigits);
                    if (t_Message != null)
                    {
                        // The payload is the interaction's WireID followed by the digit string, in
                        // that order.
                        t_Message.Payload.Writer
                            .Write(p_Interaction.WireID)
                            .Write(p_Digits);

                        // The raw send result is returned and the caller's callback is handed
                        // straight to BeginSendMessage, with no wait state in between.
                        t_IAsync = this.m_IceLibSession.BeginSendMessage(t_Message, p_Callback, p_State);
                    }
                }
                catch (Exception e)
                {
                    this.SetLastError(e);
                }

                return t_IAsync;
            }
        }

        /// <summary>
        /// same as above
        /// </summary>
        public bool EndPlayDigits(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndPlayDigits"))
            {
                // Ends the raw send started by BeginPlayDigits through EndSuccessRequest, not
                // EndAction, because that Begin method does not use the action helpers.
                return this.EndSuccessRequest(p_AsyncResult);
            }
        }

        /// <summary>
        /// gets the remote station speaker system volume from cstacore running on this CSTation
        /// </summary>
        public IAsyncResult BeginGetStationVolume(AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginGetStationVolume"))
            {
                IAsyncResult t_AsyncResult = null;

                this._server.CheckSession();
                try
                {
                    // The request is identified only by its message type.
                    Message t_Message = this.m_IceLibSession.CreateMessage((int)MessageType.GetCSTAVolume);
                    // No payload

                    if (t_Message != null)
                    {
                        // Returns null when no message was created, so callers must check for null
                        // before calling EndGetStationVolume.
                        t_AsyncResult = this.m_IceLibSession.BeginSendMessage(t_Message, p_Callback, p_State);
                    }
                }
                catch (Exception e)
                {
                    this.SetLastError(e);
                }
                return t_AsyncResult;
            }
        }

        /// <summary>
        /// used to get the actual cstacore volume control. Both remote and local sides must
        /// be implemented. This function is for remote, as defined above
        /// </summary>
        public bool EndGetStationVolume(out int Volume, out int MinVolume, out int MaxVolume, IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndGetStationVolume"))
            {
                // All three outputs are zeroed first, so they read 0 on every failure path,
                // including a wrong version number.
                Volume = 0;
                MinVolume = 0;
                MaxVolume = 0;

                this._server.CheckSession();

                // A null result is rejected before the try, so this exception reaches the caller.
                if (p_AsyncResult == null)
                {
                    throw new ArgumentNullException("p_AsyncResult");
                }

                bool t_RetVal = false;
                try
                {
                    // EndSendMessage gives back the reply message, and its payload reader is
                    // handed to CheckLastError before any data field is read from it.
                    Message t_Message = this.m_IceLibSession.EndSendMessage(p_AsyncResult);
                    if (this.CheckLastError(t_Message.Payload.Reader) == true)
                    {
                        NotifierReader Reader = t_Message.Payload.Reader;

                        // This is the version.
                        uint version = Reader.ReadUInt32();

                        // Handle different versions as they exist.
                        if (version == 1)
                        {
                            // Version 1 carries three Int32 values in this order; a reply of 1, 5,
                            // 0, 10 yields Volume 5, MinVolume 0, MaxVolume 10 and a return of
                            // true.
                            Volume = Reader.ReadInt32();
                            MinVolume = Reader.ReadInt32();
                            MaxVolume = Reader.ReadInt32();

                            t_RetVal = true;
                        }
                        else
                        {
                            // Any other version is logged as a warning and stored as the last
                            // error with a fixed error code and message, so the method returns
                            // false with all outputs at 0.
                            TraceTopics.ClientLibSession.warning("EndGetStationVolume action returned the wrong version number: {}", version);
                            this.SetLastError(unchecked((int)0x80040013), "Unkown version number in GetStationVolume response");
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors from EndSendMessage or from reading a short payload end up here and
                    // are stored as the last error, and the method returns false.
                    this.SetLastError(e);
                }

                return t_RetVal;
            }
        }


        /// <summary>
        /// sets the cstacore volume control (remote speaker volume). See above for more info
        /// </summary>
        public IAsyncResult BeginSetStationVolume(int Volume, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginSetStationVolume"))
            {
                IAsyncResult t_AsyncResult = null;

                this._server.CheckSession();
                try
                {
                    Message t_Message = this.m_IceLibSession.CreateMessage((int)MessageType.SetCSTAVolume);
                    if (t_Message != null)
                    {
                        // The volume is written as given with no range check in this method; the
                        // limits a caller can respect come from EndGetStationVolume.
                        t_Message.Payload.Writer.Write(Volume);
                        t_AsyncResult = this.m_IceLibSession.BeginSendMessage(t_Message, p_Callback, p_State);
                    }
                }
                catch (Exception e)
                {
                    this.SetLastError(e);
                }
                return t_AsyncResult;
            }
        }

        /// <summary>
        /// see above
        /// </summary>
        public bool EndSetStationVolume(IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndSetStationVolume"))
            {
                // Ends the raw send started by BeginSetStationVolume through EndSuccessRequest,
                // like EndPlayDigits.
                return this.EndSuccessRequest(p_AsyncResult);
            }
        }
        //--------------------------------------------------------

        #endregion Media
        #endregion IConnection

        //----------------------------------------------------------------------------------------
        #region MakeCall
        /// <summary>
        /// starts a makecall attempt. The target must be fully qualified in the STANDARD-TD format
        /// The workgroup indicate the belonging into a 3rd party calling scenario
        /// </summary>
        public IAsyncResult BeginMakeCall(string p_Target, string p_InBehalfOfWorkgroup, MakeCallParams p_Params, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginMakeCall"))
            {
                // A public makecall sends no attribute pairs, so the request carries a pair count
                // of 0.
                return this.BeginMakeCallInternal(p_Target, p_InBehalfOfWorkgroup, null, p_Params, p_Callback, p_State);
            }
        }

        public IAsyncResult BeginMakeCall(string p_Target, string p_InBehalfOfWorkgroup, MakeCallParams p_Params)
        {
            using (TraceTopics.ClientLibSession.scope("BeginMakeCall"))
            {
                // This overload passes no callback or state, so the caller must poll or wait on
                // the returned IAsyncResult and then call EndMakeCall.
                return this.BeginMakeCallInternal(p_Target, p_InBehalfOfWorkgroup, null, p_Params, null, null);
            }
        }

        /// <summary>
        /// starts a consultation makecall to a target
        /// </summary>
        public IAsyncResult BeginConsultMakeCall(string p_Target, MakeCallParams p_Params, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginConsultMakeCall"))
            {
                // A consult call sends an empty workgroup and uses Session.DisconnectRNA as its
                // attribute pairs, so those pairs are written into the message like any other
                // pairs.
                return this.BeginMakeCallInternal(p_Target, string.Empty, Session.DisconnectRNA, p_Params, p_Callback, p_State);
            }
        }

        public IAsyncResult BeginConsultMakeCall(string p_Target, MakeCallParams p_Params)
        {
            using (TraceTopics.ClientLibSession.scope("BeginConsultMakeCall"))
            {
                // Same request as the overload above, but without a callback or state.
                return this.BeginMakeCallInternal(p_Target, string.Empty, Session.DisconnectRNA, p_Params, null, null);
            }
        }

        /// <summary>
        /// These work for both CallMake and ConsultMake. These should be the only way to get the makecall result
        /// </summary>
        public bool EndMakeCall(out Interaction p_Interaction, IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndMakeCall"))
            {
                // Null unless the reply was read and its handle resolved.
                p_Interaction = null;

                this._server.CheckSession();

                bool t_RetVal = false;
                try
                {
                    // EndSendMessage gives back the reply message, and CheckLastError reads from
                    // its payload before the interaction handle is read.
                    Message t_Message = this.m_IceLibSession.EndSendMessage(p_AsyncResult);
                    if (this.CheckLastError(t_Message.Payload.Reader) == true)
                    {
                        // The reply's data is one UInt32 object handle for the new call.
                        uint t_ObhandleID = t_Message.Payload.Reader.ReadUInt32();

                        // The handle is turned into an Interaction through GetInteraction, with
                        // true as its second argument, as in EndConferenceGetParties.
                        p_Interaction = this.GetInteraction(t_ObhandleID, true);

                        // The return value is set before the delegate below runs, so if that
                        // delegate throws, the catch records the error but the method still
                        // returns true with p_Interaction set.
                        t_RetVal = true;

                        // The delegate field l is invoked only on success and only when it is not
                        // null, with this session and the new interaction; it runs on the thread
                        // that calls EndMakeCall.
                        if (this.l != null)
                        {
                            this.l(this, new CallMadeEventArgs(p_Interaction));
                        }
                    }
                }
                catch (Exception e)
                {
                    this.SetLastError(e);
                }

                return t_RetVal;
            }
        }

        public bool EndConsultMakeCall(out Interaction p_Interaction, IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndConsultMakeCall"))
            {
                // A consult call is ended the same way as a normal call, so the delegate
                // invocation in EndMakeCall also runs for consult calls.
                return this.EndMakeCall(out p_Interaction, p_AsyncResult);
            }
        }
        #endregion MakeCall
        //----------------------------------------------------------------------------------------
        #region Conferences

        /// <summary>
        /// converts one or more non-conference interactions to a new conference. It assumes fullcontrol.
        /// </summary>
        public IAsyncResult BeginMakeNewConference(string p_ConferenceType, AsyncCallback p_Callback, object p_State, params Interaction[] p_Interactions)
        {
            using (TraceTopics.ClientLibSession.scope("BeginMakeNewConference"))
            {
                // A conference ID of 0 is what marks the request as a new conference; the
                // interactions array is forwarded unchanged.
                return this.BeginConferenceAddParties(p_ConferenceType, 0, p_Callback, p_State, p_Interactions);
            }
        }
        public bool EndMakeNewConference(out int p_ConferenceID, IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndMakeNewConference"))
            {
                // The conference ID for a new conference is read from the reply exactly as for an
                // add-parties reply.
                return this.EndConferenceAddParties(out p_ConferenceID, p_AsyncResult);
            }
        }

        public IAsyncResult BeginConferenceAddParties(string p_ConferenceType, int p_ConferenceID, AsyncCallback p_Callback, object p_State, params Interaction[] p_Interactions)
        {
            using (TraceTopics.ClientLibSession.scope("BeginConferenceAddParties"))
            {
                IAsyncResult t_IAsync = null;

                this._server.CheckSession();
                // A null type or a null array throws ArgumentNullException without a parameter
                // name, before the try, so the caller gets the exception.
                if (p_ConferenceType == null || p_Interactions == null)
                {
                    throw new ArgumentNullException();
                }

                // An empty array is also rejected, so at least one interaction ID is always sent.
                if (p_Interactions.Length == 0)
                {
                    throw new ArgumentException("No Interactions", "p_Interactions");
                }

                try
                {
                    // The same MakeNewConference message type is used for both new conferences and
                    // adding parties; the conference ID in the payload tells them apart.
                    Message t_Message = this.m_IceLibSession.CreateMessage((long)MessageType.MakeNewConference);

                    // The payload is type, ID, then the party count; two interactions added to a
                    // new conference write the type, 0, 2 and then two WireIDs.
                    t_Message.Payload.Writer
                        .Write(p_ConferenceType)
                        .Write(p_ConferenceID)
                        .Write(p_Interactions.Length);

                    // The WireIDs follow in array order; a null element throws inside the try,
                    // which is caught and stored as the last error, and null is returned.
                    foreach (Interaction i in p_Interactions)
                    {
                        t_Message.Payload.Writer.Write(i.WireID);
                    }

                    // The caller's callback is passed straight through, so the result is ended
                    // with EndConferenceAddParties or EndMakeNewConference.
                    t_IAsync = this.m_IceLibSession.BeginSendMessage(t_Message, p_Callback, p_State);
                }
                catch (Exception e)
                {
                    this.SetLastError(e);
                }

                return t_IAsync;
            }
        }

        public bool EndConferenceAddParties(out int p_ConferenceID, IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndConferenceAddParties"))
            {
                // Zeroed first, so every failure path, including an error reply, leaves the out ID
                // at 0.
                p_ConferenceID = 0;

                this._server.CheckSession();

                if (p_AsyncResult == null)
                {
                    throw new ArgumentNullException("p_AsyncResult");
                }

                bool t_RetVal = false;

                try
                {
                    Message t_Message = this.m_IceLibSession.EndSendMessage(p_AsyncResult);
                    if (this.CheckLastError(t_Message.Payload.Reader) == true)
                    {
                        // A successful reply carries the conference ID as an Int32, which for a
                        // new conference is the ID the caller should use in later requests.
                        p_ConferenceID = t_Message.Payload.Reader.ReadInt32();
                        t_RetVal = true;
                    }
                }
                catch (Exception e)
                {
                    this.SetLastError(e);
                }
                return t_RetVal;
            }
        }

        public IAsyncResult BeginConferenceGetParties(string p_ConferenceType, int p_ConferenceID, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginConferenceGetParties"))
            {
                IAsyncResult t_IAsync = null;

                this._server.CheckSession();

                // Only the type is checked; any conference ID, including 0, is sent as given.
                if (p_ConferenceType == null)
                {
                    throw new ArgumentNullException();
                }

                try
                {
                    // Convert.ToInt64 on the enum value gives the same number as the (long) casts
                    // used for the other message types.
                    Message t_Message = this.m_IceLibSession.CreateMessage(Convert.ToInt64(MessageType.GetConferenceParties));
                    t_Message.Payload.Writer
                        .Write(p_ConferenceType)
                        .Write(p_ConferenceID);

                    t_IAsync = this.m_IceLibSession.BeginSendMessage(t_Message, p_Callback, p_State);
                }
                catch (Exception e)
                {
                    this.SetLastError(e);
                }

                return t_IAsync;
            }
        }

        public bool EndConferenceGetParties(out Interaction[] p_Interactions, IAsyncResult p_AsyncResult)
        {
            using (TraceTopics.ClientLibSession.scope("EndConferenceGetParties"))
            {
                p_Interactions = null;

                this._server.CheckSession();

                if (p_AsyncResult == null)
                {
                    throw new ArgumentNullException("p_AsyncResult");
                }

                bool t_RetVal = false;
                try
                {
                    Message t_Message = this.m_IceLibSession.EndSendMessage(p_AsyncResult);
                    if (this.CheckLastError(t_Message.Payload.Reader) == true)
                    {
                        // The reply gives a UInt32 party count followed by that many UInt32 object
                        // handles.
                        uint t_PartyCount = t_Message.Payload.Reader.ReadUInt32();

                        // A count of 0 yields an empty array, not null, and the method still
                        // returns true.
                        Interaction[] t_Parties = new Interaction[t_PartyCount];

                        for (uint i = 0; i < t_PartyCount; ++i)
                        {
                            // With a count of 3, three handles are read in order and each is
                            // resolved through GetInteraction into the matching array slot.
                            uint t_ObjectHandle = t_Message.Payload.Reader.ReadUInt32();

                            t_Parties[i] = GetInteraction(t_ObjectHandle, true);
                        }

                        p_Interactions = t_Parties;
                        t_RetVal = true;
                    }
                }
                catch (Exception e)
                {
                    this.SetLastError(e);
                }


                return t_RetVal;
            }
        }
        #endregion Conferences
        //----------------------------------------------------------------------------------------

        private bool RequestMakeCall(string p_Target, string p_Workgroup,  string[][] p_AttributeNameValues, MakeCallParams p_Params, out Interaction p_Interaction)
        {
            using (TraceTopics.ClientLibSession.scope("RequestMakeCall"))
            {
                    // Cleared before the request so a failed Begin leaves the caller with null.
                    p_Interaction = null;
                bool t_bRetVal = false;
                IAsyncResult t_iAsyncResult;

                // Called with no callback or state, so the End call right below gets the result of
                // this same request.
                t_iAsyncResult = this.BeginMakeCallInternal(p_Target, p_Workgroup, p_AttributeNameValues, p_Params, null, null);

                // A null result means the request was never sent and the error is already
                // recorded, so End is skipped and false is returned.
                if (t_iAsyncResult != null)
                {
                    t_bRetVal = this.EndMakeCall(out p_Interaction, t_iAsyncResult);
                }

                return t_bRetVal;
            }
        }

        /// <summary>
        /// these all call this internal implementation with different options
        /// </summary>
        private IAsyncResult BeginMakeCallInternal(string p_Target, string p_InBehalfOfWorkgroup,  string[][] p_AttributeNameValues, MakeCallParams p_Params, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginMakeCallInternal"))
            {
                IAsyncResult t_IAsync = null;

                // Every makecall variant passes through this session check before its arguments
                // are examined.
                this._server.CheckSession();

                // Null and empty targets throw to the caller here, before the try, so these never
                // become a stored last error.
                if (p_Target == null)
                {
                    throw new ArgumentNullException("p_Target");
                }

                if (p_Target.Length == 0)
                {
                    throw new ArgumentException("Empty String", "p_Target");
                }

                // A null workgroup is replaced with an empty string, so the writer always gets a
                // string in the workgroup slot.
                if (p_InBehalfOfWorkgroup == null)
                {
                    p_InBehalfOfWorkgroup = string.Empty;
                }

                try
                {
                    // The payload layout is target, workgroup, pair count, each name and value,
                    // and finally the flags.
                    Message t_Message = this.m_IceLibSession.CreateMessage((long)MessageType.MakeCall);

                    t_Message.Payload.Writer
                        .Write(p_Target)
                        .Write(p_InBehalfOfWorkgroup);

                    // specify zero count so there will be no variables
                    if (p_AttributeNameValues == null)
                    {
                        t_Message.Payload.Writer.Write(0);
                    }

                    // write each NameValue pair
                    else
                    {
                        // The count is written before the pairs, so the receiver knows how many
                        // name/value strings follow.
                        t_Message.Payload.Writer.Write(p_AttributeNameValues.Length);

                        for (int i = 0; i < p_AttributeNameValues.Length; ++i)
                        {
                            string[] t_VariablePair = p_AttributeNameValues[i];

                            // Each entry must be a two-element array; this exception is thrown
                            // inside the try, so it is caught and stored as the last error and the
                            // caller gets null, not an exception.
                            if (t_VariablePair == null || t_VariablePair.Length != 2)
                            {
                                // The parameter name carries the failing index, so a bad third
                                // entry is reported as p_AttributeNameValues[2].
                                throw new ArgumentException("Invalid NameValue pair", String.Format("p_AttributeNameValues[{0}]",i));
                            }

                            // The name is written before the value; pairs {"a","1"} and {"b","2"}
                            // produce 2, "a", "1", "b", "2" after the workgroup.
                            t_Message.Payload.Writer
                                .Write(t_VariablePair[0])
                                .Write(t_VariablePair[1]);
                        }
                    }

                    // flags for makecall
                    t_Message.Payload.Writer.Write((uint)p_Params);

                    // The flags are the last field, written as a UInt32 after all pairs; the
                    // caller's callback and state go straight to BeginSendMessage.
                    t_IAsync = this.m_IceLibSession.BeginSendMessage(t_Message, p_Callback, p_State);
                }
                catch (Exception e)
                {
                    // Any error from building or sending, including a bad attribute pair, is
                    // stored as the last error and null is returned.
                    this.SetLastError(e);
                }

                return t_IAsync;
            }
        }
    }
}
