using System;
using System.Reflection;
using PELMEDEX.InteractionClient.AddIn;

namespace PELMEDEX.ThinClient.ScreenPop
{
    /// <summary>
    /// Registers the client's own screen pop implementations with the add-in screen pop registry
    /// (<see cref="IScreenPopService"/>), so that internal pops are found by name like add-in pops.
    /// </summary>
    public static class ScreenPopRegistry
    {
        private static readonly object _Lock = new object();
        private static bool _Initialized;

        /// <summary>
        /// Adds one instance of every public, concrete <see cref="IScreenPop"/> with a default
        /// constructor found in the loaded PELMEDEX.ThinClient assemblies. Runs once per process;
        /// a name already in the registry is left as it is.
        /// </summary>
        public static void Initialize()
        {
            lock (_Lock)
            {
                if (_Initialized)
                {
                    return;
                }
                _Initialized = true;

                IServiceLocator locator = ServiceLocator.Current;
                IScreenPopService service = locator == null ? null : locator.GetInstance<IScreenPopService>();
                if (service == null)
                {
                    TraceTopics.AddIn.warning("ScreenPopRegistry: no screen pop service; internal screen pops are not registered");
                    return;
                }

                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!assembly.GetName().Name.StartsWith("PELMEDEX.ThinClient", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type type in types)
                    {
                        if (type == null || !type.IsPublic || type.IsAbstract || !typeof(IScreenPop).IsAssignableFrom(type)
                            || type.GetConstructor(Type.EmptyTypes) == null)
                        {
                            continue;
                        }
                        IScreenPop pop = (IScreenPop)Activator.CreateInstance(type);
                        if (String.IsNullOrEmpty(pop.Name) || service[pop.Name] != null)
                        {
                            continue;
                        }
                        service.Add(pop);
                        TraceTopics.AddIn.status("ScreenPopRegistry: registered {} ({})", pop.Name, type.FullName);
                    }
                }
            }
        }
    }
}
