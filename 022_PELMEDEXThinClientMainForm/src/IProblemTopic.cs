using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// Defines logic to create a "problem topic" text that is emailed 
    /// or pasted when reporting a "contact us" incident.
    /// </summary>
    public interface IProblemTopic
    {
        /// <summary>
        /// Called once by the Desktop to allow one-time initialization the process.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Called by the Desktop when an "incident report" needs to constructed.
        /// </summary>
        /// <param name="incident">The incident that the problem topic should be created for.</param>
        /// <returns>Text that can be "pasted" into an email.</returns>
        string ConstructTopic(Incident incident);
    }
}
