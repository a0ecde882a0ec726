using System;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>A service an add-in asked for is not available.</summary>
    [Serializable]
    public class ServiceNotFoundException : Exception
    {
        public ServiceNotFoundException(string serviceName, string message) : base(message) { ServiceName = serviceName; }
        public string ServiceName { get; private set; }
    }
}
