using PELMEDEX.Cafe.Interface.Services;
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

        /// <summary>Makes the services once; later calls keep them. Each call registers them with the shell (designers look
        /// them up there; the shell drops its services when it closes).</summary>
        public void Initialize()
        {
            lock (this)
            {
                if (_designableObjectService == null)
                {
                    _designableObjectService = new DesignableObjectService();
                }
                ServicesManager.Add<IDesignableObjectService>(_designableObjectService);
            }
        }

        public IDesignableObjectService DesignableObjectService
        {
            get { return _designableObjectService; }
        }
    }
}
