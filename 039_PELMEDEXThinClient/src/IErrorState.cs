namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Interface used to retrieve error state
    /// </summary>
    public interface IErrorState
    {
        /// <summary>
        /// Retrieve the last error from the object implementing this interface
        /// </summary>
        /// <returns>The last error code</returns>
        int GetLastError();

        /// <summary>
        /// Retrieve the last error text from the object implementing this interface
        /// </summary>
        /// <returns>The last error text</returns>
        string GetLastErrorText();
    }
}
