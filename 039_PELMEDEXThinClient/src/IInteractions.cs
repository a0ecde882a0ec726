/*
 * Declares the client's interaction controls: attribute reads and writes, call actions such as
 * pickup, hold, transfer and record, call placement, and conference building. Each call action and
 * conference operation comes both as a synchronous call returning a bool and as a Begin/End pair
 * in the .NET asynchronous programming model, where each End method takes the IAsyncResult that
 * its Begin returned. Chat creation comes only as a Begin/End pair. Values such as a new
 * Interaction, a conference ID or a party list come back through out parameters rather than the
 * return value.
 */
using System;

namespace PELMEDEX.ThinClient
{
    public interface IInteractions
    {
        event AutoAnsweredInteractionDelegate AutoAnsweredInteraction;
        /// <summary>
        /// AfterAction uses the standard EventHandler&lt;T&gt; shape of sender plus
        /// AfterActionEventArgs, while the other three events use their own delegate types.
        /// </summary>
        event BeforeActionEventHandler BeforeAction;
        event EventHandler<AfterActionEventArgs> AfterAction;
        event CallMadeEventHandler CallMade;

        /// <summary>
        /// The overloads differ only in the out type, so the declared type of the caller's variable
        /// picks one: out DateTime t binds to the DateTime form, and out string s binds to the
        /// string form.
        /// </summary>
        bool QueryAttribute(Interaction p_Interaction, string p_Name, out string p_Value);
        bool QueryAttribute(Interaction p_Interaction, string p_Name, out DateTime p_Value);
        bool QueryWatchedAttribute(Interaction p_Interaction, string p_Name, out string p_Value);
        bool QueryWatchedAttribute(Interaction p_Interaction, string p_Name, out DateTime p_Value);

        /// <summary>
        /// The static type of the value chooses the SetAttribute overload; AppendAttribute has no
        /// DateTime overload.
        /// </summary>
        bool SetAttribute(Interaction p_Interaction, string p_Name, string p_Value);
        bool SetAttribute(Interaction p_Interaction, string p_Name, DateTime p_Value);
        bool AppendAttribute(Interaction p_Interaction, string p_Name, string p_AppendedValue);

        bool Disconnect(Interaction p_Interaction);

        bool Pickup(Interaction p_Interaction);
        bool BlindTransfer(Interaction p_Interaction, string p_Target);
        bool ConsultTransfer(Interaction p_Interaction, Interaction p_InteractionConsult);
        bool TransferToVoicemail(Interaction p_Interaction, string p_ScopedQueueName);
        bool Park(Interaction p_Interaction, string p_Target);
        /// <summary>
        /// Listen, Coach and Record both start and stop through p_On, so there is no separate stop
        /// method; unlike Hold, Mute, Pause and Private, they also carry p_Supervisor.
        /// </summary>
        bool Listen(Interaction p_Interaction, bool p_On, bool p_Supervisor);
        bool Coach(Interaction p_Interaction, bool p_On, bool p_Supervisor);
        bool Hold(Interaction p_Interaction, bool p_On);
        bool Mute(Interaction p_Interaction, bool p_On);
        bool Pause(Interaction p_Interaction, bool p_On);
        bool Private(Interaction p_Interaction, bool p_On);
        bool Record(Interaction p_Interaction, bool p_On, bool p_Supervisor);
        bool Voicemail(Interaction p_Interaction);
        bool Join(Interaction p_Interaction);
        bool RequestHelp(Interaction p_Interaction, string p_Message);
        bool PlayDigits(Interaction p_Interaction, string p_Digits);


        /// <summary>
        /// MakeCallParams option values are single bits that can be OR-ed, so DefaultCallback is
        /// UserInitiated | EnableRinging | AutoAnswer, which is 0x100 | 0x400 | 0x800 = 0xD00. The
        /// placed interaction is returned through p_Interaction.
        /// </summary>
        bool MakeCall(
            string p_Target,
            string p_InBehalfOfWorkgroup,
            MakeCallParams p_Params,
            out Interaction p_Interaction);
        bool ConsultMakeCall(
            string p_Target,
            MakeCallParams p_Params,
            out Interaction p_Interaction);
        /// <summary>
        /// The params array lets callers list interactions inline, as in MakeNewConference(type,
        /// out id, a, b).
        /// </summary>
        bool MakeNewConference(
            string p_ConferenceType,
            out int p_ConferenceID,
            params Interaction[] p_Interactions);
        /// <summary>
        /// The conference ID is passed by ref, so the caller must supply an initialized variable
        /// holding the conference to extend, and the method can write a different value back into
        /// it.
        /// </summary>
        bool ConferenceAddParties(
            string p_ConferenceType,
            ref int p_ConferenceID,
            params Interaction[] p_Interactions);
        bool ConferenceGetParties(
            string p_ConferenceType,
            int p_ConferenceID,
            out Interaction[] p_Interactions);

        IAsyncResult BeginDisconnect(Interaction p_Interaction, AsyncCallback p_Callback, object p_State);
        bool EndDisconnect(IAsyncResult p_AsyncResult);
        IAsyncResult BeginPickup(Interaction p_Interaction, AsyncCallback p_Callback, object p_State);
        bool EndPickup(IAsyncResult p_AsyncResult);
        IAsyncResult BeginBlindTransfer(Interaction p_Interaction, string p_Target, AsyncCallback p_Callback, object p_State);
        bool EndBlindTransfer(IAsyncResult p_AsyncResult);
        IAsyncResult BeginConsultTransfer(Interaction p_Interaction, Interaction p_InteractionConsult, AsyncCallback p_Callback, object p_State);
        bool EndConsultTransfer(IAsyncResult p_AsyncResult);
        IAsyncResult BeginTransferToVoicemail(Interaction p_Interaction, string p_ScopedQueueName, AsyncCallback p_Callback, object p_State);
        bool EndTransferToVoicemail(IAsyncResult p_AsyncResult);
        IAsyncResult BeginPark(Interaction p_Interaction, string p_Target, AsyncCallback p_Callback, object p_State);
        bool EndPark(IAsyncResult p_AsyncResult);
        IAsyncResult BeginListen(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State);
        bool EndListen(IAsyncResult p_AsyncResult);
        IAsyncResult BeginCoach(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State);
        bool EndCoach(IAsyncResult p_AsyncResult);
        IAsyncResult BeginHold(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State);
        bool EndHold(IAsyncResult p_AsyncResult);
        IAsyncResult BeginMute(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State);
        bool EndMute(IAsyncResult p_AsyncResult);
        IAsyncResult BeginPause(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State);
        bool EndPause(IAsyncResult p_AsyncResult);
        IAsyncResult BeginPrivate(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State);
        bool EndPrivate(IAsyncResult p_AsyncResult);
        IAsyncResult BeginRecord(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State);
        bool EndRecord(IAsyncResult p_AsyncResult);
        IAsyncResult BeginVoicemail(Interaction p_Interaction, AsyncCallback p_Callback, object p_State);
        bool EndVoicemail(IAsyncResult p_AsyncResult);
        IAsyncResult BeginJoin(Interaction p_Interaction, AsyncCallback p_Callback, object p_State);
        bool EndJoin(IAsyncResult p_AsyncResult);
        IAsyncResult BeginRequestHelp(Interaction p_Interaction, string p_Message, AsyncCallback p_Callback, object p_State);
        bool EndRequestHelp(IAsyncResult p_AsyncResult);
        IAsyncResult BeginPlayDigits(Interaction p_Interaction, string p_Digits, AsyncCallback p_Callback, object p_State);
        bool EndPlayDigits(IAsyncResult p_AsyncResult);

        /// <summary>
        /// This overload takes no callback or state, so completion must be detected through the
        /// returned IAsyncResult before calling EndMakeCall.
        /// </summary>
        IAsyncResult BeginMakeCall(
            string p_Target,
            string p_InBehalfOfWorkgroup,
            MakeCallParams p_Params,
            AsyncCallback p_Callback,
            object p_State);
        IAsyncResult BeginMakeCall(
            string p_Target,
            string p_InBehalfOfWorkgroup,
            MakeCallParams p_Params);
        /// <summary>
        /// End methods that produce a value put the out parameter first and the IAsyncResult last;
        /// the other End methods take only the IAsyncResult.
        /// </summary>
        bool EndMakeCall(
            out Interaction p_Interaction,
            IAsyncResult p_AsyncResult);

        IAsyncResult BeginConsultMakeCall(
            string p_Target,
            MakeCallParams p_Params,
            AsyncCallback p_Callback,
            object p_State);
        IAsyncResult BeginConsultMakeCall(
            string p_Target,
            MakeCallParams p_Params);
        bool EndConsultMakeCall(
            out Interaction p_Interaction,
            IAsyncResult p_AsyncResult);

        /// <summary>
        /// A params array must be the final parameter, so here and in BeginConferenceAddParties the
        /// callback and state come before the interactions.
        /// </summary>
        IAsyncResult BeginMakeNewConference(
            string p_ConferenceType,
            AsyncCallback p_Callback,
            object p_State,
            params Interaction[] p_Interactions);
        bool EndMakeNewConference(
            out int p_ConferenceID,
            IAsyncResult p_AsyncResult);

        IAsyncResult BeginConferenceAddParties(
            string p_ConferenceType,
            int p_ConferenceID,
            AsyncCallback p_Callback,
            object p_State,
            params Interaction[] p_Interactions);
        /// <summary>
        /// The asynchronous add takes the ID by value and returns the resulting ID here through
        /// out, whereas the synchronous ConferenceAddParties uses a single ref parameter.
        /// </summary>
        bool EndConferenceAddParties(
            out int p_ConferenceID,
            IAsyncResult p_AsyncResult);

        IAsyncResult BeginConferenceGetParties(
            string p_ConferenceType,
            int p_ConferenceID,
            AsyncCallback p_Callback,
            object p_State);
        bool EndConferenceGetParties(
            out Interaction[] p_Interactions,
            IAsyncResult p_AsyncResult);
        /// <summary>
        /// The created chat interaction comes back through EndCreateChat's out parameter.
        /// </summary>
        IAsyncResult BeginCreateChat(string target, AsyncCallback callback, object state);
        bool EndCreateChat(out Interaction interaction, IAsyncResult asyncResult);
    }
}
