namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Interface defining the authentication parameters used to log in.
    /// </summary>
    public interface IAuthParameters
    {
        /// <summary>
        /// Set the authentication parameters.
        /// </summary>
        /// <param name="p_Params">The parameters to set.</param>
        /// <returns>True if successful, else false</returns>
        bool SetParameters(System.Collections.IDictionary p_Params);

        /// <summary>
        /// Set the authentication parameters with a challenge.
        /// </summary>
        /// <param name="p_Params">The parameters to set.</param>
        /// <param name="p_Challenge">The challenge.</param>
        /// <returns>True if successful, else false</returns>
        bool SetParameters(System.Collections.IDictionary p_Params, string p_Challenge);

        /// <summary>
        /// Create a copy of these parameters.
        /// </summary>
        /// <returns>The copy.</returns>
        IAuthParameters Clone();
    }
}
