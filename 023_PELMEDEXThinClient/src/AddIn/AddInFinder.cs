using System;
using System.Collections.Generic;
using System.IO;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.Reflection;


namespace PELMEDEX.ThinClient.AddIn
{
    /// <summary>
    /// Handles finding and validating AddIn DLL's
    /// </summary>
    public class AddInFinder : IAddInFinder
    {
        private const string REQUIRED_EXTENSION = ".dll";
        private const string ADDIN_FILE_NAME_RELEASE = "PELMEDEX.InteractionClient.AddIn.dll";
        private const string ADDIN_FILE_NAME_DEBUG = "PELMEDEX.InteractionClient.AddInD.dll";

        private readonly IFileSystem _FileSystem;
        private readonly IAddinValidator _AddinValidator;

        /// <summary>
        /// Initializes a new instance of <see cref="AddInFinder"/>.
        /// </summary>
        /// <param name="fileSystem"></param>
        /// <param name="addinValidator"></param>
        public AddInFinder(IFileSystem fileSystem, IAddinValidator addinValidator)
        {
            _FileSystem = fileSystem;
            _AddinValidator = addinValidator;
        }

        #region IAddInFinder Members

        /// <summary>
        /// Searches a given directory for AddIns.
        /// </summary>
        /// <param name="path">The path to an add-ins directory.</param>
        /// <returns>An array of found AddIn files.</returns>
        public string[] Find(string path)
        {
            TraceTopics.AddIn.status("Finding AddIns in the path {}", path);

            // GetFiles returns an empty list for a missing directory, so a missing AddIns folder
            // yields no add-ins rather than an error.
            List<string> files = new List<string>(_FileSystem.GetFiles(path));

            //Remove any files which aren't dlls
            files.RemoveAll(file =>
            {
                // Extension match ignores case, so "Foo.DLL" is kept.
                bool remove = !String.Equals(REQUIRED_EXTENSION, Path.GetExtension(file), StringComparison.OrdinalIgnoreCase);

                //Remove the default add-in interface assembly
                if (!remove)
                {
                    string fileName = Path.GetFileName(file);
                    // The shared add-in interface assembly lives in the same folder but is not an
                    // add-in, so both its release and its debug names are dropped.
                    remove = (String.Equals(ADDIN_FILE_NAME_RELEASE, fileName, StringComparison.OrdinalIgnoreCase)
                              || String.Equals(ADDIN_FILE_NAME_DEBUG, fileName, StringComparison.OrdinalIgnoreCase));
                }

                if (!remove)
                {
                    // Guards against a file vanishing between listing and validation.
                    remove = !_FileSystem.FileExists(file);
                }

                if (remove) TraceTopics.AddIn.status("Ignoring file found in add-in directory: {}", file);

                return remove;
            });

            string[] validatedFiles = _AddinValidator.Validate(files);

            TraceTopics.AddIn.status("Found {} AddIns to load", validatedFiles.Length);

            //Only enumerate if the trace level check is passed first
            if (TraceTopics.AddIn.should_trace(I3Trace.TraceLevel_Note))
            {
                foreach (string addIn in validatedFiles)
                {
                    TraceTopics.AddIn.note("Found AddIn: {}", addIn);
                }
            }

            return validatedFiles;
        }

        #endregion
    }
}
