// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the tracker's lookup lists (types of individuals, organizations,
// addresses and interaction addresses, titles, custom attribute types), read from the stand-in server's tracker records.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Tracker
{
    public class TrackerAdmin
    {
        private readonly Session m_Session;

        public TrackerAdmin(Session session)
        {
            if (session == null) throw new ArgumentNullException("session");
            m_Session = session;
            TransactionClient = new TransactionClient(session);
        }

        public TransactionClient TransactionClient { get; private set; }

        private Collection<T> List<T>(string kind) where T : new()
        {
            m_Session.CheckSession();
            return TrackerRecordMapper.ReadAll<T>(StandInServer.Instance.TrackerRecords(kind), "Id");
        }

        public Collection<AddressType> GetAddressTypes() { return List<AddressType>("AddressType"); }
        public Collection<IndividualType> GetIndividualTypes() { return List<IndividualType>("IndividualType"); }
        public Collection<InteractionAddressType> GetInteractionAddressTypes() { return List<InteractionAddressType>("InteractionAddressType"); }
        public Collection<InteractionAddressSubtype> GetInteractionAddressSubtypes() { return List<InteractionAddressSubtype>("InteractionAddressSubtype"); }
        public Collection<OrganizationType> GetOrganizationTypes() { return List<OrganizationType>("OrganizationType"); }
        public Collection<Title> GetTitles() { return List<Title>("Title"); }

        /// <summary>The attribute types that apply to any of the given entities.</summary>
        public Collection<TrackerAttributeType> GetTrackerAttributeTypes(AppliesToTypes appliesTo)
        {
            return new Collection<TrackerAttributeType>(List<TrackerAttributeType>("TrackerAttributeType").Where(t => (t.AppliesTo & appliesTo) != 0).ToList());
        }

        public void GetIndividualTypesAsync(EventHandler<QueryCollectionResultCompletedEventArgs<IndividualType>> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(GetIndividualTypes, (r, e) => completed?.Invoke(this, new QueryCollectionResultCompletedEventArgs<IndividualType>(r, e, false, userState)), userState);
        }
    }
}
