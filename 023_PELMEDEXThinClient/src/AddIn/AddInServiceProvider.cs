using System;


namespace PELMEDEX.ThinClient.AddIn
{
    /// <summary>
    /// Provides a whitelisted list of services that an AddIn could request.
    /// </summary>
    public class AddInServiceProvider : IServiceProvider
    {
        private readonly IServiceLocator _serviceLocator;
        private readonly ITypeFilter _typeFilter;

        /// <summary>
        /// Initializes a new instance of AddInServiceProvider.
        /// </summary>
        /// <param name="serviceLocator">An instance of the main application <see cref="IServiceLocator"/>.</param>
        /// <param name="typeFilter">An instance of <see cref="ITypeFilter"/> used to identify allowed types.</param>
        public AddInServiceProvider(IServiceLocator serviceLocator, ITypeFilter typeFilter)
        {
            Guard.ArgumentNotNull(serviceLocator, "serviceLocator");
            Guard.ArgumentNotNull(typeFilter, "typeFilter");

            _serviceLocator = serviceLocator;
            _typeFilter = typeFilter;
        }

        #region IServiceProvider Members

        /// <summary>
        /// Returns a service of the provided type, if one is found in the underlying <see cref="IServiceLocator"/>.
        /// </summary>
        /// <param name="serviceType">The type of service desired.</param>
        /// <returns>An instance of the requested type, otherwise null.</returns>
        public object GetService(Type serviceType)
        {
            // Requests pass through the type filter so add-ins reach only allowed services of the
            // main locator.
            if (IsAllowed(serviceType))
                return _serviceLocator.GetService(serviceType);

            TraceTopics.AddIn.always("An AddIn requested a type ({}) that was not allowed", serviceType);

            // Denied or null types give null rather than throwing; add-ins must check the result.
            return null;
        }

        #endregion

        #region Private

        private bool IsAllowed(Type type)
        {
            // A null type is refused here before the filter is asked.
            if (type == null)
                return false;

            return _typeFilter.Allow(type);
        }

        #endregion
    }
}
