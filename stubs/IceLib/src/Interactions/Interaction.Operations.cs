// Stand-in for the vendor client SDK (PELMEDEX.IceLib): attribute properties and call-control requests of an interaction on the stand-in server.
using System;
using System.ComponentModel;
using System.Globalization;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public partial class Interaction
    {
        private string AttributeValue(string name) { return GetWatchedStringAttribute(name); }
        private string[] List(string name) { return AttributeValue(name).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries); }
        private int Count(string name) { int n; return int.TryParse(AttributeValue(name), out n) ? n : 0; }
        private DateTime Time(string name) { DateTime t; return DateTime.TryParse(AttributeValue(name), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out t) ? t
            : DateTime.TryParseExact(AttributeValue(name), "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out t) ? t : DateTime.MinValue; } // also the server's own UTC form, read as local time
        private ServerInteraction ServerRecord { get { return StandInServer.Instance.Find(InteractionId.Id); } }
        internal string Me { get { return InteractionsManager.Session.UserId; } }

        public string GetStringAttribute(string name) { return AttributeValue(name); }
        public void SetStringAttribute(string name, string value) { InteractionsManager.Session.CheckSession(); StandInServer.Instance.SetAttribute(InteractionId.Id, name, value); }
        public void SetRemoteName(string name) { SetStringAttribute(InteractionAttributeName.RemoteName, name); }
        public void AppendNote(string text) { SetStringAttribute(InteractionAttributeName.Notes, Notes + text); }

        public InteractionState State
        {
            get
            {
                switch (AttributeValue(InteractionAttributeName.State))
                {
                    case "A": return InteractionState.Alerting; case "O": return InteractionState.Offering; case "C": return InteractionState.Connected;
                    case "H": return InteractionState.Held; case "P": return InteractionState.Parked; case "R": return InteractionState.Proceeding;
                    case "I": return InteractionState.InternalDisconnect; case "E": return InteractionState.ExternalDisconnect; default: return InteractionState.None;
                }
            }
        }
        public string StateDescription { get { string s = AttributeValue(InteractionAttributeName.StateDescription); return s.Length > 0 ? s : StateName(AttributeValue(InteractionAttributeName.State)); } }
        public string RemoteName { get { return AttributeValue(InteractionAttributeName.RemoteName); } }
        public string RemoteAddress { get { return AttributeValue(InteractionAttributeName.RemoteAddress); } }
        public string RemoteId { get { string s = AttributeValue(InteractionAttributeName.RemoteId); return s.Length > 0 ? s : RemoteAddress; } }
        public string RemoteDisplay { get { return RemoteName.Length > 0 ? RemoteName : RemoteAddress; } }
        public string LocalName { get { return AttributeValue(InteractionAttributeName.LocalName); } }
        public string Notes { get { return AttributeValue(InteractionAttributeName.Notes); } }
        public string Log { get { return AttributeValue(InteractionAttributeName.Log); } }
        public string AccountCodeId { get { return AttributeValue(InteractionAttributeName.AccountCodeId); } }
        public string WrapUpCodeId { get { return AttributeValue(InteractionAttributeName.WrapUpCodeId); } }
        public string WorkgroupQueueName { get { return AttributeValue(InteractionAttributeName.WorkgroupQueueName); } }
        public string WorkgroupQueueDisplayName { get { return AttributeValue(InteractionAttributeName.WorkgroupQueueDisplayName); } }
        public string[] UserQueueNames { get { return List(InteractionAttributeName.UserQueueNames); } }
        public string[] StationQueueNames { get { return List(InteractionAttributeName.StationQueueNames); } }
        public int MonitorsCombinedCount { get { return Count(InteractionAttributeName.MonitorsCombinedCount); } }
        public int RecordersCombinedCount { get { return Count(InteractionAttributeName.RecordersCombinedCount); } }
        public DateTime InitiationTime { get { return Time(InteractionAttributeName.InitiationTime); } }
        public TimeSpan Duration { get { DateTime t = InitiationTime; return t == DateTime.MinValue ? TimeSpan.Zero : DateTime.Now - t; } }
        public bool IsConnected { get { return State == InteractionState.Connected; } }
        public bool IsHeld { get { return State == InteractionState.Held; } }
        public bool IsMuted { get { ServerInteraction i = ServerRecord; return i != null && i.Muted; } }
        public bool IsRecording { get { ServerInteraction i = ServerRecord; return i != null && i.Recorded; } }
        public bool IsMonitored { get { return MonitorsCombinedCount > 0 || AttributeValue(InteractionAttributeName.Monitors).Length > 0; } }

        public InteractionType InteractionType
        {
            get
            {
                switch (AttributeValue(InteractionAttributeName.InteractionType))
                {
                    case "Call": return InteractionType.Call;
                    case "Chat": return InteractionType.Chat;
                    case "Email": case "EmailObject": return InteractionType.Email;
                    case "Callback": return InteractionType.Callback;
                    case "Fax": return InteractionType.Fax;
                    case "Work Item": return InteractionType.WorkItem;
                    case "": return InteractionType.None;
                    default: return InteractionType.Generic;
                }
            }
        }

        private static string StateName(string s)
        {
            switch (s)
            {
                case "A": return "Alerting"; case "O": return "Offering"; case "C": return "Connected"; case "H": return "Held";
                case "P": return "Parked"; case "R": return "Proceeding"; case "I": case "E": return "Disconnected"; default: return s;
            }
        }

        /// <summary>Runs a request at once and reports to the callback (the error, if the server refused).</summary>
        internal void Run(Action request, AsyncCompletedEventHandler completed, object userState)
        {
            // The request runs on the calling thread, and any callback is invoked before the
            // method returns, which differs from the event-based asynchronous pattern these Async
            // methods follow, where the call returns first and completion is reported later.
            Exception error = null;
            try { InteractionsManager.Session.CheckSession(); request(); } catch (IceLibException e) { error = e; }
            if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            else if (error != null) throw error;
        }

        public void StartWatchingAsync(string[] attributeNames, AsyncCompletedEventHandler completed, object userState) { Run(() => StartWatching(attributeNames), completed, userState); }
        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState) { Run(StopWatching, completed, userState); }
        public void SetStringAttributeAsync(string name, string value, AsyncCompletedEventHandler completed, object userState) { Run(() => SetStringAttribute(name, value), completed, userState); }
        public void PickupAsync(AsyncCompletedEventHandler completed, object userState) { Run(() => StandInServer.Instance.Pickup(InteractionId.Id, Me), completed, userState); }
        public void HoldAsync(bool on, AsyncCompletedEventHandler completed, object userState) { Run(() => StandInServer.Instance.Hold(InteractionId.Id, on), completed, userState); }
        public void MuteAsync(bool on, AsyncCompletedEventHandler completed, object userState) { Run(() => StandInServer.Instance.Mute(InteractionId.Id, on), completed, userState); }
        public void ParkAsync(string target, AsyncCompletedEventHandler completed, object userState) { Run(() => StandInServer.Instance.Park(InteractionId.Id, string.IsNullOrEmpty(target) ? Me : target), completed, userState); }
        public void BlindTransferAsync(string target, AsyncCompletedEventHandler completed, object userState) { Run(() => StandInServer.Instance.Transfer(InteractionId.Id, target), completed, userState); }
        public void TransferToVoicemailAsync(string target, AsyncCompletedEventHandler completed, object userState) { Run(() => StandInServer.Instance.TransferToVoicemail(InteractionId.Id, string.IsNullOrEmpty(target) ? Me : target), completed, userState); }

        /// <summary>Joins the caller to the consulted party: the consult call is dropped and this one goes where it went.</summary>
        public void ConsultTransferAsync(InteractionId consult, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() =>
            {
                ServerInteraction c = StandInServer.Instance.Find(consult.Id);
                if (c == null || c.IsDisconnected) throw new IceLibException("The consult call is gone.");
                string target = c["Eic_RemoteAddress"];
                StandInServer.Instance.Disconnect(consult.Id);
                StandInServer.Instance.Transfer(InteractionId.Id, target);
            }, completed, userState);
        }

        /// <summary>Adds (or removes) this user among the interaction's monitors (recorders for RecordAsync).</summary>
        public void ListenAsync(bool on, bool supervisor, AsyncCompletedEventHandler completed, object userState) { Run(() => Toggle(InteractionAttributeName.Monitors, InteractionAttributeName.MonitorsCombinedCount, on), completed, userState); }
        public void RecordAsync(bool on, bool supervisor, AsyncCompletedEventHandler completed, object userState) { Run(() => Toggle(InteractionAttributeName.Recorders, InteractionAttributeName.RecordersCombinedCount, on), completed, userState); }

        private void Toggle(string listName, string countName, bool on)
        {
            var users = new System.Collections.Generic.List<string>(List(listName));
            users.Remove(Me);
            if (on) users.Add(Me);
            StandInServer.Instance.SetAttribute(InteractionId.Id, listName, string.Join(",", users.ToArray()));
            StandInServer.Instance.SetAttribute(InteractionId.Id, countName, users.Count.ToString(CultureInfo.InvariantCulture));
        }
    }
}
