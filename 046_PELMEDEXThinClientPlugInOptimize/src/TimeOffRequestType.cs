namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Kinds of time-off request (CTimeOffRequest.nRequestType): distinct primes, so that a set of kinds travels as
    /// their product (see AgentTORFilterDialog).
    /// </summary>
    public static class TimeOffRequestType
    {
        public const int FullDay = 3;
        public const int Normal = 5;
    }
}
