// Stand-in for the vendor's native SIP soft-phone engine (PELMEDEX.Interop.SoftphoneEngine.SoftphoneEngine).
// It keeps the station, its lines and their calls in memory and talks to nothing outside this machine.
// The far end is played by a ring file (env PELMEDEX_SPE_RING, default <temp>/spe-ring.txt), polled twice a second:
// a line "sip:5551234@host [Display Name]" rings the first line, "hangup" makes the far end hang up every call,
// "talk" sends a third-party "Talk" to the alerting calls. Outgoing invites are answered by the far end at once.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;

namespace PELMEDEX.Interop.SoftphoneEngine
{
    public static class SoftphoneEngine
    {
        class Obj { public IntPtr Handle; public Dictionary<string, string[]> Props = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase); }
        class Station : Obj { public SpeCallbacks Callbacks; public List<Line> Lines = new List<Line>(); }
        class Line : Obj { public Station Station; public SpeCallbacks LineCallbacks, CallCallbacks; public IntPtr LineData, CallData; public List<Call> Calls = new List<Call>(); }
        class Call : Obj { public Line Line; public string Id, Address = "", State = "idle"; public bool Hold, Mute; public string Digits = ""; }

        static readonly object _Lock = new object();
        static readonly Dictionary<IntPtr, Obj> _Objects = new Dictionary<IntPtr, Obj>();
        static int _NextHandle = 0x100, _NextCallId = 5000;
        static SpeLibraryCallbacks _Library;
        static IntPtr _LibraryData;
        static Timer _RingTimer;

        /// <summary>The file whose lines play the far end.</summary>
        public static string RingFile
        {
            get { return Environment.GetEnvironmentVariable("PELMEDEX_SPE_RING") ?? Path.Combine(Path.GetTempPath(), "spe-ring.txt"); }
        }

        static SpeErrorInfo Err(string code, string message) { return new SpeErrorInfo("error.softphoneengine." + code, message); }
        static ReadOnlyCollection<SpeProperty> Props(params SpeProperty[] p) { return Array.AsReadOnly(p); }

        static T Find<T>(IntPtr h, out SpeErrorInfo error) where T : Obj
        {
            Obj o;
            lock (_Lock) _Objects.TryGetValue(h, out o);
            error = o is T ? null : Err("invalid_handle", "No " + typeof(T).Name.ToLowerInvariant() + " has the handle " + h + ".");
            return o as T;
        }

        static T Add<T>(T o, ReadOnlyCollection<SpeProperty> props) where T : Obj
        {
            if (props != null) foreach (SpeProperty p in props) o.Props[p.Name] = p.Values.ToArray();
            lock (_Lock) { o.Handle = (IntPtr)(++_NextHandle); _Objects[o.Handle] = o; }
            return o;
        }

        static string Prop(ReadOnlyCollection<SpeProperty> props, string name)
        {
            SpeProperty p = props == null ? null : props.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            return p != null && p.Values.Count > 0 ? p.Values[0] : null;
        }

        static void Fire(SpeCallbacks cb, IntPtr data, IntPtr h, string evt, params SpeProperty[] props)
        {
            if (cb != null && cb.Notify != null) ThreadPool.QueueUserWorkItem(s => cb.Notify(data, h, evt, Props(props)));
        }

        static void FireCall(Call c, string evt, params SpeProperty[] more)
        {
            Fire(c.Line.CallCallbacks, c.Line.CallData, c.Handle, evt, new[] { new SpeProperty("callId", c.Id) }.Concat(more).ToArray());
        }

        public static void spe_initialize(ReadOnlyCollection<SpeProperty> properties, SpeLibraryCallbacks callbacks, IntPtr userData, out SpeErrorInfo error)
        {
            _Library = callbacks; _LibraryData = userData; error = null;
            if (_RingTimer == null) _RingTimer = new Timer(s => PollRingFile(), null, 500, 500);
            if (_Library != null && _Library.LibraryNotify != null) _Library.LibraryNotify(userData, "initialized", Props());
        }

        public static void spe_shutdown(ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props(); error = null;
            if (_RingTimer != null) { _RingTimer.Dispose(); _RingTimer = null; }
            lock (_Lock) _Objects.Clear();
        }

        public static IntPtr spe_create_station(ReadOnlyCollection<SpeProperty> properties, SpeCallbacks callbacks, IntPtr userData, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            Station s = Add(new Station { Callbacks = callbacks }, properties);
            result = Props(); error = null;
            return s.Handle;
        }

        public static void spe_configure_station(IntPtr station, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props();
            Station s = Find<Station>(station, out error);
            if (s != null) foreach (SpeProperty p in properties) s.Props[p.Name] = p.Values.ToArray();
        }

        public static void spe_set_current_device(IntPtr station, SpeDeviceMask mask, ReadOnlyCollection<SpeProperty> properties, out SpeErrorInfo error)
        {
            Station s = Find<Station>(station, out error);
            string id = Prop(properties, "deviceIds");
            if (s != null && string.IsNullOrEmpty(id)) error = Err("device.set", "No device given.");
            else if (s != null) s.Props[mask == SpeDeviceMask.InputDevice ? "inputDevice" : "outputDevice"] = new[] { id };
        }

        public static void spe_destroy_station(IntPtr station, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props();
            Station s = Find<Station>(station, out error);
            if (s == null) return;
            lock (_Lock)
            {
                foreach (Line l in s.Lines) { foreach (Call c in l.Calls) _Objects.Remove(c.Handle); _Objects.Remove(l.Handle); }
                _Objects.Remove(station);
            }
        }

        public static IntPtr spe_create_line(IntPtr station, ReadOnlyCollection<SpeProperty> properties, SpeCallbacks lineCallbacks, IntPtr lineData,
            SpeCallbacks callCallbacks, IntPtr callData, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props();
            Station s = Find<Station>(station, out error);
            if (s == null) return IntPtr.Zero;
            if (string.IsNullOrEmpty(Prop(properties, "proxy")))
            {
                error = Err("speline.create", "A line needs at least one proxy.");
                return IntPtr.Zero;
            }
            Line l = Add(new Line { Station = s, LineCallbacks = lineCallbacks, CallCallbacks = callCallbacks, LineData = lineData, CallData = callData }, properties);
            lock (_Lock) s.Lines.Add(l);
            return l.Handle;
        }

        public static void spe_query_line(IntPtr line, ReadOnlyCollection<SpeProperty> properties, ref ReadOnlyCollection<SpeProperty> result, ref SpeErrorInfo error)
        {
            Line l = Find<Line>(line, out error);
            result = l == null ? Props() : Array.AsReadOnly(l.Props.Select(p => new SpeProperty(p.Key, p.Value)).ToArray());
        }

        public static void spe_destroy_line(IntPtr line, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props();
            Line l = Find<Line>(line, out error);
            if (l == null) return;
            lock (_Lock) { foreach (Call c in l.Calls) _Objects.Remove(c.Handle); _Objects.Remove(line); l.Station.Lines.Remove(l); }
        }

        public static void spe_get_active_calls(IntPtr line, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            Line l = Find<Line>(line, out error);
            string[] ids;
            lock (_Lock) ids = l == null ? new string[0] : l.Calls.Where(c => c.State != "disconnected").Select(c => c.Id).ToArray();
            result = Props(new SpeProperty("callIdList", ids));
        }

        public static IntPtr spe_create_call(IntPtr line, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props();
            Line l = Find<Line>(line, out error);
            if (l == null) return IntPtr.Zero;
            Call c = Add(new Call { Line = l, Id = Prop(properties, "callId") ?? (++_NextCallId).ToString() }, properties);
            lock (_Lock) l.Calls.Add(c);
            result = Props(new SpeProperty("callId", c.Id));
            return c.Handle;
        }

        public static IntPtr spe_get_call(IntPtr line, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props();
            Line l = Find<Line>(line, out error);
            if (l == null) return IntPtr.Zero;
            string id = Prop(properties, "callId");
            Call c;
            lock (_Lock) c = l.Calls.FirstOrDefault(x => x.Id == id);
            if (c == null) { error = Err("specall.get", "No call with the id '" + id + "' on this line."); return IntPtr.Zero; }
            result = Props(new SpeProperty("callId", c.Id));
            return c.Handle;
        }

        public static void spe_query_call(IntPtr call, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            Call c = Find<Call>(call, out error);
            result = c == null ? null : Props(new SpeProperty("callId", c.Id), new SpeProperty("address", c.Address), new SpeProperty("state", c.State),
                new SpeProperty("connected", (c.State == "connected").ToString().ToLowerInvariant()), new SpeProperty("hold", c.Hold ? "true" : "false"),
                new SpeProperty("mute", c.Mute ? "true" : "false"), new SpeProperty("digits", c.Digits));
        }

        /// <summary>Commands: invite (address), answer, disconnect, dtmf (digits), hold and mute (flag).</summary>
        public static void spe_control_call(IntPtr call, string command, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props();
            Call c = Find<Call>(call, out error);
            if (c == null) return;
            switch ((command ?? "").ToLowerInvariant())
            {
                case "invite":
                    string address = Prop(properties, "address");
                    if (string.IsNullOrEmpty(address)) { error = Err("specall.invite", "There is no address to call."); return; }
                    if (c.State != "idle") { error = Err("specall.invite", "The call is already " + c.State + "."); return; }
                    c.Address = address; c.State = "connected";
                    string host = (c.Line.Props.ContainsKey("proxy") ? c.Line.Props["proxy"][0] : "localhost").Split(':')[0];
                    FireCall(c, "SIPAnswerIndication", new SpeProperty("contact", "sip:" + address + "@" + host));
                    break;
                case "answer":
                    if (c.State != "alerting") { error = Err("specall.answer", "Only an alerting call can be answered; this one is " + c.State + "."); return; }
                    c.State = "connected";
                    FireCall(c, "SIPAnswerConfirmation");
                    break;
                case "disconnect":
                    if (c.State == "disconnected") return;
                    c.State = "disconnected";
                    FireCall(c, "SIPDisconnectConfirmation");
                    break;
                case "dtmf":
                    if (c.State != "connected") { error = Err("specall.dtmf", "Tones need a connected call."); return; }
                    c.Digits += Prop(properties, "digits");
                    break;
                case "hold":
                case "mute":
                    bool flag = string.Equals(Prop(properties, "flag"), "true", StringComparison.OrdinalIgnoreCase);
                    if (command == "hold") c.Hold = flag; else c.Mute = flag;
                    break;
                default:
                    error = Err("specall.control", "Unknown command '" + command + "'.");
                    break;
            }
        }

        public static void spe_destroy_call(IntPtr call, ReadOnlyCollection<SpeProperty> properties, out ReadOnlyCollection<SpeProperty> result, out SpeErrorInfo error)
        {
            result = Props();
            Call c = Find<Call>(call, out error);
            if (c != null) lock (_Lock) { c.Line.Calls.Remove(c); _Objects.Remove(call); }
        }

        /// <summary>Plays one ring-file line as the far end.</summary>
        public static void FarEnd(string command)
        {
            command = command.Trim();
            List<Call> calls;
            lock (_Lock) calls = _Objects.Values.OfType<Call>().Where(c => c.State != "disconnected").ToList();
            if (command.Equals("hangup", StringComparison.OrdinalIgnoreCase))
                foreach (Call c in calls) FireCall(c, "SIPDisconnectIndication");
            else if (command.Equals("talk", StringComparison.OrdinalIgnoreCase))
                foreach (Call c in calls.Where(x => x.State == "alerting")) FireCall(c, "SIP3PCCIndication", new SpeProperty("thirdPartyCCEvent", "Talk"));
            else if (command.Length > 0)
            {
                Line l;
                lock (_Lock) l = _Objects.Values.OfType<Line>().FirstOrDefault();
                if (l == null) return;
                int sp = command.IndexOf(' ');
                string from = sp < 0 ? command : command.Substring(0, sp), name = sp < 0 ? "" : command.Substring(sp + 1).Trim();
                Call c = Add(new Call { Line = l, Id = (++_NextCallId).ToString(), Address = from, State = "alerting" }, null);
                lock (_Lock) l.Calls.Add(c);
                string lineId = l.Props.ContainsKey("lineId") ? l.Props["lineId"][0] : "";
                string to = l.Props.ContainsKey("sipAddress") ? l.Props["sipAddress"][0] : lineId;
                if (!to.StartsWith("sip:", StringComparison.OrdinalIgnoreCase)) to = "sip:" + to;
                Fire(l.LineCallbacks, l.LineData, l.Handle, "SIPInboundIndication", new SpeProperty("lineId", lineId),
                    new SpeProperty("fromDisplayName", name), new SpeProperty("fromUrl", from), new SpeProperty("toUrl", to), new SpeProperty("callId", c.Id));
            }
        }

        static void PollRingFile()
        {
            try
            {
                string file = RingFile;
                if (!File.Exists(file)) return;
                string[] lines = File.ReadAllLines(file);
                File.Delete(file);
                foreach (string line in lines) FarEnd(line);
            }
            catch (IOException) { }
        }
    }
}
