// Stand-in for PELMEDEX.Cafe.Interface.Services.ServicesManager of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
using System;
using System.Collections.Generic;

namespace PELMEDEX.Cafe.Interface.Services
{
    /// <summary>
    /// The shell's service registry: one instance per service type, added by the shell and by modules
    /// (ModuleInit.AddServices) and looked up by anyone.
    /// </summary>
    public static class ServicesManager
    {
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public static void Add<T>(T service)
        {
            Add(typeof(T), service);
        }

        public static void Add(Type serviceType, object service)
        {
            lock (_services)
            {
                _services[serviceType] = service;
            }
        }

        public static T Get<T>()
        {
            return (T)Get(typeof(T), false);
        }

        /// <summary>Returns the service; when <paramref name="ensureExists"/> is set, a missing service throws.</summary>
        public static T Get<T>(bool ensureExists)
        {
            return (T)Get(typeof(T), ensureExists);
        }

        public static object Get(Type serviceType)
        {
            return Get(serviceType, false);
        }

        public static object Get(Type serviceType, bool ensureExists)
        {
            object service;
            lock (_services)
            {
                _services.TryGetValue(serviceType, out service);
            }
            if (service == null && ensureExists)
            {
                throw new InvalidOperationException("The service " + serviceType.FullName + " is not registered with the shell.");
            }
            return service;
        }

        /// <summary>Removes every service (the shell does this when it closes).</summary>
        public static void Clear()
        {
            lock (_services)
            {
                _services.Clear();
            }
        }
    }
}
