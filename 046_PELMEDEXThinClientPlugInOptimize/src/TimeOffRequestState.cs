namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// States of a time-off request (CTimeOffRequest.nRequestState). Each is a distinct prime, so that a set of states
    /// travels as their product and a state is in the set when it divides it (see AgentTORFilterDialog).
    /// </summary>
    public static class TimeOffRequestState
    {
        public const int Pending = 3;
        public const int Approved = 5;
        public const int Denied = 7;
        public const int Submitted = 11;
    }
}
