using System;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX;


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Holds data about whether an interaction resolution was actually completed.
    /// That is, as aposed to the user cancelling the Quick Add form.
    /// </summary>
    public class ResolutionCompletedEventArgs
        : EventArgs
    {
        #region Private Fields

        private long _InteractionId;
        private Individual _Individual;

        #endregion

        #region Constructors

        /// <summary>
        /// The interaction id is not checked; only the individual must be non-null.
        /// </summary>
        public ResolutionCompletedEventArgs(long interactionId, Individual individual)
        {
            // An individual is required so handlers can rely on it without null checks.
            Guard.ArgumentNotNull(individual, "individual");

            _InteractionId = interactionId;
            _Individual = individual;
        }

        #endregion

        #region Public Properties

        public long InteractionId
        {
            get { return _InteractionId; }
        }

        public Individual Individual
        {
            get { return _Individual; }
        }

        #endregion
    }
}
