/*
 * Stores workspace and member XML blobs as files in one per-user folder, found under the local
 * application data directory in a subfolder named after the assembly's company attribute. Each
 * public method builds its path through GetLocalPath, which creates the folder when missing. A
 * path is either a caller-supplied file name combined onto the folder, or "<Id>-<Version>.xml"
 * built from a member. Argument guards and path building run before each try block, so their
 * exceptions reach the caller. Read, write and delete failures are traced and reported as a false
 * return.
 */
using System;
using System.IO;
using System.Reflection;

using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Services;

using PELMEDEX.ProcessAutomation.Workspace.Properties;
using PELMEDEX.ProcessAutomation.DataTypes;
// using PELMEDEX.ProcessAutomation.Interface.Interop;  // binds nothing in the tree
using PELMEDEX.Cafe.Interface;
// using PELMEDEX.Windows.Forms.Suite;  // binds nothing in the tree
// using PELMEDEX.ProcessAutomation.Base.Definition;  // binds nothing in the tree
using PELMEDEX.ProcessAutomation.ConfigLayer;
// using PELMEDEX.IceLib.Workgroups;  // binds nothing in the tree
using PELMEDEX.ProcessAutomation.Base;
using System.Windows.Forms;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    #region LocalPersistence class

    class LocalPersistence
    {
        #region Private Members

        /// <summary>
        /// Resolved once, when the class is first used, so the application service must already be
        /// registered by then.
        /// </summary>
        static IApplicationService _ApplicationService = ServicesManager.Get(typeof(IApplicationService), true) as IApplicationService;

        /// <summary>
        /// Stays null until Company is first read; after that it holds the resolved name for the
        /// life of the process.
        /// </summary>
        static string _CompanyName;
        
        /// <summary>
        /// An explicit static constructor makes the static field initializers run exactly at first
        /// access to the class, not at some earlier point the runtime chooses.
        /// </summary>
        static LocalPersistence() {}

        private static string Company
        {
            get
            {
                // Cache the name of the company to reduce expensive reflected calls
                if (_CompanyName == null)
                {
                    object[] attributes = typeof(LocalPersistence).Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
                    // Falls back to the fixed name when the attribute is absent or its Company is
                    // empty; for example Company "" makes IsNullOrEmpty true, so the fallback is
                    // cached.
                    if (attributes != null && attributes.Length > 0  &&  !string.IsNullOrEmpty(((AssemblyCompanyAttribute)attributes[0]).Company))
                    {
                        _CompanyName = ((AssemblyCompanyAttribute)attributes[0]).Company;
                    }
                    else
                    {
                        _CompanyName = "Example Vendor";
                    }
                }
                return _CompanyName;
            }
        }

        /// <summary>
        /// Every file this class touches lives directly in the folder returned here, so workspace
        /// files and member files share one directory.
        /// </summary>
        private static string GetLocalPath()
        {
            string personalFolder = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), Company);
            
            Path.Combine(personalFolder, _ApplicationService.ApplicationInfo.Id);
            
            // Ensure the whole directory tree is there.
            if (!Directory.Exists(personalFolder))
            {
                // CreateDirectory also creates any missing parent folders, so a first run on a
                // clean profile succeeds.
                Directory.CreateDirectory(personalFolder);
            }

            return personalFolder;
        }

        #endregion

        #region Workflow specific methods
        
        /// <summary>
        /// Only the exact Id and Version pair is checked, so a stored file for another version of
        /// the same member counts as absent.
        /// </summary>
        public static bool DoesLocalMemberExist(IWorkspaceMember member)
        {
            GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
            string path = GetLocalMemberPath(member);
            return File.Exists(path);
        }

        public static bool DoesLocalWorkspaceExist(string fileName)
        {
            GuardTrace.ArgumentNotNullOrEmptyString(fileName, "fileName", TraceTopics.Workspace);
            string tempPath = GetLocalPath();
            // Path.Combine returns fileName unchanged when it is a rooted path, so the check then
            // looks at that path and not at the local folder.
            tempPath = Path.Combine(tempPath, fileName);
            return File.Exists(tempPath);
        }

        public static bool LoadLocalMember(IWorkspaceMember member, out byte[] xmlBlob)
        {
            GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
            string path = GetLocalMemberPath(member);
            // Cleared before the try so the out value is defined on every false return, including
            // when the read throws.
            xmlBlob = null;

            try
            {
                // The existence check recomputes the same path internally; a missing file returns
                // false without tracing an exception.
                if (DoesLocalMemberExist(member))
                {
                    TraceTopics.Workspace.status("Loading a process from the local machine with path{}", path);
                    xmlBlob = File.ReadAllBytes(path);
                    return true;
                }
            }
            catch (Exception e) {
                TraceTopics.Workspace.exception(e);
            }
 
            return false;
        }

        public static bool LoadLocalWorkspace(string fileName, out byte[] xmlBlob)
        {
            GuardTrace.ArgumentNotNullOrEmptyString(fileName, "fileName", TraceTopics.Workspace);
            // Same pattern as LoadLocalMember: out value cleared first, existence checked, and
            // read errors such as a locked file traced and turned into false.
            xmlBlob = null;

            string path = GetLocalPath();
            path = Path.Combine(path, fileName);

            try
            {
                if (DoesLocalWorkspaceExist(fileName))
                {
                    TraceTopics.Workspace.status("Loading the users workspace from the local machine.");
                    xmlBlob = File.ReadAllBytes(path);
                    return true;
                }
            }
            catch (Exception e)
            {
                TraceTopics.Workspace.exception(e);
            }

            return false;
        }
        
        public static bool SaveMemberLocally(IWorkspaceMember member, byte[] xmlBlob)
        {
            GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
            GuardTrace.ArgumentNotNull(xmlBlob, "xmlBlob", TraceTopics.Workspace);

            string path = GetLocalMemberPath(member);
            TraceTopics.Workspace.note("Saving member to the following path: {}", path);
            try
            {
                // WriteAllBytes creates the file or overwrites an existing one of the same Id and
                // Version, so saving again replaces the earlier blob.
                File.WriteAllBytes(path, xmlBlob);
            }
            catch (Exception e)
            {
                TraceTopics.Workspace.exception(e);
                TraceTopics.Workspace.error("Failed to save the member on the local machine, all changes were lost.");
                return false;
            }

            return true;
        }

        public static bool DeleteMemberLocally(IWorkspaceMember member)
        {
            GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
            string path = GetLocalMemberPath(member);

            try
            {
                // File.Delete does not throw when the file is missing and the folder exists, which
                // GetLocalPath ensures, so deleting an absent member returns true.
                File.Delete(path);
                return true;
            }
            catch (Exception e)
            {
                TraceTopics.Workspace.exception(e);
            }

            return false;
        }

        public static bool DeleteLocalWorkspace(string fileName)
        {
            GuardTrace.ArgumentNotNullOrEmptyString(fileName, "fileName", TraceTopics.Workspace);
            string path = GetLocalPath();
            path = Path.Combine(path, fileName);
            try
            {
                // As with members, an absent workspace file still gives true; only I/O or
                // permission errors give false.
                File.Delete(path);
                return true;
            }
            catch (Exception e)
            {
                TraceTopics.Workspace.exception(e);
            }

            return false;
        }

        private static string GetLocalMemberPath(IWorkspaceMember member)
        {
            string tempPath = GetLocalPath();
            // For a member with Id 42 and Version 3 the file is "42-3.xml" inside the local
            // folder.
            tempPath = Path.Combine(tempPath, member.Id + "-" + member.Version + ".xml");
            return tempPath;
        }
        
        #endregion
       

        public static bool SaveWorkspaceLocally(byte[] xmlBlob, string fileName, out string localPath)
        {
            GuardTrace.ArgumentNotNull(xmlBlob, "xmlBlob", TraceTopics.Workspace);
            GuardTrace.ArgumentNotNullOrEmptyString(fileName, "fileName", TraceTopics.Workspace);
            
            // localPath is assigned before the write, so the caller receives the target path even
            // when saving fails.
            localPath = GetLocalPath();
            localPath = Path.Combine(localPath, fileName);

            if (xmlBlob != null)
            {
                try
                {
                    File.WriteAllBytes(localPath, xmlBlob);
                }
                catch (Exception e)
                {
                    TraceTopics.Workspace.exception(e);
                    TraceTopics.Workspace.error("Failed to save the workspace on the local machine.");
                    return false;
                }

                return true;
            }

            return false;
        }
 
    }

    #endregion
}
