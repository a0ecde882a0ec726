/*
 * Runs RemoteLoader in a separate AppDomain whose base is a fresh temp install folder holding
 * copies of the loader's assembly and PELMEDEX.Windows.Forms.dll. Each test gets its own folder
 * and domain from the constructor. Dispose unloads the domain before deleting the folder, because
 * the domain may still hold the copied files open. Windows Forms work inside that domain goes
 * through LoopDriver, which is created there and called across the boundary because it derives
 * from MarshalByRefObject.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELMEDEX.ThinClient;
using Xunit;

namespace PELMEDEX.Tests.RemoteLoaderTests
{
    public class RemoteLoaderTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps repeated or parallel runs from sharing a folder.
        /// </summary>
        readonly string _Install = Path.Combine(Path.GetTempPath(), "pmxinstall_" + Guid.NewGuid().ToString("N"));
        readonly AppDomain _Domain;
        readonly RemoteLoader _Loader;

        // As the launcher does: the loader runs in its own AppDomain based in the install folder.
        public RemoteLoaderTests()
        {
            Directory.CreateDirectory(_Install);
            string dll = Path.Combine(_Install, Path.GetFileName(typeof(RemoteLoader).Assembly.Location));
            // The copies let the new domain resolve both assemblies from its own base folder.
            File.Copy(typeof(RemoteLoader).Assembly.Location, dll);
            File.Copy(typeof(PELMEDEX.Windows.Forms.LocalizedMessageBox).Assembly.Location, Path.Combine(_Install, "PELMEDEX.Windows.Forms.dll"));
            _Domain = AppDomain.CreateDomain("client", null, new AppDomainSetup { ApplicationBase = _Install });
            // The loader is created inside the client domain from the copied DLL, not from the
            // test's own copy.
            _Loader = (RemoteLoader)_Domain.CreateInstanceFromAndUnwrap(dll, typeof(RemoteLoader).FullName);
        }

        public void Dispose()
        {
            AppDomain.Unload(_Domain);
            Directory.Delete(_Install, true);
        }

        string At(string name) { return Path.Combine(_Install, name); }

        [Fact]
        public void LoadCleansUpThenLoadsTheMainFormByName()
        {
            // Files ending in .OLD1 or .tmp are leftovers; the last assert shows they are removed
            // even though both calls below fail.
            File.WriteAllText(At("a.dll.OLD1"), "");
            File.WriteAllText(At("b.tmp"), "");
            Assert.Throws<ApplicationException>(() => _Loader.Invoke(new string[0], new string[0]));
            var e = Assert.Throws<FileNotFoundException>(() => _Loader.Load()); // 022 is not in this install folder
            // Either the message or FileName names the main form type that could not be loaded.
            Assert.Contains("PELMEDEX.ThinClient.MainForm", e.Message + e.FileName);
            Assert.False(File.Exists(At("a.dll.OLD1")) || File.Exists(At("b.tmp")));
        }

        [Fact]
        public void UpdatesBackUpAndReplaceFilesInsideTheInstallFolder()
        {
            File.WriteAllText(At("a.dll"), "old");
            File.WriteAllText(At("a.dll.OLD1"), "older");
            string t1 = Path.GetTempFileName(), t2 = Path.GetTempFileName();
            File.WriteAllText(t1, "new");
            File.WriteAllText(t2, "added");
            // The second target lies in a sub folder that does not exist yet, and PerformUpdates
            // creates it.
            _Loader.PerformUpdates(new[] { "a.dll", Path.Combine("sub", "b.dll") }, new[] { t1, t2 }, false);
            Assert.Equal("new", File.ReadAllText(At("a.dll")));
            // The existing .OLD1 is taken, so the replaced a.dll is backed up under the next
            // number, .OLD2.
            Assert.Equal("old", File.ReadAllText(At("a.dll.OLD2")));
            Assert.Equal("added", File.ReadAllText(At(Path.Combine("sub", "b.dll"))));
        }

        [Fact]
        public void AFileWhoseReplacementIsMissingIsKept()
        {
            File.WriteAllText(At("a.dll"), "old");
            // The driver runs inside the client domain, so the report window it closes belongs to
            // that domain's forms.
            var driver = (LoopDriver)_Domain.CreateInstanceFromAndUnwrap(typeof(LoopDriver).Assembly.Location, typeof(LoopDriver).FullName);
            driver.UpdateClosingTheReport("a.dll", Path.Combine(_Install, "missing.tmp"));
            Assert.Equal("old", File.ReadAllText(At("a.dll")));
        }

        [Fact]
        public void RunEndsWithTheLoopAndReportsTheRestart()
        {
            var driver = (LoopDriver)_Domain.CreateInstanceFromAndUnwrap(typeof(LoopDriver).Assembly.Location, typeof(LoopDriver).FullName);
            Assert.True(driver.UpdateAndRun());
        }
    }

    /// <summary>Plays the launcher in the client's AppDomain, whose Windows Forms state is its own.</summary>
    public class LoopDriver : MarshalByRefObject
    {
        public bool UpdateAndRun()
        {
            var loader = new RemoteLoader();
            loader.PerformUpdates(new string[0], new string[0], true);
            using (var c = new Control())
            {
                // Creating the handle lets BeginInvoke queue a message on this thread.
                c.CreateControl();
                c.BeginInvoke((MethodInvoker)Application.ExitThread); // handled once the loop runs
                // Run returns once ExitThread ends the message loop, and the test expects true
                // from it.
                return loader.Run();
            }
        }

        /// <summary>Updates one file from the given temp file; the failure report is closed as the user closes it.</summary>
        public void UpdateClosingTheReport(string file, string temp)
        {
            // A 50 ms timer closes any form whose type name contains MessageBox, so the report
            // shown for the missing replacement does not block the call.
            using (var t = new Timer { Interval = 50 })
            {
                t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) f.Close(); };
                t.Start();
                new RemoteLoader().PerformUpdates(new[] { file }, new[] { temp }, false);
            }
        }
    }
}
