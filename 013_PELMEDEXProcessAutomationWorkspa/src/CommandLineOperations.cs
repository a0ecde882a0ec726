/*
 * Handles the "import" and "exit" command-line arguments. Each comma-separated file name is
 * imported, every member it yields is published and then disposed, and failures are collected per
 * file. The number of published members is printed. Any failed files are reported on the console
 * and, unless "exit" was also given, in a message box. The out parameters tell the caller whether
 * to quit and with which code.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Services;

using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Workspace.Properties;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    static class CommandLineOperations
    {
        /// <summary>
        /// Both services are resolved once, on first use of the class, and shared by every call.
        /// </summary>
        static IProcessAutomationService _pas = ServicesManager.Get(typeof(IProcessAutomationService), true) as IProcessAutomationService;
        static ICommandLineService _cls = ServicesManager.Get(typeof(ICommandLineService), true) as ICommandLineService;

        public static void ProcessCommandLine(out bool exit, out int exitCode)
        {
            exit = false;
            exitCode = 0;

            int importCount = 0;

            if (_cls.ContainsArgument("import"))
            {
                string filenames = _cls.GetArgument("import");

                if (!string.IsNullOrEmpty(filenames))
                {
                    // For example, "a.paa, b.paa" splits into "a.paa" and " b.paa", and the trim
                    // below turns these into two names; empty entries, as in "a.paa,,b.paa", are
                    // skipped.
                    string[] array = filenames.Split(',');

                    List<string> errors = new List<string>();

                    foreach (string filename in array)
                    {
                        string f = filename.Trim();
                        if (!string.IsNullOrEmpty(f))
                        {
                            try
                            {
                                List<IWorkspaceMember> list;
                                if (ExportImport.ImportPAA(f, out list))
                                {
                                    foreach (IWorkspaceMember w in list)
                                    {
                                        // A file is listed in errors once even if several of its
                                        // members fail to publish; importCount counts members, not
                                        // files, so one file with three published members adds
                                        // three.
                                        if (!((WorkspaceMember)w).Publish())
                                        {
                                            if (!errors.Contains(f))
                                            {
                                                errors.Add(f);
                                            }
                                        }
                                        else
                                        {
                                            importCount++;
                                        }
                                        // Each member is disposed after its publish attempt
                                        // whether or not it succeeded; a disposal exception is
                                        // only traced, so the remaining members are still
                                        // processed.
                                        try
                                        {
                                            ((WorkspaceMember)w).Dispose();
                                        }
                                        catch (Exception e)
                                        {
                                            TraceTopics.Workspace.exception(e, "Error disposing {}", f);
                                        }
                                    }
                                }
                                else
                                {
                                    errors.Add(f);
                                }
                            }
                            catch (Exception e)
                            {
                                // An exception from importing or publishing marks the file as
                                // failed and moves on to the next name.
                                TraceTopics.Workspace.exception(e, "failed to load {}", f);
                                errors.Add(f);
                            }
                        }
                    }

                    try
                    {
                        // Console write failures are traced rather than thrown, so a failing
                        // console write cannot stop the error report that follows.
                        Console.WriteLine(string.Format(Resources.Import_Status, importCount));
                    } catch (IOException e) {
                        TraceTopics.Workspace.exception(e);
                    }

                    if (errors.Count > 0)
                    {
                        // A single failed file gives -1 even when other files imported.
                        exitCode = -1;
                        string s = string.Format(Resources.Error_Importing_Filenames, string.Join("\n", errors.ToArray()));
                        // With "exit" given, the dialog is skipped so the run does not wait on it;
                        // the text still goes to the console below.
                        if (!_cls.ContainsArgument("exit"))
                        {
                            _pas.ShowMessage(null, s, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        try
                        {
                            Console.Write(s);
                        } catch (IOException e) {
                            TraceTopics.Workspace.exception(e);
                        }
                    }
                }
            }

            // "exit" applies whether or not "import" was given or any file failed.
            if (_cls.ContainsArgument("exit"))
            {
                exit = true;
            }
        }
    }
}
