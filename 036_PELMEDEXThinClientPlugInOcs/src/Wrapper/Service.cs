/*
 * Wraps a Communicator COM service and exposes the signed-in user's friendly name, sign-in name
 * and status along with the service's identity. Each value is read from the COM object on every
 * access.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    public class Service
    {
        public Service(
            CommunicatorAPI.IMessengerService internalService)
        {
            m_InternalService = internalService;
        }

        internal CommunicatorAPI.IMessengerService InternalService
        {
            get { return m_InternalService; }
        }

        public string MyFriendlyName
        {
            get { return InternalService.MyFriendlyName; }
        }
        public string MySigninName
        {
            get { return InternalService.MySigninName; }
        }
        public ClientStatus MyStatus
        {
            // This is a numeric cast, so ClientStatus must use the client's status numbers.
            get { return (ClientStatus)InternalService.MyStatus; }
        }

        public Guid ServiceID
        {
            // A new Guid is built from the service id each time the property is read.
            get { return new Guid(InternalService.ServiceId); }
        }

        public string ServiceName
        {
            get { return InternalService.ServiceName; }
        }

        private CommunicatorAPI.IMessengerService m_InternalService;
    }
}
