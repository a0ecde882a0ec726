using System;
using System.Collections.Generic;
using System.Reflection;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.Reflection;


namespace PELMEDEX.ThinClient.AddIn
{
    /// <summary>
    /// Validates AddIns prior to loading.
    /// </summary>
    public class AddinValidator : IAddinValidator
    {
        private static readonly Version EMPTY_VERSION = new Version();

        private readonly Version _version;

        /// <summary>
        /// Initializes a new instance of AddinValidator.
        /// </summary>
        public AddinValidator()
        {
            //Get the current asm AddIn version
            _version = GetCurrentVersion();
        }

        #region IAddinValidator Members

        /// <summary>
        /// Determines if validation should occur or not based on that results of GetCurrentVersion().
        /// </summary>
        /// <returns>True if validation should occur, otherwise false.</returns>
        public bool IsValidationRequired()
        {
            // Version uses value equality, so an interface assembly without the attribute (0.0)
            // switches validation off and every add-in is accepted.
            return _version != EMPTY_VERSION;
        }

        /// <summary>
        /// Validates the assemblies based on the AddInVersionAttribute found on an AddIn assembly.
        /// </summary>
        /// <param name="files">The list of AddIn assemblies to check.</param>
        /// <returns>The validated list of assemblies.</returns>
        public string[] Validate(IList<string> files)
        {
            if (!IsValidationRequired() || files.Count == 0)
            {
                //Just give them what they sent in
                TraceTopics.AddIn.status(
                    "No validation is required (or no files were provided (count={})), returning input list of files", files.Count);
                // Returns a copy so callers cannot change the caller's list through the result.
                return new List<string>(files).ToArray();
            }

            TraceTopics.AddIn.status("Validating AddIn assemblies against AddIn version {}", _version);

            try
            {
                //Spin up a new app domain to handle the loading/inspection of the AddIn itself
                List<string> validated = new List<string>(files);

                // Loading candidates in a separate domain keeps rejected assemblies out of the
                // main domain; unloading it frees them.
                AppDomain domain = AppDomain.CreateDomain("AddInValidationDomain");
                AddInVersionValidator validator = (AddInVersionValidator)domain.CreateInstanceAndUnwrap(
                    typeof(AddInVersionValidator).Assembly.FullName, typeof(AddInVersionValidator).FullName);
                validator.Files = validated.ToArray();
                validator.RequiredVersion = _version;

                // The validator derives from MarshalByRefObject and is created in the new domain, so it
                // runs there and its Files reflects the filtered list afterwards.
                validator.Validate();
                string[] validatedFiles = validator.Files;

                AppDomain.Unload(domain);

                //Use the results of the validation object
                return validatedFiles;
            }
            catch (Exception exc)
            {
                // Any failure here rejects all add-ins rather than loading unchecked ones.
                TraceTopics.Core.exception(exc, "Error validating AddIns! Not loading any of them.");
            }

            return new string[0];
        }

        #endregion

        #region Private

        /// <summary>
        /// Gets the current AddIn version from the add-in interface assembly
        /// </summary>
        /// <returns>The current AddIn version (from the assembly attributes). Otherwise an
        /// empty <see cref="Version"/>.</returns>
        private static Version GetCurrentVersion()
        {
            Assembly asm = Assembly.GetAssembly(typeof(IAddIn));
            AddInVersionAttribute attr = ReflectionUtilities.GetCustomAttribute<AddInVersionAttribute>(asm);

            if (attr != null)
            {
                TraceTopics.AddIn.status("Current PELMEDEX.InteractionClient.AddIn assembly AddInVersion: {}", attr.Version);

                return attr.Version;
            }

            TraceTopics.AddIn.warning("No version found on the PELMEDEX.InteractionClient.AddIn assembly! Unexpected.");

            // An empty version disables validation, see IsValidationRequired.
            return EMPTY_VERSION;
        }

        #endregion

        #region Aggregates

        /// <summary>
        /// A class used to validate that a set of assemblies contain an AddInVersionAttribute on the
        /// assembly. The class is expected to be run from another AppDomain, and must be marked as serializable.
        /// </summary>
        [Serializable]
        internal class AddInVersionValidator : MarshalByRefObject
        {
            private string[] _files;
            private Version _requiredVersion;

            /// <summary>
            /// Gets or sets the collection of files.
            /// </summary>
            public string[] Files
            {
                get { return _files; }
                set { _files = value; }
            }

            /// <summary>
            /// Gets or sets the required version.
            /// </summary>
            public Version RequiredVersion
            {
                get { return _requiredVersion; }
                set { _requiredVersion = value; }
            }

            /// <summary>
            /// Initializes a new instance of AddInVersionValidator.
            /// </summary>
            public AddInVersionValidator()
            {
                _files = new string[0];
                _requiredVersion = new Version();
            }

            /// <summary>
            /// Initializes a new instance of AddInVersionValidator
            /// </summary>
            /// <param name="files"></param>
            /// <param name="requiredVersion"></param>
            public AddInVersionValidator(string[] files, Version requiredVersion)
            {
                _files = files;
                _requiredVersion = requiredVersion;
            }

            /// <summary>
            /// Handles checking the AddInVersionAttribute voodoo.
            /// </summary>
            public void Validate()
            {
                List<string> files = new List<string>(_files);

                files.RemoveAll(file =>
                {
                    Exception thrownEx = null;
                    try
                    {
                        // Loaded inside the validation domain, so the load ends when that domain
                        // unloads.
                        Assembly asm = Assembly.LoadFrom(file);
                        if (asm == null)
                        {
                            TraceTopics.AddIn.status("Excluding AddIn '{}' because the assembly couldn't be loaded", file);
                            return true;
                        }

                        //Get the AddInVersionAttribute, ignore the AddIn if it's missing
                        AddInVersionAttribute attr = ReflectionUtilities.GetCustomAttribute<AddInVersionAttribute>(asm);
                        if (attr == null)
                        {
                            TraceTopics.AddIn.always(
                                "Excluding AddIn '{}' because it does not contain the AddInVersion assembly attribute!", file);
                            return true;
                        }

                        //Now, if it doesn't match the local one, ignore it as well
                        bool result = attr.Version != _requiredVersion;
                        if (result)
                        {
                            TraceTopics.AddIn.warning(
                                "Excluding AddIn '{}' because the AddInVersion does not match the required value! Found version {}, expected {}",
                                file, attr.Version, _requiredVersion);
                        }

                        return result;
                    }
                    catch (ArgumentNullException argNullExc)
                    {
                        thrownEx = argNullExc;
                    }
                    catch (System.IO.FileNotFoundException notFoundExc)
                    {
                        thrownEx = notFoundExc;
                    }
                    catch (System.IO.FileLoadException fileLoadExc)
                    {
                        thrownEx = fileLoadExc;
                    }
                    catch (BadImageFormatException badImageExc)
                    {
                        thrownEx = badImageExc;
                    }
                    catch (System.Security.SecurityException securityExc)
                    {
                        thrownEx = securityExc;
                    }
                    catch (System.IO.PathTooLongException pathTooLongExc)
                    {
                        thrownEx = pathTooLongExc;
                    }
                    catch (ArgumentException argExc)
                    {
                        thrownEx = argExc;
                    }
                    // Only the listed exception types reach here; any other one escapes RemoveAll
                    // and makes Validate reject every add-in.
                    TraceTopics.AddIn.exception(thrownEx,
                        "Error validating AddIn {}", file);

                    //Don't load this file
                    return true;
                });

                //Remove the unlisted AddIns
                Files = files.ToArray();
            }
        }

        #endregion
    }
}
