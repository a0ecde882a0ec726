using System;
using System.Collections.Generic;
using System.Data;
using PELMEDEX.InteractionClient.AddIn;


namespace PELMEDEX.ThinClient.AddIn
{
    /// <summary>
    /// Implements <see cref="IScreenPopService"/>.
    /// </summary>
    public class ScreenPopService : IScreenPopService
    {
        private readonly Dictionary<string, IScreenPop> _Registry;

        /// <summary>
        /// Initializes a new instance of ScreenPopService.
        /// </summary>
        public ScreenPopService()
        {
            // Names are matched without regard to case, so "Pop" and "pop" count as the same pop
            // for add, remove and lookup.
            _Registry = new Dictionary<string,IScreenPop>(StringComparer.OrdinalIgnoreCase);
        }

        #region IScreenPopService Members

        /// <summary>
        /// Adds the specified <see cref="IScreenPop"/> to the global screen pop registry.
        /// </summary>
        /// <param name="screenPop">An instance of <see cref="IScreenPop"/> to add.</param>
        /// <exception cref="InvalidOperationException">Thrown if the <see cref="IScreenPop.Name"/> property of the <paramref name="screenPop"/> value is not set.</exception>
        /// <exception cref="DuplicateNameException">Thrown if the specified <paramref name="screenPop" /> already exists.</exception>
        public void Add(IScreenPop screenPop)
        {
            using (TraceTopics.AddIn.scope())
            {
                Guard.ArgumentNotNull(screenPop, "screenPop");
                if (String.IsNullOrEmpty(screenPop.Name))
                {
                    throw new InvalidOperationException("A screen pop must provide a name in the IScreenPop.Name property");
                }
                // Checked first so a duplicate gives DuplicateNameException instead of the
                // dictionary's ArgumentException.
                if (_Registry.ContainsKey(screenPop.Name))
                {
                    TraceTopics.AddIn.status("Duplicate screen pop name was attempted to be added: {}", screenPop.Name);
                    throw new DuplicateNameException("The specified screen pop already exists.");
                }

                _Registry.Add(screenPop.Name, screenPop);
            }
        }

        /// <summary>
        /// Removes the specified <see cref="IScreenPop"/> from the global screen pop registry. Only needs to be called
        /// if the screen pop is being removed independent of the lifetime of the application.
        /// </summary>
        /// <param name="screenPop">An instance of <see cref="IScreenPop"/> to remove.</param>
        /// <returns>True if the screen pop was successfully removed, otherwise false.</returns>
        public bool Remove(IScreenPop screenPop)
        {
            using (TraceTopics.AddIn.scope())
            {
                Guard.ArgumentNotNull(screenPop, "screenPop");

                // Removes by name alone, so a different instance with the same name is removed
                // too; a null name throws from the dictionary.
                return _Registry.Remove(screenPop.Name);
            }
        }

        /// <summary>
        /// Gets a screen pop with the specified name from the registry.
        /// </summary>
        /// <param name="name">The name of the screen pop to get.</param>
        /// <returns>The screen pop with the specified name in the global registry or null.</returns>
        public IScreenPop this[string name]
        {
            get
            {
                TraceTopics.AddIn.status("Screen pop requested: {}", name);
                IScreenPop screenPop;
                // A missing name gives null; a null name makes TryGetValue throw.
                _Registry.TryGetValue(name, out screenPop);
                return screenPop;
            }
        }

        #endregion
    }
}
