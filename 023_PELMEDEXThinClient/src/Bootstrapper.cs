using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.AddIn;
using PELMEDEX.Reflection;
using Ninject.Core;


namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Handles wiring up Dependency-Injection into <see cref="Ninject.Core"/>, loading
    /// <see cref="IModule"/> assemblies and connecting those modules to a central 
    /// <see cref="ServiceLocator"/>.
    /// </summary>
    public static class Bootstrapper
    {
        private static Type _ModuleType = typeof(IModule);
        private static IKernel _Kernel;
        private const string _SearchPattern = "PELMEDEX.ThinClient.*.dll";
        private static Session _Session;

        #region Public

        /// <summary>
        /// Bootstraps the dependency-injection framework (also creates the root <see cref="Session"/> instance).
        /// </summary>
        public static void Bootstrap()
        {
            Bootstrap(null, String.Empty);
        }

        /// <summary>
        /// Bootstraps the dependency-injection framework (also creates the root <see cref="Session"/> instance) and
        /// specifies a custom load path for non-standard deploys (i.e. Unit Tests).
        /// </summary>
        /// <param name="assemblyLoadPath">A custom assembly load path for Modules.</param>
        public static void Bootstrap(string assemblyLoadPath)
        {
            Guard.ArgumentNotNullOrEmptyString(assemblyLoadPath, "assemblyLoadPath");

            Bootstrap(null, assemblyLoadPath);
        }

        /// <summary>
        /// Bootstraps the dependency-injection framework (also creates the root <see cref="Session"/> instance) and
        /// allows additional <see cref="IModule"/> instances to be injected.
        /// </summary>
        /// <param name="modules">An array of additional <see cref="IModule"/> instances to inject.</param>
        public static void Bootstrap(params IModule[] modules)
        {
            Bootstrap(modules, String.Empty);
        }

        /// <summary>
        /// Bootstraps the dependency-injection framework (also creates the root <see cref="Session"/> instance), allows
        /// a custom load location for non-standard deploys (i.e. unit tests) and loads any additional dependencies
        /// via the <paramref name="modules"/> parameter.
        /// </summary>
        /// <param name="modules">Additional <see cref="IModule"/> instances to inject.</param>
        /// <param name="assemblyLoadPath">A custom assembly load path for Modules.</param>
        public static void Bootstrap(IEnumerable<IModule> modules, string assemblyLoadPath)
        {
            TraceTopics.Core.always("Creating the IceLib session");

            // The session is created before the kernel so CoreModule can bind it as a constant.
            _Session = new Session();

            TraceTopics.Core.always("IceLib session created");

            TraceTopics.Core.always("Bootstrapping DI");

            //Do bootstrapping
            _Kernel = new SelfResolvingStandardKernel();

            //Allow all classes to use self-binding if not already bound specifically (i.e. bind interface->concrete anyway)
            _Kernel.Options.ImplicitSelfBinding = true;

            NinjectServiceLocator serviceLocator = new NinjectServiceLocator(_Kernel);

            //Bind the core Session class into the kernel
            List<IModule> moduleList = (modules != null) ? new List<IModule>(modules) : new List<IModule>();

            // CoreModule is added last, after any caller-supplied modules.
            moduleList.Add(new CoreModule(serviceLocator, _Session));

            _Kernel.Load(moduleList);

            // Must be set before module discovery, which reads the kernel back through
            // ServiceLocator.Current.
            ServiceLocator.Initialize(serviceLocator);

            //Ensure resolver construction
            _Kernel.Get<AddInAssemblyResolver>();

            //Finally, load and install any modules found in any assemblies
            DiscoverAssemblies(assemblyLoadPath);

            TraceTopics.Core.always("DI Bootstrapped");
        }

        #endregion

        #region Private

        /// <summary>
        /// Enumerates all assemblies in the custom load path, or else the install directory, which
        /// match the <see cref="_SearchPattern"/> filter. Any found assemblies are loaded and enumerated to add
        /// any <see cref="IModule"/> instances found to the kernel.
        /// </summary>
        /// <param name="assemblyLoadPath">A custom assembly load path for Modules.</param>
        private static void DiscoverAssemblies(string assemblyLoadPath)
        {
            IFileSystem fileSystem = new FileSystem();

            bool debugVersion = CoreUtilities.IsDebugVersion;
            // Debug builds take only files ending in "D.dll", release builds only those not ending
            // so; "Foo.D.dll" counts as debug.
            string expression = debugVersion ? ".*D\\.dll$" : ".*[^D]\\.dll$";

            Regex matcher = new Regex(expression, RegexOptions.Compiled | RegexOptions.CultureInvariant);

            //Load assemblies
            string searchPath = assemblyLoadPath;
            // An empty load path falls back to the install directory, which forces the
            // configuration singleton to be built here.
            if (String.IsNullOrEmpty(searchPath)) searchPath = _Kernel.Get<IApplicationConfiguration>().InstallDirectory;
            if (!fileSystem.DirectoryExists(searchPath))
            {
                TraceTopics.Core.error("The install directory doesn't exist! Path: {}", searchPath);
                return;
            }

            //Now, let's load some assemblies given the install directory
            List<string> files = new List<string>(fileSystem.GetFiles(searchPath, _SearchPattern));

            //Trim out all non-matching assemblies (i.e. dev vs. retail assemblies)
            files.RemoveAll(
                file =>
                {
                    string fileName = Path.GetFileName(file);

                    // Regex is case-sensitive, so a lowercase "d.dll" counts as release.
                    return !matcher.IsMatch(fileName);
                }
            );

            TraceTopics.Core.status("Auto-discovered {} assemblies in {}, using the pattern {}",
                files.Count, searchPath, _SearchPattern);

            foreach (string file in files)
            {
                try
                {
                    TraceTopics.Core.status("Attempting to load assembly {}", file);

                    // GetFiles already returns full paths; Combine keeps a rooted second part, so
                    // the path stays the same.
                    Assembly assembly = Assembly.LoadFrom(Path.Combine(searchPath, file));

                    LoadModulesFromAssembly(assembly);
                }
                catch (ArgumentNullException argNullExc)
                {
                    TraceTopics.Core.status("Error loading assembly {}: {}", file, argNullExc);
                }
                catch (FileNotFoundException fileNotFoundExc)
                {
                    TraceTopics.Core.status("Error loading assembly {}: {}", file, fileNotFoundExc);
                }
                catch (FileLoadException fileLoadExc)
                {
                    TraceTopics.Core.status("Error loading assembly {}: {}", file, fileLoadExc);
                }
                catch (BadImageFormatException badImageExc)
                {
                    TraceTopics.Core.status("Error loading assembly {}: {}", file, badImageExc);
                }
                catch (System.Security.SecurityException securityExc)
                {
                    TraceTopics.Core.status("Error loading assembly {}: {}", file, securityExc);
                }
                catch (ArgumentException argumentExc)
                {
                    TraceTopics.Core.status("Error loading assembly {}: {}", file, argumentExc);
                }
                catch (PathTooLongException pathTooLongExc)
                {
                    TraceTopics.Core.status("Error loading assembly {}: {}", file, pathTooLongExc);
                }
            }
        }

        /// <summary>
        /// Loads all <see cref="IModule"/> instances found in the provided <see cref="Assembly"/>,
        /// assuming all have default constructors.
        /// </summary>
        /// <param name="assembly">The assembly to enumerate.</param>
        private static void LoadModulesFromAssembly(Assembly assembly)
        {
            IList<IModule> modules = GetModulesFromAssembly(assembly);

            if (modules.Count > 0)
            {
                TraceTopics.Core.status("{} modules found from assembly {}, loading into the kernel", modules.Count, assembly.FullName);

                IKernel kernel = ServiceLocator.Current.GetInstance<IKernel>();

                // Modules are added to the same kernel after the core bindings.
                kernel.Load(modules);
            }
            else
            {
                TraceTopics.Core.verbose("No modules found in assembly {}", assembly.FullName);
            }
        }

        /// <summary>
        /// Gets a list of <see cref="IModule"/> instances found in the provided <see cref="Assembly"/>.
        /// </summary>
        /// <param name="assembly">The assembly to enumerate.</param>
        /// <returns>An list of <see cref="IModule"/> instances.</returns>
        /// <remarks>
        /// This method assumes all <see cref="IModule"/> instances have a default constructor and will ignore any
        /// <see cref="IModule"/> instances without a default ctor.
        /// </remarks>
        private static IList<IModule> GetModulesFromAssembly(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, "assembly");

            List<IModule> list = new List<IModule>();

            // Only public types are scanned, so internal modules are never found.
            Type[] types = assembly.GetExportedTypes();

            foreach (Type type in types)
            {
                // Abstract types and interfaces are excluded by this test.
                if (_ModuleType.IsAssignableFrom(type) && !type.IsAbstract)
                {
                    ConstructorInfo ci = type.GetConstructor(Type.EmptyTypes);

                    if (ci == null)
                    {
                        TraceTopics.Core.status("No default constructor found for module {}, skipping", type.FullName);
                        continue;
                    }

                    //Create a cached c'tor
                    Instantiator instantiator = DynamicMethodCompiler.NewInstantiator(type);

                    //Invoke the c'tor and add it to the stack
                    IModule module = instantiator(null) as IModule;
                    if (module != null)
                    {
                        list.Add(module);
                    }
                }
            }

            return list;
        }

        #endregion
    }
}
