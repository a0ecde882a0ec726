using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>The designer's process-wide services (one instance): the registry of designable-object kinds.</summary>
    public class ProcessAutomationEnvironment
    {
        private static readonly ProcessAutomationEnvironment _instance = new ProcessAutomationEnvironment();
        private IDesignableObjectService _designableObjectService;

        private ProcessAutomationEnvironment()
        {
        }

        public static ProcessAutomationEnvironment GetInstance()
        {
            return _instance;
        }

        /// <summary>Makes the services once; later calls keep them.</summary>
        public void Initialize()
        {
            lock (this)
            {
                if (_designableObjectService == null)
                {
                    _designableObjectService = new DesignableObjectService();
                }
            }
        }

        public IDesignableObjectService DesignableObjectService
        {
            get { return _designableObjectService; }
        }
    }
}
