using System;
using Ninject.Core;
using Ninject.Core.Activation;

namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// A Ninject kernel that is able to inject itself. 
    /// This implementation simply returns itself when attempting to resolve IKernel.
    /// </summary>
    public class SelfResolvingStandardKernel : StandardKernel
    {
        /// <summary>
        /// Cached so each resolve compares one Type reference instead of calling typeof every time.
        /// </summary>
        private static readonly Type _IKernelType = typeof (IKernel);

        /// <summary>
        /// Asking for IKernel exactly yields this kernel; every other service goes through the
        /// standard resolution path.
        /// </summary>
        protected override object ResolveInstance(Type service, IContext context, bool isEagerActivation)
        {
            if (service == _IKernelType)
            {
                return this;
            }

            return base.ResolveInstance(service, context, isEagerActivation);
        }
    }
}
