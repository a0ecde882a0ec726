namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Provides locator services for the application and framework.
    /// </summary>
    public static class ServiceLocator
    {
        /// <summary>
        /// Null until Initialize runs, so Current returns null before startup configures it.
        /// </summary>
        private static IServiceLocator _ServiceLocator;

        /// <summary>
        /// Configures the <see cref="ServiceLocator"/>.
        /// This method typically should only be called once at application startup.
        /// </summary>
        /// <param name="serviceLocator">The service locator instance to use.</param>
        public static void Initialize(IServiceLocator serviceLocator)
        {
            // Overwrites any earlier locator with no check, and null is accepted.
            _ServiceLocator = serviceLocator;
        }

        /// <summary>
        /// The current configured service locator.
        /// </summary>
        public static IServiceLocator Current
        {
            get
            {
                return _ServiceLocator;
            }
        }
    }
}
