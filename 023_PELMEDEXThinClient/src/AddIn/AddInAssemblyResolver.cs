using System;
using System.IO;
using System.Reflection;
using System.Security;


namespace PELMEDEX.ThinClient.AddIn
{
    /// <summary>
    /// A class to help resolving AddIn assembly references.
    /// </summary>
    public class AddInAssemblyResolver
    {
        private readonly IApplicationConfiguration _AppConfig;

        /// <summary>
        /// Initializes a new instance of AddInAssemblyResolver.
        /// </summary>
        /// <param name="appConfig">An <see cref="IApplicationConfiguration"/> to call into to for install settings.</param>
        public AddInAssemblyResolver(IApplicationConfiguration appConfig)
        {
            Guard.ArgumentNotNull(appConfig, "appConfig");

            _AppConfig = appConfig;

            //Bind into the AppDomain event required to resolve assemblies
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        #region AppDomain Handlers

        /// <summary>
        /// Fired during the AssemblyResolve event of the AppDomain.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="ResolveEventArgs"/> instance containing the event data.</param>
        /// <returns>The resolved <see cref="Assembly"/>, otherwise null.</returns>
        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Runs for every failed bind in the AppDomain, not only add-ins, so each lookup is
            // retried against the AddIns folder under the install directory.
            try
            {
                //Get assembly name and path
                AssemblyName assemblyName = new AssemblyName(args.Name);
                // Only the simple name is used; version, culture and public key token in the
                // requested name are ignored, so whatever file of that name sits in AddIns is
                // returned.
                string assemblyFileName = assemblyName.Name + ".dll";
                string assemblyPath = Path.Combine(_AppConfig.InstallDirectory, "AddIns");
                string assemblyFullPath = Path.Combine(assemblyPath, assemblyFileName);

                TraceTopics.AddIn.status("Attempting to resolve assembly: {}", assemblyFullPath);
                
                // LoadFrom uses the load-from context, so further dependencies of this assembly
                // come back through this handler.
                return Assembly.LoadFrom(assemblyFullPath);
            }
            catch (ArgumentNullException argNullExc)
            {
                TraceTopics.AddIn.exception(argNullExc);
            }
            catch (FileNotFoundException notFoundExc)
            {
                TraceTopics.AddIn.status("Unable to resolve assembly. FileName: {}\n\nMessage: {}\n\n",
                    notFoundExc.FileName, notFoundExc.Message);
            }
            catch (FileLoadException fileLoadExc)
            {
                TraceTopics.AddIn.status("Unable to load assembly. FileName: {}\n\nMessage: {}\n\n",
                    fileLoadExc.FileName, fileLoadExc.Message);
            }
            catch (BadImageFormatException badImageExc)
            {
                TraceTopics.AddIn.exception(badImageExc);
            }
            catch (SecurityException securityException)
            {
                TraceTopics.AddIn.exception(securityException);
            }
            catch (ArgumentException argumentException)
            {
                TraceTopics.AddIn.exception(argumentException);
            }
            catch (PathTooLongException pathTooLongException)
            {
                TraceTopics.AddIn.exception(pathTooLongException);
            }

            // Returning null lets the runtime go on to other resolvers or raise its own load
            // failure; no exception escapes the handler.
            return null;
        }

        #endregion
    }
}
