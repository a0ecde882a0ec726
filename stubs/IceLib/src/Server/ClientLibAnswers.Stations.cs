// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the client library's (part 050) other messages.
using System.Linq;
using PELMEDEX.ThinBridge;
using PELMEDEX.Protocol.Warp;

namespace PELMEDEX.IceLib.Server
{
    public partial class ClientLibAnswers
    {
        private void AnswerStations(int code, NotifierReader r, NotifierWriter w)
        {
            switch (code)
            {
                case (int)MessageType.StationGetSystemInfo:
                    string[] names = r.ReadStrings();
                    Ok(w).Write(names.Length);
                    foreach (string n in names) { string v = m_Server.GetParameter(n); w.Write(n).Write(v == null ? new string[0] : new[] { v }); }
                    return;
                case (int)Message.Type.Station_Info_Request_1:
                    string[] ids = r.ReadStrings();
                    Ok(w).Write((uint)ids.Length);
                    foreach (string id in ids)
                    {
                        ServerStation s = m_Server.FindStation(id) ?? Fail<ServerStation>("Unknown station '" + id + "'.");
                        w.Write(s.Id).Write(s.Extension).Write(3).Write(true).Write(false).Write("sip:" + s.Extension + "@" + m_Server.Data.ServerName).Write(s.Id).Write(string.Empty);
                    }
                    return;
                case (int)MessageType.PlayDigits: { long id = Int(r.ReadUInt32()).Id; string digits = r.ReadString(); m_Server.EditAttribute(id, "Eic_PlayedDigits", d => d + digits); Ok(w); return; } // kept for the far end
                case (int)MessageType.GetCSTAVolume: Ok(w).Write(1u).Write(50).Write(0).Write(100); return;
                case (int)MessageType.SetCSTAVolume: case (int)WarpMessageTypes.ALERTINQUEUERESOURCELIST: Ok(w); return;
                case (int)WarpMessageTypes.AGENTSWORKGROUPSACTIVEINIT: WatchActivation(r, w); return;
                case (int)WarpMessageTypes.CHANGEWORKGROUPSACTIVESTATE: ActivateSelf(r, w); return;
            }
            if (!AnswerServices(code, r, w)) throw new IceLibException("The stand-in server does not answer message " + code + ".");
        }

        /// <summary>Starts or stops watching agents' workgroup activation; a start pushes the current state as event 310.</summary>
        private void WatchActivation(NotifierReader r, NotifierWriter w)
        {
            int n = r.ReadInt32();
            string[] agents = new string[n];
            for (int k = 0; k < n; k++) agents[k] = r.ReadString();
            bool on = r.ReadBoolean();
            Ok(w);
            if (!on) return;
            Message e = Message.CreateEvent(Message.Type.Status_Notify_Event, 310);
            lock (m_Server.SyncRoot)
            {
                var rows = (from a in agents from g in m_Server.Data.Workgroups where g.Members.Contains(a) || g.ActiveMembers.Contains(a) select new { a, g }).ToList();
                e.Payload.Writer.Write(rows.Count);
                foreach (var x in rows) e.Payload.Writer.Write(x.a).Write(x.g.Id).Write(x.g.ActiveMembers.Contains(x.a));
            }
            m_Client.Raise(e);
        }

        private void ActivateSelf(NotifierReader r, NotifierWriter w)
        {
            r.ReadBoolean();
            int n = r.ReadInt32();
            lock (m_Server.SyncRoot)
                for (int k = 0; k < n; k++)
                {
                    string id = r.ReadString();
                    bool active = r.ReadBoolean();
                    ServerWorkgroup g = m_Server.FindWorkgroup(id) ?? Fail<ServerWorkgroup>("Unknown workgroup '" + id + "'.");
                    g.ActiveMembers.Remove(UserId);
                    if (active) g.ActiveMembers.Add(UserId);
                }
            Ok(w);
            m_Server.WorkgroupActivationChanged(UserId);
            foreach (string g in WatchedStats()) PushStats(g);   // available agents count only the active ones
        }
    }
}
