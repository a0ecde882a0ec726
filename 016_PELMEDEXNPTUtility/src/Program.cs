/*
 * Repairs an installed product through Windows Installer and then runs product-specific follow-up
 * steps, driven by three command-line values: a product code, a second product code and a
 * restrict-UI flag. Only one copy does the work at a time; a later copy stores its values under a
 * registry queue key and exits, and the running copy drains that queue after its own job. Each job
 * waits for the installer to be free and stops early if the second code is already installed.
 * Otherwise it edits uninstall registry entries, kills a helper process, empties the patch cache
 * folder, runs helper executables, reinstalls features and, on success, restores config backups
 * and restarts services.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Security.Permissions;
using System.Security.AccessControl;
using Microsoft.Win32;
using WindowsInstaller;
using System.IO;
using System.Security.Principal;
using System.Threading; 
using System.Windows.Forms;

namespace PELMEDEX.NPTUtility
{
    /// <summary>
    /// Holds only static methods and no fields. State between steps travels in method arguments,
    /// the registry queue key and the log file.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Expects three arguments in this order: the product code to repair, the product code
        /// whose presence means the work is already done, and a flag where "1" selects the silent
        /// reinstall. Any exception in the main path is shown in a message box and logged, and the
        /// queue is still drained afterwards.
        /// </summary>
        static void Main(string[] args)
        {
          
            // Wraps the whole job, so a failure anywhere in DriveNptFunctionality ends this job
            // but not the queue drain below.
            try
            {
                LogMessage("Initializing NPT Utility.");
              
                // If there are fewer than three arguments, this throws IndexOutOfRangeException,
                // and the catch below reports it before any work starts.
                String productCode = args[0];
                String nptProductCode = args[1];
                String restrictUI = args[2];

                // The values are logged before the single-instance check, so the log records every
                // invocation, including copies that only queue themselves.
                LogMessage("productCode = " + productCode);
                LogMessage("nptProductCode = " + nptProductCode);
                LogMessage("restrictUI = " + restrictUI);

                // The check counts this process as well, so true means at least one other copy is
                // already running.
                if (CheckForRunningNPTUtility() == true)
                {
                    LogMessage("NPTUtility was found.  We need to queue ourselves up and leave.");
                    // The values are parked in the registry, and the running copy picks them up in
                    // LaunchNextNPTUtility once its own job ends.
                    QueueNPTUtility(productCode, nptProductCode, restrictUI); 
                    LogMessage("Exiting NPTUtility.");
                    // Returning inside the try skips the LaunchNextNPTUtility call below. A queued
                    // copy never drains the queue itself; the copy that is already running does.
                    return;
                }
                else
                {
                    LogMessage("No other instance of the NPT Utility was found to be running.  We may continue.");
                }
                //We are the only instance of NPTUtility running, so we should proceed.

                DriveNptFunctionality(productCode, nptProductCode, restrictUI);
             }
            catch (Exception err)
            {
                // The message box blocks until it is dismissed, so after an error the queue drain
                // and the exit wait on the user.
                MessageBox.Show(err.Message);
                LogMessage(err.Message);
            }

            // Runs after a normal finish and after a caught exception alike, so queued jobs are
            // processed even when this copy's own job failed.
            LaunchNextNPTUtility(); 
            LogMessage("Exiting NPT Utility.");
            LogMessage("---------------------------------------------------------");
        }

        /// <summary>
        /// Runs one repair job end to end; Main and LaunchNextNPTUtility both call it with the same
        /// three values. The order matters. Nothing is changed until the installer is free, and the
        /// early return skips every change when the second code is installed. The reinstall runs
        /// between the pre-reinstall fix-up and the post-reinstall steps.
        /// </summary>
        private static void DriveNptFunctionality(string productCode, string nptProductCode, string restrictUI)
        {
            //Determine if WI is able to be used.  We will keep waiting until it becomes available (which is a correct scenario when adding components/doing cluster installs).
            LogMessage("Waiting for WI to become available");
            // Despite the variable name, the interval is two seconds: hours 0, minutes 0, seconds
            // 2.
            TimeSpan tsMinute = new TimeSpan(0, 0, 2);
            // WaitForWI returns true while the installer is busy. The loop has no upper bound and
            // blocks until one check passes.
            while (WaitForWI() == true)
            {
                Thread.Sleep(tsMinute);
            }

            LogMessage("WI is now available");
            //Check to see if the current version of NPTUtility to process is the newer version.  If so, then we're done here...
            if (Program.CheckForInstalledProduct(nptProductCode) == true)
            {
                // When that product is present, no registry, file or process changes are made for
                // this job.
                return;
            }

            // Deletes the uninstall subkey named after the second code plus -I3, and removes
            // SystemComponent from the product's uninstall key. Each part fails on its own and is
            // only logged.
            Program.RemoveRegistryAdditionsToI3Products(productCode, nptProductCode);

            String processName = "PelmedexInstallTmpFileLocker";
            // Matching is by name prefix, and only the first matching process found is killed.
            FindAndKillProcess(processName);
            
            ///We must clean up the $PatchCache$ folder to get rid of extraneous files and improve performance of installer fixups.
            Program.CleanPatchCacheFolder(productCode);
            // Runs before the reinstall. For three product codes it starts helper executables from
            // the install folder; for any other code it only logs.
            Program.FixUpProduct(productCode);
            
            // A reboot-required result from the installer also counts as success.
            bool reInstallSucceeded = ReinstallProduct(productCode, restrictUI);
            if (reInstallSucceeded == true)
            {
                // Config restores, service restarts and updater reinstalls are skipped entirely
                // when the reinstall reports failure.
                PostReinstallFixUp(productCode);
            }
        }

        /// <summary>
        /// Walks the current process list and kills the first process whose name starts with name.
        /// Returns true once a match is found, even when Kill throws (the error is only logged).
        /// Returns false only when nothing matches.
        /// </summary>
        private static bool FindAndKillProcess(String name)
        {
            foreach (Process clsProcess in Process.GetProcesses())
            {
                string processName;
                try { processName = clsProcess.ProcessName; }
                catch (InvalidOperationException) { continue; } // the process ended after the list was taken
                // String.StartsWith with one argument is case-sensitive and uses the current
                // culture, so a differently cased process name does not match.
                if (processName.StartsWith(name))
                {
                    try
                    {
                        clsProcess.Kill();
                        // Stops after the first kill, so a second process with a matching name
                        // keeps running.
                        return true;
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine(err.Message);
                        LogMessage(err.Message);
                        // A failed kill is logged and still reported as true, the same as a
                        // successful one.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true while the installer cannot be used and false when it is free, which is why
        /// the caller loops while this returns true. Three checks run in order, and once one fails
        /// the later ones are skipped. The MSIServer service must be stoppable and stop within 30
        /// seconds; then a global and a session mutex must each be openable or creatable.
        /// </summary>
        private static bool WaitForWI()
        {
            // Opens a controller for the service by name; its status is read only on non-Unix
            // platforms below.
            ServiceController sc = new ServiceController("MSIServer"); 

            bool wiNotFreeToInstallFlag = false;
            // Short-circuit evaluation means sc.Status is never read on Unix, so there the method
            // goes straight to the mutex checks. A service that is not Running skips the stop
            // attempt.
            if (Environment.OSVersion.Platform != PlatformID.Unix && sc.Status == System.ServiceProcess.ServiceControllerStatus.Running) // no MSIServer service off Windows
            {
                LogMessage("WI is running");
                // A running service that refuses stop requests counts as busy. The caller then
                // sleeps and retries rather than forcing a stop.
                if (sc.CanStop == false)
                {
                    LogMessage("WI cannot stop... thus some install is running or WI needs to be stopped for the external UI handler to work.");
                    wiNotFreeToInstallFlag = true;
                }
                else
                {
                    try
                    {
                        LogMessage("stopping WI...");
                        // Stopping the idle service is part of the check: only a service that
                        // actually reaches Stopped counts as free.
                        sc.Stop();

                        TimeSpan timeout = new TimeSpan(0, 0, 30); 
                        LogMessage("waiting for WI stop complete message...");
                        // WaitForStatus throws a timeout exception if Stopped is not reached
                        // within 30 seconds, and the catch below turns that into busy.
                        sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, timeout);
                        LogMessage("WI has stopped.");
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine(err.Message);
                        LogMessage(err.Message);
                        // Any failure while stopping, including the timeout, makes the caller
                        // sleep two seconds and call again.
                        wiNotFreeToInstallFlag = true;
                    }
                }
            }


            try
            {        
                // The Global\ prefix places this mutex in the machine-wide namespace, so holders
                // in other sessions are seen as well.
                string mtxName = @"Global\_MSISETUP_{2956EBA1-9B5A-4679-8618-357136DA66CA}";
                System.Threading.Mutex mtx = null;

                // Skipped when the service check already failed; one busy signal is enough for
                // this call to return true.
                if (wiNotFreeToInstallFlag == false)
                {
                    try
                    {
                        // initiallyOwned is false, so this never takes ownership. The constructor
                        // opens an existing mutex of this name or creates one, and only an
                        // exception leaves mtx null.
                        mtx = new Mutex(false, mtxName); 
                    }
                    catch
                    { 
                    }
                    // A null mtx can come only from the empty catch above, so any constructor
                    // exception, such as access denied, counts as the installer being busy.
                    if (mtx == null)
                    {
                        LogMessage("Global\\_MSISETUP_{2956EBA1-9B5A-4679-8618-357136DA66CA} was not able to be created");
                        wiNotFreeToInstallFlag = true;
                    }
                    else
                    {
                        // Closes the handle at once; the mutex is only probed, so nothing stays
                        // open between checks or across the reinstall.
                        mtx.Close();
                        mtx = null; 
                    }
                }




                if (wiNotFreeToInstallFlag == false)
                {
                    // This name has no Global\ prefix, so it resolves in the current session's
                    // namespace. The probe otherwise works exactly like the one above.
                    mtxName = @"_MSIExecute";
                    try
                    {
                        mtx = new Mutex(false, mtxName);        
                    }
                    catch
                    {
                    }
                    if (mtx == null)
                    {
                        LogMessage("_MSIExecute was not able to be created");
                        wiNotFreeToInstallFlag = true;
                    }
                    else
                    {
                        mtx.Close();
                        mtx = null;
                    }
                }
            }
            catch (Exception err)
            {
                // An unexpected error anywhere in the mutex checks is reported as busy, never as
                // free.
                wiNotFreeToInstallFlag = true;
                Console.WriteLine(err.Message);
                LogMessage(err.Message);
            }

            // True sends DriveNptFunctionality around its loop again; false lets the job continue.
            return wiNotFreeToInstallFlag; 
        }

        /// <summary>
        /// Enumerates installed products by index from 0 until MsiEnumProducts stops returning
        /// Success. Each code is compared to szProductCode ignoring case, and the method returns
        /// true on the first match. It decides whether a job has nothing to do, sets the
        /// feature-list flags, and picks which updater products get reinstalled.
        /// </summary>
        private static bool CheckForInstalledProduct(String szProductCode)
        {
            // 39 characters fit a braced 38-character product code plus a terminating NUL.
            char[] szInstalledProductCode = new char[39];

            String szTestProductCode = new string(szInstalledProductCode);

            uint iProductIndex = 0;
            // The buffer string is passed as the output argument for the enumerated code.
            MsiError result = MsiInterop.MsiEnumProducts(iProductIndex, szTestProductCode);
            bool fFoundInstallation = false;
            while (result == MsiError.Success)
            {
                szProductCode.Trim();
                szTestProductCode.Trim();
                // The third argument true makes the comparison ignore case, so upper- and
                // lower-case hex digits compare equal.
                if (0 == String.Compare(szTestProductCode, szProductCode, true))
                {
                    fFoundInstallation = true;
                    break;
                }

                // Indexes must rise one at a time from 0. The loop ends on the first non-success
                // result, which includes running past the last product.
                iProductIndex++;
                result = MsiInterop.MsiEnumProducts(iProductIndex, szTestProductCode);
            }

            if (fFoundInstallation == true)
            {
                LogMessage("CheckForInstalledProduct returned TRUE");
                return true;
            }

            LogMessage("CheckForInstalledProduct returned FALSE");
            return false;
        } //CheckForInstalledProduct

        /// <summary>
        /// Builds the comma-separated feature list that ReinstallProduct passes as REINSTALL. Every
        /// feature that MsiQueryFeatureState reports as locally installed is added. The exceptions
        /// are IUpdateClient_NoWebConfig and IUpdateProvider, which are added only when a flag set
        /// from three fixed product codes is true. An empty result makes the caller fall back to
        /// ALL.
        /// </summary>
        private static String CheckForInstalledFeatures(String szProductCode)
        {
            String szReinstallValuesList = "";
            char[] szInstalledProductFeature = new char[39];
            char[] szVarLengths = new char[39];

            String szTestFeature = new string(szInstalledProductFeature);
            String szTestVarLengths = new string(szVarLengths);

            uint iFeatureIndex = 0;
            bool IFoundIClient;
            bool IFoundIProvider;
            bool addIupdateProviderToFeatureList = false;
            bool addIupdateNoWebToFeatureList = false;
            bool IFoundSomeProduct = false;

            // Three fixed product codes, each checked once before the feature loop; only whether
            // each is installed is used.
            string acProductCode = "{596ABE42-E038-45F7-AD0B-4C1F2A3F7E65}";
            string plProductCode = "{FB06A1D0-A2F2-414C-AC7A-60D40D735D9A}";
            string iuProductCode = "{F9EB0690-FA4D-4F89-8D15-7B06EF555171}";

            // Three full product enumerations run here, one per code.
            IFoundIClient = Program.CheckForInstalledProduct(acProductCode);
            IFoundIProvider = Program.CheckForInstalledProduct(plProductCode);
            IFoundSomeProduct = Program.CheckForInstalledProduct(iuProductCode);

            // Example: the first code installed and the third absent sets the provider flag. The
            // second code plays no part in this test.
            if (IFoundIClient == true && IFoundSomeProduct == false)
            {
                LogMessage("IC Server is installed and IUpdate Provider is not installed. Setting bAddIupdateProviderToFeatureList to true.");
                addIupdateProviderToFeatureList = true;
            }

            // Set when neither of the first two codes is installed, whatever the state of the
            // third.
            if (IFoundIClient == false && IFoundIProvider == false)
            {
                LogMessage("An install other than ICServer is installed and IUpdate Client is not installed. Setting bAddIupdateNoWebToFeatureList to true.");
                addIupdateNoWebToFeatureList = true;
            }

            // szTestFeature serves as the output buffer for the feature name. The loop walks
            // feature indexes from 0 until a non-success result.
            MsiError result = MsiInterop.MsiEnumFeatures(szProductCode, iFeatureIndex, szTestFeature, szTestVarLengths);
            while (result == MsiError.Success)
            {
                LogMessage("MsiEnumFeatures returned: " + szTestFeature);

                String szCheckCharacters = "";
                // Copies characters up to the first NUL, so leftover padding in the fixed buffer
                // does not become part of the feature name.
                for (int iNameIndex = 0; szTestFeature[iNameIndex] != 0 && iNameIndex < 40; iNameIndex++)
                {
                    szCheckCharacters += szTestFeature[iNameIndex];
                }
                // Ordinary features take this branch. The two named features, compared ignoring
                // case, go to the flag-gated branches below.
                if (0 != String.Compare(szCheckCharacters, "IUpdateClient_NoWebConfig", true) && 0 != String.Compare(szCheckCharacters, "IUpdateProvider", true))
                {
                    MsiInstallState iisInstalled = MsiInterop.MsiQueryFeatureState(szProductCode, szCheckCharacters);
                    if (MsiInstallState.Local == iisInstalled)
                    {
                        LogMessage("MsiQueryFeatureState shows that " + szCheckCharacters + " is locally installed.  Adding to list");
                        // The comma is written before every name except the first. Features A then
                        // B give "A,B", with no leading or trailing comma.
                        if (String.IsNullOrEmpty(szReinstallValuesList) == false)
                        {
                            szReinstallValuesList += ",";
                        }
                        szReinstallValuesList += szCheckCharacters;


                    }
                    else
                    {
                        LogMessage("MsiQueryFeatureState shows that " + szCheckCharacters + " is not locally installed.");
                    }
                }
                else if (addIupdateProviderToFeatureList == true || addIupdateNoWebToFeatureList == true)
                {
                    // Either flag being true admits both special features, as long as they are
                    // installed locally.
                    MsiInstallState isInstalled = MsiInterop.MsiQueryFeatureState(szProductCode, szCheckCharacters);
                    if (MsiInstallState.Local == isInstalled)
                    {
                        LogMessage("MsiQueryFeatureState shows that " + szCheckCharacters + " is locally installed.  Adding to list");
                        if (String.IsNullOrEmpty(szReinstallValuesList) == false)
                        {
                            szReinstallValuesList += ",";
                        }
                        szReinstallValuesList += szCheckCharacters;

                    }
                    else
                    {
                        LogMessage("MsiQueryFeatureState shows that " + szCheckCharacters + " is not locally installed.");
                    }
                }
                else
                {
                    // Reached only for the two special feature names when both flags are false.
                    // They are left out even if installed.
                    LogMessage(szCheckCharacters + " found but the IUpdate product is installed.  Will not add to list.");
                }
                iFeatureIndex++;
                result = MsiInterop.MsiEnumFeatures(szProductCode, iFeatureIndex, szTestFeature, szTestVarLengths);
            }
            LogMessage(szReinstallValuesList);  //If this ends up empty we will default to doing "ALL" in ReinstallProduct
            return szReinstallValuesList;
        }

        /// <summary>
        /// Deletes every file under directory, recursing into subfolders, but leaves the folders
        /// themselves in place. Attributes are reset to Normal first so read-only files can be
        /// deleted. Any error, such as a file in use, propagates and stops the remaining deletions.
        /// </summary>
        private static void DeleteFilesInCacheDir(System.IO.DirectoryInfo directory)
        {
            LogMessage("Entering DeleteFilesInCacheDir.  Parameter directory = " + directory.ToString());
            foreach (FileInfo file in directory.GetFiles())
            {
                LogMessage("Deleting: " + file.ToString());
                // Clearing attributes before Delete is needed because FileInfo.Delete fails on
                // read-only files.
                File.SetAttributes(file.FullName, FileAttributes.Normal);
                file.Delete();
            }

            // Each subfolder is emptied after the files at this level, and recursion goes as deep
            // as the folder tree.
            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                LogMessage("Deleting subDirectory = " + subDirectory.ToString());
                DeleteFilesInCacheDir(subDirectory);
            }
        }
        
        /// <summary>
        /// Converts szProductCode into the 32-character packed form used as the folder name under
        /// the managed patch cache, then empties that folder if it exists. The input must be the
        /// full braced form of at least 37 characters; otherwise an index throws and the exception
        /// reaches the caller.
        /// </summary>
        private static void  CleanPatchCacheFolder(String szProductCode)
        {
            // Packed layout: the first three groups are each reversed whole, every pair of hex
            // digits in the last two groups is swapped, and braces and hyphens are dropped.
            char[] szPathToPatchCache = new char[32];
            
            //Example product code: {7C98E26B-399F-42D0-9325-7B839D1EFF9E}


            szPathToPatchCache[0] = szProductCode[8];
                // Characters 1 to 8 go in reverse order; for the example code, 7C98E26B becomes
                // B62E89C7.
                szPathToPatchCache[1] = szProductCode[7];
                szPathToPatchCache[2] = szProductCode[6];
                szPathToPatchCache[3] = szProductCode[5];
                szPathToPatchCache[4] = szProductCode[4];
                szPathToPatchCache[5] = szProductCode[3];
                szPathToPatchCache[6] = szProductCode[2];
                szPathToPatchCache[7] = szProductCode[1];
                // Characters 10 to 13 are reversed as a block, so 399F becomes F993.
                szPathToPatchCache[8] = szProductCode[13];
                szPathToPatchCache[9] = szProductCode[12];
                szPathToPatchCache[10] = szProductCode[11];
                szPathToPatchCache[11] = szProductCode[10];
                // Characters 15 to 18 are reversed the same way, so 42D0 becomes 0D24.
                szPathToPatchCache[12] = szProductCode[18];
                szPathToPatchCache[13] = szProductCode[17];
                szPathToPatchCache[14] = szProductCode[16];
                szPathToPatchCache[15] = szProductCode[15];
                // From here each pair is swapped in place instead of reversing the group, so 9325
                // becomes 3952.
                szPathToPatchCache[16] = szProductCode[21];
                szPathToPatchCache[17] = szProductCode[20];
                szPathToPatchCache[18] = szProductCode[23];
                szPathToPatchCache[19] = szProductCode[22];
                // The last twelve digits are also swapped pair by pair: 7B839D1EFF9E becomes
                // B738D9E1FFE9. The whole example packs to B62E89C7F9930D243952B738D9E1FFE9.
                szPathToPatchCache[20] = szProductCode[26];
                szPathToPatchCache[21] = szProductCode[25];
                szPathToPatchCache[22] = szProductCode[28];
                szPathToPatchCache[23] = szProductCode[27];
                szPathToPatchCache[24] = szProductCode[30];
                szPathToPatchCache[25] = szProductCode[29];
                szPathToPatchCache[26] = szProductCode[32];
                szPathToPatchCache[27] = szProductCode[31];
                szPathToPatchCache[28] = szProductCode[34];
                szPathToPatchCache[29] = szProductCode[33];
                szPathToPatchCache[30] = szProductCode[36];
                szPathToPatchCache[31] = szProductCode[35];

            char[] tempCharArr1 = szPathToPatchCache;

            LogMessage("szProductCode = " + szProductCode + "  charArr1 = " + new string(tempCharArr1)); 
            string tempPath1 = new string(szPathToPatchCache);
            // The folder root is the fixed C:\WINDOWS\Installer path, with the packed code as the
            // folder name and a trailing backslash.
            tempPath1 = @"C:\WINDOWS\Installer\$PatchCache$\Managed\" + tempPath1 + @"\";
            LogMessage("path = " + tempPath1);

            // A missing folder is not an error; the method simply returns.
            if (System.IO.Directory.Exists(tempPath1) == true)
            {
                LogMessage("Directory exists.");
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(tempPath1);

                DeleteFilesInCacheDir(di);

            }
        }

        /// <summary>
        /// Reinstalls the features found by CheckForInstalledFeatures, or ALL when none are found,
        /// through MsiConfigureProductEx. Returns true on success or reboot-required and false on
        /// any other result. restrictUI equal to exactly "1" selects UI level None; any other
        /// value, including empty, uses the cast level 99. Both branches send the same property
        /// string.
        /// </summary>
        private static bool ReinstallProduct(String szProductCode, String restrictUI)
        {
            // A zero handle, passed by ref as the window-handle argument of MsiSetInternalUI.
            IntPtr NULL = IntPtr.Zero;
            LogMessage("Reinstalling szProductCode " + szProductCode);

            // The feature scan runs here, after FixUpProduct, so it sees feature states as they
            // stand after the helper executables.
            String szFeatureList = CheckForInstalledFeatures(szProductCode);
            // An empty list becomes ALL, so every feature is reinstalled rather than none.
            if (szFeatureList == "")
            {
                szFeatureList = "ALL";
                LogMessage("szFeatureList was blank");
            }

            // Plain string comparison, so values such as "true" or " 1" do not restrict the UI.
            if (restrictUI != "1")
            {
                LogMessage("Not restricting UI.");

                // MsiSetInternalUI sets the level for the whole process, so it also stays in
                // effect for later installer calls such as ReinstallIUpdate.
                MsiInstallUILevel oldInstallLevel = (MsiInstallUILevel)99;
                MsiInterop.MsiSetInternalUI(oldInstallLevel, ref NULL);
                // REINSTALLMODE=amus forces all files to be reinstalled and rewrites machine and
                // user registry data and shortcuts. REBOOT=ReallySuppress stops the installer from
                // restarting the machine. Features A and B give "REINSTALL=A,B REINSTALLMODE=amus
                // REBOOT=ReallySuppress".
                string productArgs = "REINSTALL=" + szFeatureList + " REINSTALLMODE=amus REBOOT=ReallySuppress";
                
                LogMessage("Commandline param: " + productArgs);
                // Blocks until the reinstall ends. Install level and state are left at their
                // defaults, so the REINSTALL property alone sets the scope.
                MsiError result = MsiInterop.MsiConfigureProductEx(szProductCode, MsiInstallLevel.Default, MsiInstallState.Default, productArgs);
                // Here a reboot-required result counts as success. The restricted-UI branch below
                // does the same.
                if ((int)result != 0 && MsiError.SucessRebootRequired != result)
                {
                    // Returning false here makes DriveNptFunctionality skip PostReinstallFixUp.
                    LogMessage("Reinstall failed for some reason.");
                    return false;
                }
                else
                {
                    LogMessage("Reinstall completed successfully.");
                }
            }
            else
            {
                // None runs the reinstall without any installer UI; this branch serves callers
                // that passed "1".
                MsiInstallUILevel oldInstallLevel = MsiInstallUILevel.None;
                MsiInterop.MsiSetInternalUI(oldInstallLevel, ref NULL);
                string productArgs = "REINSTALL=" + szFeatureList + " REINSTALLMODE=amus REBOOT=ReallySuppress";

                LogMessage("Commandline param: " + productArgs); 
                MsiError result = MsiInterop.MsiConfigureProductEx(szProductCode, MsiInstallLevel.Default, MsiInstallState.Default, productArgs);
                // A result of 0 or reboot-required counts as success in this branch.
                if ((int)result != 0 && MsiError.SucessRebootRequired != result)
                {
                    LogMessage("Reinstall failed for some reason.");
                    return false;
                }
                else
                {
                    LogMessage("Reinstall completed successfully.");
                }
            }

            LogMessage("ReinstallProduct completed.");

            return true;
        }

        /// <summary>
        /// Runs helper executables from the product's install folder before the reinstall. Only the
        /// first and third codes in the switch start ExpAs4SN.exe and, through launchExpTools,
        /// ExpAs4TN.exe, ExpMfSN.exe and ExpMfTN.exe. The second code only reads a folder, and any
        /// other code only logs. Each executable gets up to seven seconds before the next starts,
        /// and a failed start is swallowed.
        /// </summary>
        private static void FixUpProduct(String szProductCode)
        {
            // Base registry path; the cases below either append a subkey to it or replace it
            // entirely.
            String szRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Interactive Intelligence\Installed";

            string tempString = System.Environment.ExpandEnvironmentVariables("%SystemRoot%");

            LogMessage("Calling FixUpProduct with parameter: " + szProductCode);

            string szSearchDir = "";
            bool launchExpTools = false;
            // Exact, case-sensitive string match, so a lower-case product code from the command
            // line falls through to no action.
            switch (szProductCode)
            {
                case "{596ABE42-E038-45F7-AD0B-4C1F2A3F7E65}":
                    LogMessage("Fixing up the server.");
                    szRegistryPath += @"\Interaction Host Recorder";
                    // Registry.GetValue returns the given default when the value is absent. The
                    // folder must end in a backslash because file names are appended to it
                    // directly.
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"c:\i3\ic\server\");
                    LogMessage("Registry path = " + szSearchDir);

                    // A fresh Process object for each helper; the variable is closed only on the
                    // failure path.
                    Process p = new System.Diagnostics.Process();
                    try
                    {
                        p.StartInfo.FileName = szSearchDir + "ExpAs4SN.exe";
                        p.StartInfo.CreateNoWindow = true;
                        LogMessage("Launching = " + szSearchDir + "ExpAs4SN.exe");
                        p.Start();
                        // WaitForExit(7000) waits at most seven seconds. A helper still running
                        // after that keeps running while the method moves on.
                        p.WaitForExit(7000);
                    }
                    catch
                    {
                        // A missing executable or other start failure lands here. Nothing is
                        // logged, and the next step runs anyway.
                        p.Close();
                    }

                    // Makes the block after the switch run the three further helpers from the same
                    // folder.
                    launchExpTools = true;
                    break;

                case "{F5236011-C8FB-4F06-BFF7-E1A30D33BCAF}":
                    // This case replaces the path instead of appending to it and sets no launch
                    // flag, so nothing is started for it.
                    szRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Interactive Intelligence\Installed\3.0\Interaction Center User Applications";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"c:\program files\interactive intelligence\icuserapps\");
                    break;

                case "{885BD755-3AC2-493B-BE60-21629415AB27}":
                    LogMessage("Fixing up ICServerManagerApps.");

                    szRegistryPath += @"\Interaction Host Recorder";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"C:\Program Files\Interactive Intelligence\ServerManagerApps\");

                    Process p4 = new System.Diagnostics.Process();
                    try
                    {
                        p4.StartInfo.FileName = szSearchDir + "ExpAs4SN.exe";
                        p4.StartInfo.CreateNoWindow = true;
                        LogMessage("Launching = " + szSearchDir + "ExpAs4SN.exe");
                        p4.Start();
                        p4.WaitForExit(7000);
                    }
                    catch
                    {
                        p4.Close();
                    }

                    launchExpTools = true;
                    break;
            }

            // The three helpers run one after another in this fixed order, each with the same
            // seven-second limit and silent failure handling.
            if (launchExpTools == true)
            {
                Process p7 = new System.Diagnostics.Process();
                try
                {
                    p7.StartInfo.FileName = szSearchDir + "ExpAs4TN.exe";
                    p7.StartInfo.CreateNoWindow = true;
                    LogMessage("Launching = " + szSearchDir + "ExpAs4TN.exe");
                    p7.Start();
                    p7.WaitForExit(7000);
                }
                catch
                {
                    p7.Close();
                }

                // The second helper starts only after the first has exited, timed out or failed to
                // start.
                Process p8 = new System.Diagnostics.Process();
                try
                {
                    p8.StartInfo.FileName = szSearchDir + "ExpMfSN.exe";
                    p8.StartInfo.CreateNoWindow = true;
                    LogMessage("Launching = " + szSearchDir + "ExpMfSN.exe");
                    p8.Start();
                    p8.WaitForExit(7000);
                }
                catch
                {
                    p8.Close();
                }

                Process p9 = new System.Diagnostics.Process();
                try
                {
                    p9.StartInfo.FileName = szSearchDir + "ExpMfTN.exe";
                    p9.StartInfo.CreateNoWindow = true;
                    LogMessage("Launching = " + szSearchDir + "ExpMfTN.exe");
                    p9.Start();
                    p9.WaitForExit(7000);
                }
                catch
                {
                    p9.Close();
                }
            }

            LogMessage("Exiting FixUpProduct.");
        }

        /// <summary>
        /// Product-specific work after a successful reinstall, chosen by exact match on
        /// szProductCode. Depending on the case, it reinstalls an updater product that is present,
        /// restores a config file from its _backup copy and restarts a service, or installs and
        /// starts a service executable. The default case only resolves a folder. Every path then
        /// replaces logsnip.exe in that folder from logsnip-w32r-1-1.exe when logsnip.exe exists.
        /// </summary>
        private static void PostReinstallFixUp(String szProductCode)
        {
            LogMessage("Entering PostReinstallFixUp with param " + szProductCode );
            // Base registry path; the install-folder cases append a subkey, and the config-restore
            // cases replace the path entirely.
            string szRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Interactive Intelligence\Installed\3.0";

            string tempString = Environment.ExpandEnvironmentVariables("%SystemRoot%");

            string szSearchDir;
            
            // The first code is reinstalled by the four cases after the first one, and the second
            // code only by the first case.
            string iuClientProductCode = "{FB06A1D0-A2F2-414C-AC7A-60D40D735D9A}";
            string IUProviderProductCode = "{F9EB0690-FA4D-4F89-8D15-7B06EF555171}";

            // Exceptions from any case, such as a failing service call or file copy, skip the
            // logsnip step and reach the caller.
            switch (szProductCode)
            {
                case "{596ABE42-E038-45F7-AD0B-4C1F2A3F7E65}":
                    LogMessage("ICServer detected.");

                    szRegistryPath += @"\Interaction Center Server";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"c:\i3\ic\server\");

                    // The updater is reinstalled only when it is already present; this never
                    // installs it fresh.
                    if (CheckForInstalledProduct(IUProviderProductCode) == true)
                    {
                        LogMessage("IUpdateProvider install found....doing reinstall.");

                        // ReinstallIUpdate always reinstalls ALL features and only logs its
                        // result, so a failure there does not stop the rest of this method.
                        ReinstallIUpdate(IUProviderProductCode);
                    }
                    else
                    {
                        LogMessage("IUpdateProvider install was not found.");
                    }
                    break;

                // Same pattern as the case above, but it checks and reinstalls the other updater
                // code.
                case "{F5236011-C8FB-4F06-BFF7-E1A30D33BCAF}":
                    LogMessage("ICUserApps detected.");

                    szRegistryPath += @"\Interaction Center User Applications";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"c:\program files\interactive intelligence\icuserapps\");

                    if (CheckForInstalledProduct(iuClientProductCode) == true)
                    {
                        LogMessage("IUpdateClient install found....doing reinstall.");
                        ReinstallIUpdate(iuClientProductCode);
                    }
                    else
                    {
                        LogMessage("IUpdateClient install was not found.");
                    }

                    break;

                case "{885BD755-3AC2-493B-BE60-21629415AB27}":
                    LogMessage("ICServerManagerApps detected.");

                    szRegistryPath +=  @"\Interaction Center Server Manager Applications";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"C:\Program Files\Interactive Intelligence\ServerManagerApps\");

                    if (CheckForInstalledProduct(iuClientProductCode) == true)
                    {
                        LogMessage("IUpdateClient install found....doing reinstall.");
                        ReinstallIUpdate(iuClientProductCode);
                    }
                    else
                    {
                        LogMessage("IUpdateClient install was not found.");
                    }
                    break;

                case "{B21E757B-13F9-4BA2-9BBB-609765814F85}":
                    LogMessage("ICBM detected.");

                    szRegistryPath +=  @"\Interaction Center Business Manager Applications";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"C:\Program Files\Interactive Intelligence\BusinessManagerApps\");

                    if (CheckForInstalledProduct(iuClientProductCode) == true)
                    {
                        LogMessage("IUpdateClient install found....doing reinstall.");
                        ReinstallIUpdate(iuClientProductCode);
                    }
                    else
                    {
                        LogMessage("IUpdateClient install was not found.");
                    }

                    break;

                case "{A8C49EE4-BA9A-43F8-97B1-DBC98EC9B8D9}":
                    LogMessage("Screen Recorder Capture Client detected.");

                    szRegistryPath += @"\Interaction Screen Recorder Capture Client";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"C:\Program Files\Interactive Intelligence\InteractionScreenRecorderClient\");

                    if (CheckForInstalledProduct(iuClientProductCode) == true)
                    {
                        LogMessage("IUpdateClient install found....doing reinstall.");
                        ReinstallIUpdate(iuClientProductCode);
                    }
                    else
                    {
                        LogMessage("IUpdateClient install was not found.");
                    }

                    break;

                case "{BDD0A563-0B09-4E58-B633-42DD99468A9E}":
                    LogMessage("IceLib detected.");

                    // Nothing beyond resolving the folder used by the logsnip step below.
                    szRegistryPath +=  @"\IceLib SDK";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"C:\Program Files\Interactive Intelligence\IceLib SDK\bin\");

                    break;

                case "{AD50B8B9-556E-4801-A885-EB46C77CFF43}":
                    LogMessage("MediaServer detected.");

                    // This case reads CONFIGFILE, a full file path rather than a folder.
                    // szSearchDir therefore holds a file path, and the logsnip paths below are
                    // built from it as it stands.
                    szRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Interactive Intelligence\MediaServer";
                    LogMessage("Restoring MediaServerConfig.xml_backup");
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "CONFIGFILE", @"C:\Program Files\Interactive Intelligence\Resources\MediaServerConfig.xml");

                    LogMessage("The path being used is: " + szSearchDir);

                    // The backup name is the config path with _backup appended to the end of the
                    // file name.
                    if (File.Exists(szSearchDir + "_backup") == true)
                    {
                        LogMessage("The backup file exists. Moving forward to restoring the backup file.");

                        bool ans = true;
                        // Overwrite is true, so the config file in place after the reinstall is
                        // replaced by the backup.
                        File.Copy(szSearchDir + "_backup", szSearchDir, ans);

                        // The backup is deleted only when the target exists after the copy;
                        // otherwise it is kept in place.
                        if (File.Exists(szSearchDir) == true)
                        {
                            LogMessage("The backup copy of MediaServerConfig.xml has been restored from" + szSearchDir);
                            File.Delete(szSearchDir + "_backup");
                        }
                        else
                        {
                            LogMessage("An error occurred replacing the file from " + szSearchDir);
                        }
                    }
                    else
                    {
                        LogMessage("MediaServerConfig.xml_backup doesn't exist");
                    }

                    // Runs whether or not a backup existed. startICService stops the service if it
                    // is running and then starts it, and an unknown service name throws to the
                    // caller.
                    startICService("PELMEDEXMediaServer", "PELMEDEX Media Server");
                    break;
                
                case "{941FA091-170F-4348-8668-41A3C0D6C3E1}":
                    LogMessage("WebServices detected.");

                    szRegistryPath += @"\3.0\Interaction Web Services";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"C:\inetpub\wwwroot\");

                    // The two services are restarted in order, so an exception from the first
                    // skips the second and the logsnip step.
                    startICService("W3SVC", "W3SVC");
                    startICService("Tomcat5", "Tomcat");
                    break;

                case "{A937A2F2-C911-4176-857E-3CCEFDDC8B3C}":

                    LogMessage("NuanceASR install has been detected. Restoring asrservernuanceconfig.xml");

                    // Same restore pattern as the case above: CONFIGFILE names the file, the
                    // _backup copy overwrites it and is deleted once the target exists, then the
                    // service is restarted.
                    szRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Interactive Intelligence\ASRServerNuance";
                    LogMessage("Restoring ASRServerNuanceConfig.xml_backup");
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "CONFIGFILE", @"C:\Program Files\Interactive Intelligence\Resources\ASRServerNuanceConfig.xml");

                    LogMessage("The path being used is: " + szSearchDir);

                    if (File.Exists(szSearchDir + "_backup") == true)
                    {
                        LogMessage("The backup file exists. Moving forward to restoring the backup file.");

                        bool ans = true; 
                        File.Copy(szSearchDir + "_backup", szSearchDir, ans);

                        if (File.Exists(szSearchDir) == true)
                        {
                            LogMessage("The backup copy of ASRServerNuanceConfig.xml has been restored from" + szSearchDir);
                            File.Delete(szSearchDir + "_backup");
                        }
                        else
                        {
                            LogMessage("An error occurred replacing the file from " + szSearchDir);
                        }
                    }
                    else
                    {
                        LogMessage("ASRServerNuanceConfig.xml_backup doesn't exist");
                    }

                    startICService("I3ASRServerNuance", "PELMEDEX Nuance ASR Server");
                    break;

                case "{718CFA07-5CB6-4B29-9D2E-C47D99E733F5}":

                    LogMessage("ASRServerNuanceRecognizer install has been detected. Restoring asrservernuancerecognizerconfig.xml");

                    szRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Interactive Intelligence\ASRServerNuanceRecognizer";
                    LogMessage("Restoring ASRServerNuanceRecognizerConfig.xml_backup");
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "CONFIGFILE", @"C:\Program Files\Interactive Intelligence\Resources\ASRServerNuanceRecognizerConfig.xml");

                    LogMessage("The path being used is: " + szSearchDir);

                    if (File.Exists(szSearchDir + "_backup") == true)
                    {
                        LogMessage("The backup file exists. Moving forward to restoring the backup file.");

                        bool ans = true;
                        File.Copy(szSearchDir + "_backup", szSearchDir, ans);

                        if (File.Exists(szSearchDir) == true)
                        {
                            LogMessage("The backup copy of ASRServerNuanceRecognizerConfig.xml has been restored from" + szSearchDir);
                            File.Delete(szSearchDir + "_backup");
                        }
                        else
                        {
                            LogMessage("An error occurred replacing the file from " + szSearchDir);
                        }
                    }
                    else
                    {
                        LogMessage("ASRServerNuanceRecognizerConfig.xml_backup doesn't exist");
                    }

                    startICService("I3ASRServerNuanceRecognizer", "PELMEDEX Nuance Recognizer Server");
                    break;
                
                // Same restore-and-restart pattern, applied to a config file under the VXMLConfig
                // resources folder.
                case "{12B3825E-8AC7-4C30-A65C-AF710DCB0EED}":

                    LogMessage("VoiceXML_v2 detected. Restoring config_vxi.xml_backup");
                    
                    szRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Interactive Intelligence\VoiceXML\vxiserver";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "CONFIGFILE", @"C:\Program Files\Interactive Intelligence\Resources\VXMLConfig\config_vxi.xml");

                    LogMessage("The path being used is: " + szSearchDir);

                    if (File.Exists(szSearchDir + "_backup") == true)
                    {
                        LogMessage("The backup file exists. Moving forward to restoring the backup file.");

                        bool ans = true;
                        File.Copy(szSearchDir + "_backup", szSearchDir, ans);

                        if (File.Exists(szSearchDir) == true)
                        {
                            LogMessage("the backup copy of config_vxi.xml has been restored from" + szSearchDir);
                            File.Delete(szSearchDir + "_backup");
                        }
                        else
                        {
                            LogMessage("An error occurred replacing the file from " + szSearchDir);
                        }
                    }
                    else
                    {
                        LogMessage("config_vxi.xml_backup doesn't exist");
                    }

                    startICService("VXIServerService", "PELMEDEX VoiceXML Server");
                    break;

                case "{A96007C9-443E-4D1E-91EA-7467A0DDEB89}":
                    LogMessage("IMI Install detected. The IMIServiceU.exe will need to be reinstalled and started");
                    // This case appends the subkey with a leading backslash.
                    szRegistryPath += @"\Interaction Message Indicator";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"C:\Program Files\Interactive Intelligence\Interaction Message Indicator");

                    // Creating the IMIServiceU service
                    Process p5 = new System.Diagnostics.Process();
                    try
                    {
                        p5.StartInfo.FileName = szSearchDir + @"IMIServiceU.exe";
                        // -ia runs first and -s second, each with a seven-second wait, so the
                        // second call starts only after the first ends or times out.
                        p5.StartInfo.Arguments = "-ia";
                        p5.StartInfo.CreateNoWindow = true;
                        LogMessage("Installing = " + szSearchDir + @"IMIServiceU.exe");
                        p5.Start();
                        p5.WaitForExit(7000);
                    }
                    catch
                    {
                        p5.Close();
                    }

                    //Starting the IMIServiceU service to make loading IMI easier in the product
                    Process p6 = new System.Diagnostics.Process();
                    try
                    {
                        p6.StartInfo.FileName = szSearchDir + @"IMIServiceU.exe";
                        // Both calls use the same executable path, so a missing file makes both
                        // start attempts fail silently.
                        p6.StartInfo.Arguments = "-s";
                        p6.StartInfo.CreateNoWindow = true;
                        LogMessage("Starting = " + szSearchDir + @"IMIServiceU.exe");
                        p6.Start();
                        p6.WaitForExit(7000);
                    }
                    catch
                    {
                        p6.Close();
                    }

                    break;
                // Reads the value name ConfigFile in this casing. Registry value names are not
                // case-sensitive, so it matches a value stored as CONFIGFILE as well.
                case "{E1EC9780-B66E-4153-B672-99386414C2A6}":

                    LogMessage("LoquendoASR detected.");
                    szRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Interactive Intelligence\ASRServerLoquendo";
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "ConfigFile", @"C:\Program Files\Interactive Intelligence\Resources\ASRServerLoquendoConfig.xml");

                    LogMessage("Restoring ASRServerLoquendoConfig.xml_backup");
                    LogMessage("The path being used is: " + szSearchDir);

                    if (File.Exists(szSearchDir + "_backup") == true)
                    {
                        LogMessage("The backup file exists. Moving forward to restoring the backup file.");

                        bool ans = true;
                        File.Copy(szSearchDir + "_backup", szSearchDir, ans);

                        if (File.Exists(szSearchDir) == true)
                        {
                            LogMessage("The backup copy of ASRServerLoquendoConfig.xml has been restored from" + szSearchDir);
                            File.Delete(szSearchDir + "_backup");
                        }
                        else
                        {
                            LogMessage("An error occurred replacing the file from " + szSearchDir);
                        }
                    }
                    else
                    {
                        LogMessage("ASRServerLoquendoConfig.xml_backup doesn't exist");
                    }

                    startICService("I3ASRServerLoquendo", "PELMEDEX Loquendo ASR Server");
                    break;

                default:
                    // For codes not listed, InstallDir is read directly under the base path set at
                    // the top.
                    szSearchDir = (string)Registry.GetValue(szRegistryPath, "InstallDir", @"C:\Program Files\Interactive Intelligence\");
                    break;
            }

            LogMessage("Deleting logsnip file and copying from the ION file to the logsnip name.");

            // Both file names are appended directly to szSearchDir, which needs a trailing
            // backslash to form a valid path.
            string szLogSnipPath = szSearchDir + "logsnip.exe";
            string szLogSnipIONPath = szSearchDir + "logsnip-w32r-1-1.exe";

            LogMessage("szLogSnipPath = " + szLogSnipPath);
            LogMessage("szLogSnipIONPath = " + szLogSnipIONPath);
            // Only an existing logsnip.exe is replaced; when it is absent, nothing is copied.
            if (File.Exists(szLogSnipPath) == true)
            {
                // Only IOException is caught here. Others, such as UnauthorizedAccessException,
                // reach the caller.
                try
                {
                    File.Delete(szLogSnipPath);
                    LogMessage("Deleting szLogSnipPath.");
                    File.Copy(szLogSnipIONPath, szLogSnipPath, true);
                    LogMessage("Copying szLogSnipIONPath to szLogSnipPath.");
                }
                catch (System.IO.IOException err)
                {
                    Console.WriteLine(err.Message);
                    LogMessage(err.Message);
                }
            }
        }

        /// <summary>
        /// Repairs an updater product with a full reinstall (REINSTALL=ALL) and the extra property
        /// STARTEDBYEXEORIUPDATE=1. It always uses UI level 99, whatever the job's restrictUI value
        /// was. The result is only logged, with the same success rule as ReinstallProduct, and
        /// nothing is reported to the caller.
        /// </summary>
        private static void ReinstallIUpdate(String szProductCode)
        {
            IntPtr NULL = IntPtr.Zero;
            LogMessage("Not restricting UI.");
            
            // Resets the process-wide UI level, which may differ from the level the main reinstall
            // used.
            MsiInstallUILevel oldInstallLevel = (MsiInstallUILevel)99;
            MsiInterop.MsiSetInternalUI(oldInstallLevel, ref NULL);
            string productArgs = "STARTEDBYEXEORIUPDATE=1 REINSTALL=ALL REINSTALLMODE=amus REBOOT=ReallySuppress";
            LogMessage("Commandline param: " + productArgs);
            
            MsiError result = MsiInterop.MsiConfigureProductEx(szProductCode, MsiInstallLevel.Default, MsiInstallState.Default, productArgs);
            // Zero and reboot-required both count as success; anything else is only logged.
            if ((int)result != 0 && MsiError.SucessRebootRequired != result)
            {
                LogMessage("IUpdate Client Reinstall failed for some reason.");
            }
            else
            {
                LogMessage("IUpdate Reinstall completed successfully.");
            }

        }

        /// <summary>
        /// Makes two independent registry edits under the machine Uninstall key, each in its own
        /// try so the second runs even if the first fails. First it deletes the whole subkey named
        /// nptProductCode followed by -I3. Then it removes the SystemComponent value from the
        /// subkey named productCode. Failures are only logged.
        /// </summary>
        public static void RemoveRegistryAdditionsToI3Products(String productCode, String nptProductCode)
        {
            LogMessage("Entering RemoveRegistryAdditionsToI3Products");
            try
            {
                RegistryPermission regPermissionMachine = new RegistryPermission(RegistryPermissionAccess.AllAccess, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + nptProductCode + @"-I3");
                // DeleteSubKeyTree throws ArgumentException when the key does not exist, and the
                // bare catch below logs that case.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + nptProductCode + @"-I3");
            }
            catch (System.IO.IOException err)
            {
                Console.WriteLine(err.Message);
                LogMessage("Error deleting SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + nptProductCode + "-I3");
                LogMessage(err.Message);
            }
            catch
            {
                // Catches everything that is not an IOException, including a missing key or
                // missing access rights.
                LogMessage("Error deleting SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + nptProductCode + "-I3");
                
            }

            try
            {
                RegistryPermission regPermissionMachine = new RegistryPermission(RegistryPermissionAccess.AllAccess, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + productCode);

                string productRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + productCode;

                // Opened writable (second argument true) because a value is deleted from it. A
                // missing key returns null instead of throwing.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(productRegKey, true))
                {
                    if (key == null)
                    {
                        LogMessage("HKLM\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + productCode + " -- SystemComponent does not exist."); 
                    }
                    else
                    {                               
                        // DeleteValue throws ArgumentException when the value is absent, and the
                        // bare catch logs that as an error.
                        key.DeleteValue("SystemComponent");
                    }
                }
                
            }
            catch (System.IO.IOException err)
            {
                Console.WriteLine(err.Message);
                LogMessage("Error deleting SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + productCode + " -- SystemComponent");
                LogMessage(err.Message);
            }
            catch
            {
                LogMessage("Error deleting SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + productCode + " -- SystemComponent");
                
            }

            LogMessage("Exiting RemoveRegistryAdditionsToI3Products");
        }

        /// <summary>
        /// Decides whether another copy is already running. On Windows it counts processes named
        /// NPTUtility. On Unix, where copies run under Mono may carry the runtime's name, it also
        /// matches mono processes whose /proc command line contains NPTUtility.exe. The count
        /// includes the current process, so only more than one match returns true.
        /// </summary>
        public static bool CheckForRunningNPTUtility()
        {
            LogMessage("Entering CheckForRunningNPTUtility");
            // GetProcessesByName takes the name without the .exe extension.
            Process[] allProcesses = Process.GetProcessesByName(@"NPTUtility");//CLR Process API can search process names!
            // A process that exits, or whose /proc entry cannot be read, throws inside the lambda
            // and is simply not counted.
            if (Environment.OSVersion.Platform == PlatformID.Unix) // Mono names other copies after the runtime (mono-sgen): find them by command line
                allProcesses = Array.FindAll(Process.GetProcesses(), p => { try { return p.ProcessName == "NPTUtility" || p.ProcessName.StartsWith("mono") && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("NPTUtility.exe"); } catch { return false; } });

            // This copy alone gives a length of 1 and false; one more copy gives 2 and true.
            if (1 < allProcesses.Length)
            {
                LogMessage("More than one NPTUtility Process found.  Exiting CheckForRunningNPTUtility");
                return true;
            }
            else
            {
                LogMessage("Process not found.  Exiting CheckForRunningNPTUtility");
                return false;
            }
        }

        /// <summary>
        /// Records one job under a subkey named after oldProductCode, holding the three values that
        /// LaunchNextNPTUtility reads back. CreateSubKey opens an existing subkey, so queueing the
        /// same product twice keeps one entry with the later values. On failure the job is logged
        /// and dropped.
        /// </summary>
        public static void QueueNPTUtility(String oldProductCode, String nptProductCode, String szRestrictUI)
        {
            LogMessage("Entering QueueNPTUtility");

            try
            {
                // The subkey name is the product code itself, so the queue holds at most one job
                // per product.
                string nptUtilityRegistryPath = @"SOFTWARE\Interactive Intelligence\Installed\3.0\nptutility\" + oldProductCode;
                
                // Creates any missing parent keys along the path as well.
                RegistryKey nptUtilityKey = Registry.LocalMachine.CreateSubKey(nptUtilityRegistryPath);
                nptUtilityKey.SetValue("ProductCode", oldProductCode);
                nptUtilityKey.SetValue("NPTProductCode", nptProductCode);
                nptUtilityKey.SetValue("RestrictUI", szRestrictUI);
                nptUtilityKey.Close();
            }
            catch
            {
                LogMessage("Error setting the registry values.  Exiting QueueNPTUtility");
            }

            LogMessage("Exiting QueueNPTUtility");
        }

        /// <summary>
        /// Drains the registry queue. Each pass re-reads the subkey names, so jobs queued while an
        /// earlier job ran are picked up too; passes repeat until one finds no subkey left to try.
        /// A processed subkey is deleted whether its job ran or was skipped for an empty value.
        /// skippedKeys holds names already tried in this drain, and a name stays there only when
        /// handling it threw, so that key is not retried forever.
        /// </summary>
        public static void LaunchNextNPTUtility()
        {
            LogMessage("Entering LaunchNextNPTUtility");

            string tempOldProductCode = ""; 
            string tempNptProductCode = "";
            string tempRestrictUI = "";
                       
            try
            {

                // Read-only handle to the queue root. When the root is absent, OpenSubKey returns
                // null and GetSubKeyNames throws, which the outer catch logs as code -3.
                RegistryKey nptUtilityRegistryKey =  Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Interactive Intelligence\Installed\3.0\nptutility");
                System.Collections.Generic.List<string> skippedKeys = new System.Collections.Generic.List<string>();
                bool foundKey = true;
                // foundKey stays true while a pass tries at least one new subkey. A pass that
                // meets only previously failed names ends the loop.
                while (foundKey)
                {
                foundKey = false;
                // Read fresh on every pass; keys deleted during the previous pass are gone, and
                // newly queued ones appear.
                string[] szKeyNames = nptUtilityRegistryKey.GetSubKeyNames();
                foreach (string szSubKey in szKeyNames)
                {
                    // Names that failed earlier in this drain are skipped for the rest of it.
                    if (skippedKeys.Contains(szSubKey))
                    {
                        continue;
                    }
                    foundKey = true;
                    // Added before any work, so if anything below throws, the name stays listed
                    // and later passes skip it.
                    skippedKeys.Add(szSubKey);
                    try
                    {
                        LogMessage("Found registry subkey: " + szSubKey);
                        using (RegistryKey SubKey = nptUtilityRegistryKey.OpenSubKey(szSubKey, true))
                        {
                                                        
                            // The empty-string default covers a missing value. A value stored with
                            // a non-string type makes the cast throw and lands in the catch below.
                            tempOldProductCode = (string)SubKey.GetValue("ProductCode", "");
                            tempNptProductCode = (string)SubKey.GetValue("NPTProductCode", "");
                            tempRestrictUI = (string)SubKey.GetValue("RestrictUI", "");

                            LogMessage("oldProductCode " + tempOldProductCode + 
                                "  nptProductCode " + tempNptProductCode +
                                "  szRestrictUI" + tempRestrictUI);
                            // If any of the three values is empty, the entry cannot be used; it is
                            // still deleted below.
                            if (tempOldProductCode.CompareTo("") == 0 || tempNptProductCode.CompareTo("") == 0 || tempRestrictUI.CompareTo("") == 0)
                            {
                                LogMessage("Something went wrong in the registry lookup.  We will move to the next key.");
                            }
                            else
                            {
                                // Runs the full job here, including the unbounded installer wait,
                                // so one queued job holds up the rest of the drain.
                                DriveNptFunctionality(tempOldProductCode, tempNptProductCode, tempRestrictUI);
                            }

                            LogMessage("Removing key " + szSubKey); 
                            // The delete goes through Registry.LocalMachine with the full path,
                            // because the parent handle was opened without write access.
                            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Interactive Intelligence\Installed\3.0\nptutility\" + szSubKey);
                            // Removed after a successful delete, so a job queued again under the
                            // same product code during this drain is processed on a later pass.
                            skippedKeys.Remove(szSubKey);
                            
                        }
                    }
                    catch
                    {
                        // A per-key failure: the loop moves to the next subkey, and this name
                        // stays in skippedKeys.
                        LogMessage("Error in LaunchNPTUtility - code = -1.");
                    }

                }
                }
               
            }
            catch
            {
                LogMessage("Error in LaunchNPTUtility - code = -3.");
            }
            LogMessage("Exiting LaunchNextNPTUtility");
        }

        /// <summary>
        /// Appends one line, time plus message, to NPTUtility.log in the user's temp folder,
        /// opening and closing the file on every call. The hh pattern is a 12-hour clock with no AM
        /// or PM, so 01:05:00 may be morning or afternoon. Write failures go to the console and are
        /// swallowed. Creating a missing file happens outside the try, so a failure there reaches
        /// the caller.
        /// </summary>
        public static void LogMessage(string message)
        {       

            DateTime dt = DateTime.Now;
                     
            String tempDirPath = Path.GetTempPath();
            String szLogPath = tempDirPath + "\\NPTUtility.log";

            // The file is created on first use, before the append below.
            if (File.Exists(szLogPath) == false)
            {
                FileStream fs = File.Create(szLogPath);
                fs.Close();
            }

            try
            {
                StreamWriter sw = File.AppendText(szLogPath);
                // Each line is flushed and closed right away, so the log reflects progress even if
                // the process later ends abruptly.
                sw.WriteLine(dt.ToString("hh:mm:ss") + "| " + message);
                sw.Flush();
                sw.Close();    
            }
            catch(Exception err)
            {
                Console.WriteLine(err.Message.ToString());
            }
        }

        /// <summary>
        /// Restarts a service. When its status is Running, it sends a stop and polls the status
        /// once per second, then sends a start however the wait ended. Any other status, including
        /// paused or pending, goes straight to Start. Exceptions from the service calls, such as
        /// for an unknown service name, reach the caller.
        /// </summary>
        public static void startICService(string serviceName, string serviceDisplayName)
        {
            ServiceController serviceTest = new ServiceController();

            serviceTest.ServiceName = serviceName;
            // The status is compared by its enum name as text, such as "Running" or "Stopped".
            string status = serviceTest.Status.ToString();
            int count = 1;

            if (status == "Running")
            {
                LogMessage(serviceDisplayName + " is in a running state. Sending a stop message to the service.");
                serviceTest.Stop();

                // count starts at 1 and the loop runs while it is below 22, so there are at most
                // 21 one-second polls before Start is sent anyway.
                while (status != "Stopped" && count < 22)
                {
                    LogMessage("Waiting for " + serviceDisplayName + " to stop.");
                    // Refresh is needed because ServiceController caches Status; without it, every
                    // poll would return the first value read.
                    serviceTest.Refresh();
                    status = serviceTest.Status.ToString();
                    Thread.Sleep(1000);
                    count += 1;
                    if (count > 21)
                    {
                        LogMessage("Waited 20 seconds for " + serviceDisplayName + " to stop. Exiting wait loop.");
                    }
                }
            }
            else
            {
                LogMessage(serviceDisplayName + " is already in a stopped state.");
            }

            LogMessage("Sending start message to " + serviceDisplayName + ".");
            // Sent even if the stop did not finish. Starting a service that is not stopped throws
            // InvalidOperationException to the caller.
            serviceTest.Start();
        }



    } //end of class





}
