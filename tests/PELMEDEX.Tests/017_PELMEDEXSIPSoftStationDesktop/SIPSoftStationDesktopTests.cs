/*
 * Drives the desktop SIP soft station client through reflection on its non-public members. Each
 * test checks one duty: language, single instance, lines, calls and tones, discovery, adapters,
 * audio devices, saved settings, toasts, automation or suspend. Call, Set and Get reach private
 * methods and fields by name. Station() gives a client the fields its load step would fill and
 * creates its station, so most tests begin with one line on a loopback proxy. Tests that touch the
 * registry, environment variables or a temp device file restore them in finally blocks, because
 * that state belongs to the whole process.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX.SIPSoftStation.Desktop;
using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.SIPSoftStation.Provision;
using Xunit;

namespace PELMEDEX.Tests.SIPSoftStationDesktop
{
    /// <summary>
    /// Membership in the "SIPSoftStation" collection keeps these tests from running in parallel
    /// with each other, since they share the engine, one registry key and process-wide environment
    /// variables.
    /// </summary>
    [Collection("SIPSoftStation")]
    public class SIPSoftStationDesktopTests
    {
        /// <summary>
        /// Registry path under HKEY_CURRENT_USER that the language test writes and reads; the
        /// adapter test uses a subkey named after the station beneath it.
        /// </summary>
        const string Key = @"Software\Interactive Intelligence\SIP Soft Phone";

        /// <summary>
        /// Overloads are resolved from the runtime types of args, so every argument must be
        /// non-null (a.GetType() on null throws) and an unknown method name fails when Invoke is
        /// called on the null lookup result.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            // A Type argument means a static call: the method is looked up on that type and
            // invoked with a null target.
            Type t = o as Type ?? o.GetType();
            return t.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null,
                Array.ConvertAll(args, a => a.GetType()), null).Invoke(o is Type ? null : o, args);
        }

        /// <summary>
        /// Only fields declared on the runtime type itself are found, since GetField with these
        /// flags does not return private fields of base classes.
        /// </summary>
        static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        /// <summary>
        /// A wrong T throws InvalidCastException; a value-type field such as _StationHandle comes
        /// back boxed and unboxes to IntPtr.
        /// </summary>
        static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>A client with the state OnLoad gives it, provisioned for one UDP proxy on this machine, its station created.</summary>
        static SIPSoftstationClient Station()
        {
            SpeErrorInfo error;
            // The softphone engine is initialized with an empty property list before the client
            // exists, so it is up when CreateStation runs.
            SoftphoneEngine.spe_initialize(new ReadOnlyCollection<SpeProperty>(new List<SpeProperty>()), null, IntPtr.Zero, out error);
            SIPSoftstationClient c = new SIPSoftstationClient(new InteropDHCPDiscoveryService());
            c.StationId = "test-station";
            c.Provision = new Provision { DisplayName = "Test", SIPAddress = "sip:test@localhost" };
            // One provisioned proxy on the loopback address at port 5060, which is why the line
            // test expects exactly one line.
            c.Provision.Proxies.Add(new Proxy { IPAddress = "127.0.0.1", Port = 5060 });
            // The same adapter serves SIP and RTP; its name "eth0" is the one the adapter-loss
            // test and the saved-adapters test refer to.
            NetworkAdapterInfo nic = new NetworkAdapterInfo { Name = "eth0", Description = "eth0", IPAddress = "127.0.0.1" };
            Set(c, "_SIPAdapterInfo", nic);
            Set(c, "_RTPAdapterInfo", nic);
            Set(c, "_Lines", new Dictionary<string, IntPtr>());
            Set(c, "_ActiveCalls", new Dictionary<string, IntPtr>());
            Set(c, "_Config", new SIPStationConfig());
            Set(c, "_Certificates", Certificates.Instance());
            Set(c, "_LineCallbacks", new SpeCallbacks());
            Set(c, "_CallCallbacks", new SpeCallbacks());
            // The selected microphone and speakers match the "Mic" and "Spk" entries that the
            // audio tests write to the device file, by name and identifier.
            Set(c, "_SelectedMicrophone", new AudioDeviceSettings("Mic", "8b1e0001-0000-0000-0000-000000000001"));
            Set(c, "_SelectedSpeakers", new AudioDeviceSettings("Spk", "8b1e0002-0000-0000-0000-000000000002"));
            // The automation object wraps this same client, so the automation test can compare its
            // answers with the client's own.
            Set(c, "_SIPStationImpl", new SIPSoftStationImpl(c));
            // An empty incoming call id means no call is ringing when a test starts.
            Set(c, "_IncomingCallId", string.Empty);
            Set(c, "_ConfigurationUrl", "http://127.0.0.1:8160/test-station.xml");
            // CreateStation runs only after every field above is set, and every caller of
            // Station() relies on it returning true.
            Assert.True((bool)Call(c, "CreateStation"));
            return c;
        }

        [Fact] // job 1: the UI language comes from the registry
        public void StartUp_TakesLanguageFromRegistry()
        {
            // CreateSubKey makes sure the key exists before it is opened for writing; the finally
            // block writes an empty value back instead of deleting it.
            Registry.CurrentUser.CreateSubKey(Key).Close();
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key, true)) k.SetValue("Language", "de-DE");
            // Program is reached by full type name on the client's assembly and GetLanguage is
            // called as a static method through Call.
            try { Assert.Equal("de-DE", Call(typeof(SIPSoftstationClient).Assembly.GetType("PELMEDEX.SIPSoftStation.Desktop.Program"), "GetLanguage").ToString()); }
            finally { using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key, true)) k.SetValue("Language", string.Empty); }
        }

        [Fact] // job 2: a second copy finds the first and brings it forward
        public void SingleInstance_SecondCopyPopsTheFirst()
        {
            // The test passes only if RemoteObject.Pop fires; Pop is static, so the handler is
            // removed in finally or it would outlive this test.
            bool popped = false;
            EventHandler h = (s, e) => popped = true;
            RemoteObject.Pop += h;
            try
            {
                // The first copy starts watching before the second copy checks, so InstanceRunning
                // has something to find.
                new OtherInstance().WatchForOtherInstances();
                OtherInstance second = new OtherInstance();
                Assert.True(second.InstanceRunning());
                second.PopOtherInstance();
                Assert.True(popped);
            }
            finally { RemoteObject.Pop -= h; }
        }

        [Fact] // job 3: the station gets one line per proxy
        public void CreateStation_CreatesALineForTheProxy()
        {
            SIPSoftstationClient c = Station();
            // A non-zero _StationHandle means the station exists; Assert.Single then requires
            // exactly one line for the single proxy.
            Assert.NotEqual(IntPtr.Zero, Get<IntPtr>(c, "_StationHandle"));
            Assert.Single(Get<Dictionary<string, IntPtr>>(c, "_Lines"));
        }

        [Fact] // job 4: a dialled call connects, an empty number is refused; a ringing call is listed as active
        public void Calls_DialRefuseEmptyAndTakeIncoming()
        {
            SIPSoftstationClient c = Station();
            // An empty number must return false; the next dial must succeed and leave a call in
            // progress.
            Assert.False(c.DialCall(string.Empty));
            Assert.True(c.DialCall("5551234"));
            Assert.True(c.CallInProgress());
            // HandleLineNotify is private, so it is bound to this client as a NotifyDelegate and
            // subscribed to the LineHandler singleton; it is unsubscribed in finally because the
            // singleton outlives the test.
            NotifyDelegate h = (NotifyDelegate)Delegate.CreateDelegate(typeof(NotifyDelegate), c,
                typeof(SIPSoftstationClient).GetMethod("HandleLineNotify", BindingFlags.Instance | BindingFlags.NonPublic));
            LineHandler.Instance().LineNotify += h;
            try
            {
                SoftphoneEngine.FarEnd("sip:5559876@127.0.0.1 Jane");  // the engine calls back from a pool thread
                // SpinUntil polls for up to 3000 ms, because the notification arrives on another
                // thread, until _ActiveCalls holds exactly one entry.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => Get<Dictionary<string, IntPtr>>(c, "_ActiveCalls").Count == 1, 3000));
            }
            finally { LineHandler.Instance().LineNotify -= h; }
        }

        [Fact] // job 4: tones go only to a call that is not on hold
        public void SendDtmf_LeavesAHeldCallAlone()
        {
            SIPSoftstationClient c = Station();
            Assert.True(c.DialCall("5551234"));
            // Single() requires exactly one active call handle, the one just dialled.
            IntPtr call = ((ReadOnlyCollection<IntPtr>)Call(c, "GetActiveCallHandles")).Single();
            ReadOnlyCollection<SpeProperty> result;
            SpeErrorInfo error;
            // The call is put on hold through the engine directly with flag "true", not through
            // the client, before the client is asked to send a tone.
            SoftphoneEngine.spe_control_call(call, "hold", new ReadOnlyCollection<SpeProperty>(new[] { new SpeProperty("flag", "true") }), out result, out error);
            c.SendDTMF("5");
            // The call's properties are queried afterwards; an empty "digits" value means the "5"
            // never reached the held call.
            SoftphoneEngine.spe_query_call(call, null, out result, out error);
            Assert.Equal("", result.Single(p => p.Name == "digits").Values[0]);
        }

        [Fact] // job 5: no provisioning server found means no automatic provisioning
        public void AutoDiscovery_WithoutDhcpOptionFindsNoServer()
        {
            // Clearing PELMEDEX_DHCP_OPTION_160 for this process leaves discovery nothing to find,
            // so ServerHasAutoDiscovery must return false.
            Environment.SetEnvironmentVariable("PELMEDEX_DHCP_OPTION_160", null);
            SIPSoftstationClient c = new SIPSoftstationClient(new InteropDHCPDiscoveryService());
            Assert.False((bool)Call(c, "ServerHasAutoDiscovery"));
        }

        [Fact] // job 6: losing the SIP adapter tears the station down; its return builds it again
        public void NetworkAdapter_LossAndReturnRebuildStation()
        {
            SIPSoftstationClient c = Station();
            // The adapter name must match the nic set in Station(); a zero handle means the
            // station was torn down, and the adapter's return with its address must give it a
            // handle again.
            Call(c, "HandleNetworkAdapterUnavailable", "eth0");
            Assert.Equal(IntPtr.Zero, Get<IntPtr>(c, "_StationHandle"));
            Call(c, "HandleNetworkAdapterAvailable", "eth0", "127.0.0.1");
            Assert.NotEqual(IntPtr.Zero, Get<IntPtr>(c, "_StationHandle"));
        }

        [Fact] // job 7: a headset plugged in after the snapshot is reported as the new devices
        public void AudioHotPlug_ReportsTheAddedHeadset()
        {
            string file = Path.GetTempFileName();
            // The audio device list is read from a temp file named by PELMEDEX_AUDIO_DEVICES; each
            // line is "in:" or "out:", a friendly name, then an identifier in braces.
            Environment.SetEnvironmentVariable("PELMEDEX_AUDIO_DEVICES", file);
            try
            {
                File.WriteAllLines(file, new[] { "in:Mic{8b1e0001-0000-0000-0000-000000000001}", "out:Spk{8b1e0002-0000-0000-0000-000000000002}" });
                QueryNewDeviceAdded query = new QueryNewDeviceAdded();
                DeviceQueryEventArgs seen = null;
                query.DeviceNotify += (s, e) => seen = e;
                // With the file unchanged since the query was built, the first tick reports no new
                // device.
                Assert.False(query.OnTimerTick());
                File.AppendAllLines(file, new[] { "in:Headset{8b1e0003-0000-0000-0000-000000000003}", "out:Headset{8b1e0004-0000-0000-0000-000000000004}" });
                // After a headset input and output are appended, the next tick returns true and
                // raises DeviceNotify with the headset as the changed input.
                Assert.True(query.OnTimerTick());
                Assert.Equal("Headset", seen.ChangedInputDevice.DeviceFriendlyName);
                // This query is built while the headset is still listed; the file is then
                // rewritten without it.
                QueryNewDeviceAdded again = new QueryNewDeviceAdded();
                File.WriteAllLines(file, new[] { "in:Mic{8b1e0001-0000-0000-0000-000000000001}", "out:Spk{8b1e0002-0000-0000-0000-000000000002}" });
                Assert.False(again.OnTimerTick());                                   // the headset unplugged again is no new device
            }
            finally { Environment.SetEnvironmentVariable("PELMEDEX_AUDIO_DEVICES", null); File.Delete(file); }
        }

        [Fact] // job 7: unplugged speakers are replaced alone; unplugged speakers and microphone are both replaced
        public void AudioUnplug_ReplacesOnlyTheRemovedDevices()
        {
            string file = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("PELMEDEX_AUDIO_DEVICES", file);
            try
            {
                SIPSoftstationClient c = Station();
                // The devices chosen in Station() seed the first removal query.
                AudioDeviceSettings mic = Get<AudioDeviceSettings>(c, "_SelectedMicrophone"), spk = Get<AudioDeviceSettings>(c, "_SelectedSpeakers");
                // oldDeviceRemoved_DeviceNotify is the client's private handler, bound to this
                // client so that the queries replace its selected devices.
                DeviceNotifyHandler h = (DeviceNotifyHandler)Delegate.CreateDelegate(typeof(DeviceNotifyHandler), c,
                    typeof(SIPSoftstationClient).GetMethod("oldDeviceRemoved_DeviceNotify", BindingFlags.Instance | BindingFlags.NonPublic));
                // Here Spk is gone, Mic is still present and Headset is the only output; a Webcam
                // input is listed before Mic.
                File.WriteAllLines(file, new[] { "in:Webcam{8b1e0005-0000-0000-0000-000000000005}", "in:Mic{8b1e0001-0000-0000-0000-000000000001}", "out:Headset{8b1e0004-0000-0000-0000-000000000004}" });
                QueryOldDeviceRemoved speakers = new QueryOldDeviceRemoved(mic, spk);
                speakers.DeviceNotify += h;
                Assert.True(speakers.OnTimerTick());
                // Only the speakers were replaced, by the one remaining output; the microphone
                // stays Mic.
                Assert.Equal("Mic", Get<AudioDeviceSettings>(c, "_SelectedMicrophone").DeviceFriendlyName);
                Assert.Equal("Headset", Get<AudioDeviceSettings>(c, "_SelectedSpeakers").DeviceFriendlyName);
                // Now Mic is gone and Spk is back, while the new query is seeded with the current
                // choices, Mic and Headset.
                File.WriteAllLines(file, new[] { "in:Webcam{8b1e0005-0000-0000-0000-000000000005}", "out:Spk{8b1e0002-0000-0000-0000-000000000002}" });
                QueryOldDeviceRemoved both = new QueryOldDeviceRemoved(Get<AudioDeviceSettings>(c, "_SelectedMicrophone"), Get<AudioDeviceSettings>(c, "_SelectedSpeakers"));
                both.DeviceNotify += h;
                Assert.True(both.OnTimerTick());
                // Both devices were missing, so the microphone becomes Webcam, the only input, and
                // the speakers become Spk, the only output.
                Assert.Equal("Webcam", Get<AudioDeviceSettings>(c, "_SelectedMicrophone").DeviceFriendlyName);
                Assert.Equal("Spk", Get<AudioDeviceSettings>(c, "_SelectedSpeakers").DeviceFriendlyName);
            }
            finally { Environment.SetEnvironmentVariable("PELMEDEX_AUDIO_DEVICES", null); File.Delete(file); }
        }

        [Fact] // job 8: the chosen adapters are written under the station's key
        public void Configuration_SavesSelectedAdapters()
        {
            SIPSoftstationClient c = Station();
            // The subkey is named after the StationId set in Station() and is created so that
            // SetNetworkAdapters has somewhere to write.
            Registry.CurrentUser.CreateSubKey(Key + @"\test-station").Close();
            Call(c, "SetNetworkAdapters");
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key + @"\test-station"))
                Assert.Equal(new[] { "eth0", "eth0" }, (string[])k.GetValue("Selected Network Adapters"));
        }

        [Fact] // job 9: an unprovisioned station pops a toast whose link provisions it
        public void Toast_NotProvisionedOffersProvisioning()
        {
            // A client built without Station() has no provision, the case in which the
            // not-provisioned balloon is raised.
            Call(new SIPSoftstationClient(new InteropDHCPDiscoveryService()), "DisplayNotProvisionedBalloon");
            // Single() expects exactly one Toast open in the process; it is closed at the end so
            // later tests do not find it.
            Toast toast = System.Windows.Forms.Application.OpenForms.OfType<Toast>().Single();
            Assert.IsType<NotProvisionedToastCommand>(toast.Command);
            toast.Close();
        }

        [Fact] // job 10: the automation object answers for the station and drops an empty dial string
        public void Automation_StationNameAndEmptyDial()
        {
            SIPSoftstationClient c = Station();
            SIPSoftStationImpl impl = Get<SIPSoftStationImpl>(c, "_SIPStationImpl");
            // The automation object and the client must report the same station name.
            Assert.Equal(c.GetStationName(), impl.GetStationName());
            impl.DialCall(string.Empty);
            // An empty dial string sent through the automation object must leave no call in
            // progress.
            Assert.False(impl.CallInProgress());
        }

        [Fact] // job 11: on suspend the calls end and the station goes
        public void Power_SuspendDestroysStation()
        {
            SIPSoftstationClient c = Station();
            Assert.True(c.DialCall("5551234"));
            // The private handler is called directly with the client as sender and a Suspend
            // event; afterwards the station handle must be zero.
            Call(c, "SystemEvents_PowerModeChanged", c, new PowerModeChangedEventArgs(PowerModes.Suspend));
            Assert.Equal(IntPtr.Zero, Get<IntPtr>(c, "_StationHandle"));
        }
    }
}
