using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using PELMEDEX.Integrations.PlugIn.GreatPlains;
using Xunit;

namespace PELMEDEX.Tests.GPInstall011
{
    /// <summary>The installer custom action as installutil runs it, against an accounting application "installed" in a temp folder.</summary>
    [Collection("Trace")]
    public class GPInstallTests
    {
        const string Key = @"Software\Microsoft\Great Plains\8.0";

        static GPInstall Installer() { return new GPInstall { Context = new InstallContext(null, new string[0]) }; }

        [Fact] // jobs 1, 2, 3: the host's folder from HKLM; install adds the product and its dictionaries to dynamics.set (COM registration: refused by Mono); uninstall takes them out again
        public void InstallAndUninstallEditTheHostsDictionarySet()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pelmedex-gp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string set = Path.Combine(folder, "dynamics.set");
            string[] before = { "1", "0", "Microsoft Dynamics GP", "Windows", ":C:Program Files/GP/Dynamics.dic" };
            File.WriteAllLines(set, before);
            using (RegistryKey install = Registry.LocalMachine.CreateSubKey(Key + @"\Install")) install.SetValue("AppPath", folder);
            try
            {
                Assert.Equal(folder, Installer().GetGPPath());

                Exception failure = Record.Exception(() => Installer().Install(new Hashtable()));
                string[] lines = File.ReadAllLines(set);
                Assert.Equal("2", lines[0]);
                Assert.Equal(new[] { "4363", "Minevel Call Control" }, lines.Skip(3).Take(2));
                Assert.Contains(lines, l => l.EndsWith("/MINEVEL.DIC"));
                Assert.Contains(lines, l => l.EndsWith("/R4363.DIC"));
                if (Type.GetType("Mono.Runtime") != null) Assert.IsType<NotImplementedException>(failure); // RegistrationServices

                failure = Record.Exception(() => Installer().Uninstall(new Hashtable()));
                Assert.Equal(before, File.ReadAllLines(set));   // the count, the product line and the dictionaries go
                if (Type.GetType("Mono.Runtime") != null) Assert.IsType<NotImplementedException>(failure);
            }
            finally { Registry.LocalMachine.DeleteSubKeyTree(Key, false); }
        }

        [Fact] // job 4: without the host application the install stops with the localized text
        public void InstallWithoutHostStopsWithLocalizedError()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            if (Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Business Solutions\Great Plains") != null) return; // a real host here
            Exception failure = Record.Exception(() => Installer().Install(new Hashtable()));
            Assert.Equal("The accounting application (Great Plains) is not installed on this computer.", failure.Message);
        }
    }
}
