/*
 * Runs the utility's private jobs one at a time and checks their effects on the registry, files,
 * processes and the reinstall log. xUnit builds a new class instance for each test, so every test
 * gets a fresh temp folder with its own copy of the product data, and the environment variable
 * points the installer data at that copy. Every registry key a test writes under HKLM is recorded
 * and deleted in Dispose together with the folder. The tests start /bin/sleep, chmod and shell
 * scripts, so they expect a Unix-like host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace PELMEDEX.Tests.NPTUtility
{
    // Program is internal with private static jobs: called through reflection, over a private copy of the
    // Windows Installer stand-in's data file (PELMEDEX_MSI_DATA), so that reinstalls are logged beside it.
    public class NPTUtilityTests : IDisposable
    {
        /// <summary>
        /// Server and UserApps are products installed in the copied data; Unknown is not installed;
        /// Npt serves as the product code passed alongside them.
        /// </summary>
        const string Server = "{596ABE42-E038-45F7-AD0B-4C1F2A3F7E65}", UserApps = "{F5236011-C8FB-4F06-BFF7-E1A30D33BCAF}";
        const string Unknown = "{0F0F0F0F-1111-2222-3333-444444444444}", Npt = "{22222222-2222-3333-4444-555555555555}";
        const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\", Installed = @"SOFTWARE\Interactive Intelligence\Installed\";
        /// <summary>
        /// The true argument makes the lookup throw if the utility assembly or type cannot be
        /// found.
        /// </summary>
        static readonly Type P = Type.GetType("PELMEDEX.NPTUtility.Program, NPTUtility", true);
        /// <summary>
        /// The trailing slash lets file paths be built by plain concatenation.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "npt-tests-" + Guid.NewGuid().ToString("N")) + "/";
        readonly List<string> keys = new List<string>();

        public NPTUtilityTests()
        {
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(Path.GetDirectoryName(P.Assembly.Location), "msi-products.xml"), dir + "msi-products.xml");
            Environment.SetEnvironmentVariable("PELMEDEX_MSI_DATA", dir + "msi-products.xml");
        }

        public void Dispose()
        {
            // Passing false means a key that is already gone, or listed twice, is skipped instead
            // of throwing.
            foreach (string key in keys) Registry.LocalMachine.DeleteSubKeyTree(key, false);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Finds the method by name whatever its visibility and invokes it with no target because
        /// it is static; an exception inside it surfaces wrapped in TargetInvocationException.
        /// </summary>
        static object Call(string name, params object[] args) =>
            P.GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);

        /// <summary>
        /// Read fresh on each access, so it includes every reinstall logged so far.
        /// </summary>
        string Reinstalls => File.ReadAllText(dir + "msi-reinstall.log");

        void SetValue(string key, string name, object value)
        {
            keys.Add(key);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key)) k.SetValue(name, value);
        }

        [Fact]
        public void LaterRunIsQueuedAndDrainedByTheRunningOne()
        {
            Assert.False((bool)Call("CheckForRunningNPTUtility"));
            Call("QueueNPTUtility", Unknown, Npt, "1");
            string key = Installed + @"3.0\nptutility\" + Unknown;
            // Queuing records the NPT product code under a key named after the queued product.
            Assert.Equal(Npt, Registry.LocalMachine.OpenSubKey(key).GetValue("NPTProductCode"));
            Call("LaunchNextNPTUtility");
            // Draining deletes the queued key after running it.
            Assert.Null(Registry.LocalMachine.OpenSubKey(key));
            // The log line holds the product, the UI level, the reinstall properties and the
            // result code, separated by bars.
            Assert.Contains(Unknown + " | UI 2 | REINSTALL=ALL REINSTALLMODE=amus REBOOT=ReallySuppress | 1605", Reinstalls);
        }

        /// <summary>
        /// False means the job did not have to wait for Windows Installer.
        /// </summary>
        [Fact]
        public void WindowsInstallerIsFreeHere() => Assert.False((bool)Call("WaitForWI"));

        [Fact]
        public void FindsInstalledProductsAndLocalFeatures()
        {
            Assert.True((bool)Call("CheckForInstalledProduct", Server));
            Assert.False((bool)Call("CheckForInstalledProduct", Unknown));
            // IUpdate features stay out while the IUpdate Provider product is installed; Source features stay out.
            Assert.Equal("ICServer", Call("CheckForInstalledFeatures", Server));
            // Features come back as one comma-separated string.
            Assert.Equal("ICUserApps,InteractionClient", Call("CheckForInstalledFeatures", UserApps));
        }

        [Fact]
        public void CleansUpRegistryLockerAndPatchCache()
        {
            SetValue(Uninstall + Npt + "-I3", "DisplayName", "IC Server");
            SetValue(Uninstall + Server, "SystemComponent", 1);
            // A copy of sleep named after the locker process gives FindAndKillProcess a live
            // process with that name for 30 seconds.
            File.Copy("/bin/sleep", dir + "PelmedexInstallTmpFileLocker");
            Process locker = Process.Start(dir + "PelmedexInstallTmpFileLocker", "30");
            Directory.CreateDirectory(dir + "cache/sub");
            File.WriteAllText(dir + "cache/sub/a.msp", "");
            // A read-only file in a nested folder checks that cache cleanup also removes read-only
            // and nested files.
            File.SetAttributes(dir + "cache/sub/a.msp", FileAttributes.ReadOnly);

            Call("RemoveRegistryAdditionsToI3Products", Server, Npt);
            Assert.True((bool)Call("FindAndKillProcess", "PelmedexInstallTmpFileLocker"));
            Call("DeleteFilesInCacheDir", new DirectoryInfo(dir + "cache"));

            Assert.Null(Registry.LocalMachine.OpenSubKey(Uninstall + Npt + "-I3"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(Uninstall + Server).GetValue("SystemComponent"));
            // Waiting up to five seconds confirms the kill really ended the locker process.
            Assert.True(locker.WaitForExit(5000));
            Assert.Empty(Directory.GetFiles(dir + "cache", "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void ServerPreFixupRunsTheRepairTools()
        {
            // The repair tools are looked up in the recorder's InstallDir, which is pointed at the
            // temp folder.
            SetValue(Installed + "Interaction Host Recorder", "InstallDir", dir);
            foreach (string tool in new[] { "ExpAs4SN", "ExpAs4TN", "ExpMfSN", "ExpMfTN" })
                File.WriteAllText(dir + tool + ".exe", "#!/bin/sh\necho " + tool + " >> " + dir + "tools.log\n");
            // Scripts run only when they are executable, and the shell runs each one from its
            // shebang line.
            Process.Start("chmod", "+x " + dir + "ExpAs4SN.exe " + dir + "ExpAs4TN.exe " + dir + "ExpMfSN.exe " + dir + "ExpMfTN.exe").WaitForExit();

            Call("FixUpProduct", Server);

            // All four tools must run, in exactly this order.
            Assert.Equal(new[] { "ExpAs4SN", "ExpAs4TN", "ExpMfSN", "ExpMfTN" }, File.ReadAllLines(dir + "tools.log"));
        }

        [Fact]
        public void ReinstallsTheLocalFeatures()
        {
            Assert.True((bool)Call("ReinstallProduct", Server, "1"));
            // REINSTALL names the features that CheckForInstalledFeatures finds for Server, and
            // passing "1" gives UI level 2.
            Assert.Contains(Server + " | UI 2 | REINSTALL=ICServer REINSTALLMODE=amus REBOOT=ReallySuppress | 0", Reinstalls);
        }

        [Fact]
        public void RebootRequiredCountsAsSuccessWithAndWithoutUI()
        {
            // In the copied data, the UserApps reinstall ends with a reboot-required result, and
            // the job must report success with either UI setting.
            Assert.True((bool)Call("ReinstallProduct", UserApps, "0"));
            Assert.True((bool)Call("ReinstallProduct", UserApps, "1"));
        }

        [Fact]
        public void UserAppsPostFixupReinstallsIUpdateClientAndRefreshesLogsnip()
        {
            SetValue(Installed + @"3.0\Interaction Center User Applications", "InstallDir", dir);
            File.WriteAllText(dir + "logsnip.exe", "old");
            File.WriteAllText(dir + "logsnip-w32r-1-1.exe", "ion");

            Call("PostReinstallFixUp", UserApps);

            // After the UserApps reinstall, a second product is reinstalled with UI level 99 and
            // an extra property.
            Assert.Contains("{FB06A1D0-A2F2-414C-AC7A-60D40D735D9A} | UI 99 | STARTEDBYEXEORIUPDATE=1 REINSTALL=ALL", Reinstalls);
            // The versioned logsnip file is copied over logsnip.exe.
            Assert.Equal("ion", File.ReadAllText(dir + "logsnip.exe"));
        }

        [Fact]
        public void LogMessageAppendsATimedLine()
        {
            string text = "test " + Guid.NewGuid();
            Call("LogMessage", text);
            string[] lines = File.ReadAllLines(Path.GetTempPath() + "\\NPTUtility.log");
            // The last log line must be the time as two-digit hours, minutes and seconds, then a
            // bar and a space, then the message.
            Assert.Matches(@"^\d\d:\d\d:\d\d\| " + text + "$", lines[lines.Length - 1]);
        }
    }
}
