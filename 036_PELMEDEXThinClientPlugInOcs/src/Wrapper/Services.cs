/*
 * A list of Service wrappers built once from the client's services collection. Items cannot be
 * removed, and the primary service is available as a separately wrapped object.
 */
using System;
using System.Collections.ObjectModel;


namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    public class Services
        : Collection<Service>
    {
        public Services(
            CommunicatorAPI.IMessengerServices internalServices)
        {
            m_InternalServices = internalServices;
            foreach (CommunicatorAPI.IMessengerService service in internalServices)
            {
                Add(new Service(service));
            }
        }

        internal CommunicatorAPI.IMessengerServices InternalServices
        {
            get { return m_InternalServices; }
        }

        protected override void RemoveItem(int index)
        {
            // Remove and RemoveAt both route here, so removing a service through this list throws
            // InvalidOperationException.
            throw new InvalidOperationException();
        }

        public Service PrimaryService
        {
            // Each read wraps the primary service in a new Service.
            get { return new Service(InternalServices.PrimaryService as CommunicatorAPI.IMessengerService); }
        }


        private CommunicatorAPI.IMessengerServices m_InternalServices;
    }
}
