using System;
using System.Collections.Generic;
using System.Reflection;

namespace PELMEDEX.Reflection.InterfacePluginModel
{
    /// <summary>Loads plug-in assemblies and creates one instance of each public class in them that implements T.</summary>
    public class PluginManager<T> where T : class
    {
        private readonly List<Plugin<T>> _Plugins = new List<Plugin<T>>();

        public IList<Plugin<T>> Plugins { get { return _Plugins.AsReadOnly(); } }

        /// <summary>Loads each file; on a failure, <paramref name="onError"/> decides whether to go on with the next file.</summary>
        public void FindPlugins(string[] files, Func<string, Exception, bool> onError)
        {
            foreach (string file in files)
            {
                try
                {
                    Assembly asm = Assembly.LoadFrom(file);
                    List<T> instances = new List<T>();
                    foreach (Type type in asm.GetExportedTypes())
                    {
                        if (type.IsClass && !type.IsAbstract && typeof(T).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                            instances.Add((T)Activator.CreateInstance(type));
                    }
                    if (instances.Count > 0) _Plugins.Add(new Plugin<T>(asm, instances));
                }
                catch (Exception ex)
                {
                    if (onError == null || !onError(file, ex)) return;
                }
            }
        }

        /// <summary>Disposes the instances that are disposable and forgets all plug-ins.</summary>
        public void ClosePlugins()
        {
            foreach (Plugin<T> plugin in _Plugins)
                foreach (T instance in plugin.Instances)
                    (instance as IDisposable)?.Dispose();
            _Plugins.Clear();
        }
    }

    /// <summary>One loaded plug-in assembly and the instances created from it.</summary>
    public class Plugin<T>
    {
        public Plugin(Assembly assembly, IList<T> instances)
        {
            Assembly = assembly;
            Instances = instances;
        }

        public Assembly Assembly { get; private set; }
        public IList<T> Instances { get; private set; }
    }
}
