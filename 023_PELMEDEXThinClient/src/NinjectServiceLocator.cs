/*
 * Adapts a Ninject kernel to the service locator and IServiceProvider lookups. Each method asks
 * the kernel for an instance, optionally passing a context variable named "key", constructor
 * arguments, or both. Any exception from the kernel is traced under the Core topic and swallowed.
 * Callers therefore get null, or default(TService), instead of an exception and must check the
 * result.
 */
using System;
using System.Collections;
using Ninject.Core;
using Ninject.Core.Parameters;

namespace PELMEDEX.ThinClient
{
    public class NinjectServiceLocator : IServiceLocator
    {
        private readonly IKernel _Kernel;

        public NinjectServiceLocator(IKernel kernel)
        {
            // A null kernel is rejected here, so the lookup methods never need to check it.
            Guard.ArgumentNotNull(kernel, "kernel");

            _Kernel = kernel;
        }

        #region IServiceProvider

        public object GetService(Type serviceType)
        {
            object service = null;

            try
            {
                service = _Kernel.Get(serviceType);
            }
            catch (Exception e)
            {
                TraceTopics.Core.exception(e, "Error retrieving service from Ninject Kernel");
            }

            return service;
        }

        #endregion IServiceProvider

        #region IServiceLocator

        public TService GetInstance<TService>()
        {
            // default(TService) is null for reference types but a zero value for value types,
            // which a caller cannot tell apart from a resolved instance.
            TService service = default(TService);

            try
            {
                service = _Kernel.Get<TService>();
            }
            catch (Exception e)
            {
                TraceTopics.Core.exception(e, "Error retrieving service from Ninject Kernel");
            }

            return service;
        }


        public TService GetInstance<TService>(IDictionary arguments)
        {
            TService service = default(TService);

            try
            {
                service = _Kernel.Get<TService>(Ninject.Core.Parameters.With.Parameters.ConstructorArguments(arguments));
            }
            catch (Exception e)
            {
                TraceTopics.Core.exception(e, "Error retrieving service from Ninject Kernel");
            }

            return service;
        }

        public TService GetInstance<TService>(string key)
        {
            TService service = default(TService);

            try
            {
                // The key reaches the kernel only as a context variable named "key". It selects a
                // binding only where a binding condition reads that variable.
                service = _Kernel.Get<TService>(Ninject.Core.Parameters.With.Parameters.ContextVariable("key", key));
            }
            catch (Exception e)
            {
                TraceTopics.Core.exception(e, "Error retrieving service from Ninject Kernel");
            }

            return service;
        }

        public TService GetInstance<TService>(string key, IDictionary arguments)
        {
            TService service = default(TService);

            try
            {
                // Passes both the key context variable and the constructor arguments in one
                // parameter chain.
                service = _Kernel.Get<TService>(Ninject.Core.Parameters.With.Parameters.ContextVariable("key", key).ConstructorArguments(arguments));
            }
            catch (Exception e)
            {
                TraceTopics.Core.exception(e, "Error retrieving service from Ninject Kernel");
            }

            return service;
        }

        #endregion
    }
}
