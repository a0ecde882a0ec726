// Stand-in for the vendor client SDK (PELMEDEX.IceLib): tracker searches of one session over the stand-in server's tracker
// records; resolving an interaction to a contact is recorded by the stand-in server (later calls from the same number resolve to it).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Tracker
{
    public class TrackerSearch
    {
        private readonly Session m_Session;

        public TrackerSearch(Session session)
        {
            if (session == null) throw new ArgumentNullException("session");
            m_Session = session;
            TransactionClient = new TransactionClient(session);
        }

        public TransactionClient TransactionClient { get; private set; }

        private static StandInServer Server { get { return StandInServer.Instance; } }

        public void ResolveInteractionAsync(InteractionId interactionId, ReverseWhitepagesInfo rwpInfo, bool definitive, AsyncCompletedEventHandler completed, object userState)
        {
            if (interactionId == null) throw new ArgumentNullException("interactionId");
            if (rwpInfo == null) throw new ArgumentNullException("rwpInfo");
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { ResolveInteraction(interactionId, rwpInfo, definitive); }
                catch (Exception e) { error = e; }
                completed?.Invoke(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        public void ResolveInteraction(InteractionId interactionId, ReverseWhitepagesInfo rwpInfo, bool definitive)
        {
            m_Session.CheckSession();
            Server.ResolveInteraction(interactionId.Id, rwpInfo.IndividualInfo.IndividualId, definitive);
        }

        /// <summary>True if the filter's text is empty or starts the value (case-insensitive).</summary>
        private static bool Starts(string filter, string value)
        {
            return string.IsNullOrEmpty(filter) || (value ?? string.Empty).StartsWith(filter.TrimEnd('%', '*'), StringComparison.OrdinalIgnoreCase);
        }

        private static bool Is(XElement r, string name, string missing)
        {
            return string.Equals(ServerData.AttributeValue(r, name, missing), "true", StringComparison.OrdinalIgnoreCase);
        }

        private static bool Wanted(XElement r, ActiveType active)
        {
            return active == ActiveType.Both || Is(r, "IsActive", "true") == (active == ActiveType.Active);
        }

        private static string Name(string kind, string id)
        {
            XElement r = string.IsNullOrEmpty(id) ? null : Server.TrackerRecord(kind, id);
            return r == null ? string.Empty : ServerData.AttributeValue(r, "Name");
        }

        private static IEnumerable<XElement> Of(string kind, string field, string id)
        {
            return Server.TrackerRecords(kind, new Dictionary<string, string> { { field, id } });
        }

        private static bool HasAttribute(string kind, string id, string name, string value)
        {
            if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(value)) return true;
            return Of(kind + "TrackerAttribute", "TrackerEntityId", id).Any(a =>
                (string.IsNullOrEmpty(name) || Server.TrackerRecords("TrackerAttributeType").Any(t => ServerData.AttributeValue(t, "id") == ServerData.AttributeValue(a, "TrackerAttributeTypeId") && Starts(name, ServerData.AttributeValue(t, "Name"))))
                && Starts(value, ServerData.AttributeValue(a, "Value")));
        }

        private static bool HasAddress(string kind, string id, string address, string city, string state, string zip, string country)
        {
            if (new[] { address, city, state, zip, country }.All(string.IsNullOrEmpty)) return true;
            return Of(kind + "Address", kind + "Id", id).Any(a => Starts(address, ServerData.AttributeValue(a, "StreetAddress")) && Starts(city, ServerData.AttributeValue(a, "City"))
                && Starts(state, ServerData.AttributeValue(a, "State")) && Starts(zip, ServerData.AttributeValue(a, "Zip")) && Starts(country, ServerData.AttributeValue(a, "Country")));
        }

        private static bool HasInteractionAddress(string kind, string id, string value)
        {
            return string.IsNullOrEmpty(value) || Of(kind + "InteractionAddress", kind + "Id", id).Any(a => Starts(value, ServerData.AttributeValue(a, "Value")));
        }

        /// <summary>The individuals that match the filter, listed with their organization, location, type and default interaction address.</summary>
        public Collection<IndividualView> SearchIndividuals(SearchIndividualsFilter filter)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            m_Session.CheckSession();
            int limit = TransactionClient.TransactionSettingsGlobalScope.RowLimit;
            Collection<IndividualView> found = new Collection<IndividualView>();
            foreach (XElement r in Server.TrackerRecords("Individual"))
            {
                string id = ServerData.AttributeValue(r, "id");
                string org = Name("Organization", ServerData.AttributeValue(r, "OrganizationId")), loc = Name("Location", ServerData.AttributeValue(r, "LocationId"));
                if (!Starts(filter.FirstName, ServerData.AttributeValue(r, "FirstName")) || !Starts(filter.MiddleName, ServerData.AttributeValue(r, "MiddleName")) || !Starts(filter.LastName, ServerData.AttributeValue(r, "LastName"))
                    || !Starts(filter.Department, ServerData.AttributeValue(r, "Department")) || !Starts(filter.ICUser, ServerData.AttributeValue(r, "ICUserId")) || !Starts(filter.ApplicationId, ServerData.AttributeValue(r, "ApplicationIndividualId"))
                    || !Starts(filter.OrganizationName, org) || !Starts(filter.LocationName, loc) || !Starts(filter.OwnerId, ServerData.AttributeValue(r, "OwnerId"))
                    || (filter.IndividualTypeId.HasValue && ServerData.AttributeValue(r, "IndividualTypeId") != filter.IndividualTypeId.Value.ToString())
                    || (filter.SiteId.HasValue && ServerData.AttributeValue(r, "SiteId") != filter.SiteId.Value.ToString())
                    || !Wanted(r, filter.Active)
                    || filter.Private != PrivateType.Both && Is(r, "IsPrivate", "false") != (filter.Private == PrivateType.Private)
                    || !HasInteractionAddress("Individual", id, filter.InteractionAddress)
                    || !HasAddress("Individual", id, filter.Address, filter.City, filter.StateOrProvince, filter.PostalCode, filter.Country)
                    || !HasAttribute("Individual", id, filter.TrackerAttributeName, filter.TrackerAttributeValue))
                    continue;
                XElement ia = Of("IndividualInteractionAddress", "IndividualId", id).OrderByDescending(a => ServerData.AttributeValue(a, "IsDefault") == "true").FirstOrDefault();
                found.Add(new IndividualView { Id = id, FirstName = ServerData.AttributeValue(r, "FirstName"), LastName = ServerData.AttributeValue(r, "LastName"), OrganizationName = org, LocationName = loc,
                    InteractionAddressValue = ia == null ? string.Empty : ServerData.AttributeValue(ia, "Value"), Type = Name("IndividualType", ServerData.AttributeValue(r, "IndividualTypeId")) });
                if (limit > 0 && found.Count >= limit) break;
            }
            return found;
        }

        /// <summary>The organizations that match the filter, listed with their type and default address.</summary>
        public Collection<OrganizationView> SearchOrganizations(SearchOrganizationsFilter filter)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            m_Session.CheckSession();
            int limit = TransactionClient.TransactionSettingsGlobalScope.RowLimit;
            Collection<OrganizationView> found = new Collection<OrganizationView>();
            foreach (XElement r in Server.TrackerRecords("Organization"))
            {
                string id = ServerData.AttributeValue(r, "id");
                if (!Starts(filter.Name, ServerData.AttributeValue(r, "Name")) || !Starts(filter.ApplicationId, ServerData.AttributeValue(r, "ApplicationOrganizationId"))
                    || (filter.OrganizationTypeId.HasValue && ServerData.AttributeValue(r, "OrganizationTypeId") != filter.OrganizationTypeId.Value.ToString())
                    || !Wanted(r, filter.Active)
                    || !HasInteractionAddress("Organization", id, filter.InteractionAddress)
                    || !HasAddress("Organization", id, filter.Address, filter.City, filter.StateOrProvince, filter.PostalCode, filter.Country)
                    || !HasAttribute("Organization", id, filter.TrackerAttributeName, filter.TrackerAttributeValue))
                    continue;
                XElement a = Of("OrganizationAddress", "OrganizationId", id).OrderByDescending(x => ServerData.AttributeValue(x, "IsDefault") == "true").FirstOrDefault();
                found.Add(new OrganizationView { Id = id, Name = ServerData.AttributeValue(r, "Name"), Type = Name("OrganizationType", ServerData.AttributeValue(r, "OrganizationTypeId")),
                    City = a == null ? string.Empty : ServerData.AttributeValue(a, "City"), State = a == null ? string.Empty : ServerData.AttributeValue(a, "State"), Country = a == null ? string.Empty : ServerData.AttributeValue(a, "Country") });
                if (limit > 0 && found.Count >= limit) break;
            }
            return found;
        }

        /// <summary>The tracker interactions with the given id key (and, if given, that individual as a party).</summary>
        public Collection<InteractionView> SearchInteractions(SearchInteractionsFilter filter)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            m_Session.CheckSession();
            return new Collection<InteractionView>(Server.TrackerRecords("Interaction")
                .Where(i => Starts(filter.InteractionIdKey, ServerData.AttributeValue(i, "id")) && (string.IsNullOrEmpty(filter.IndividualId)
                    || ServerData.AttributeValue(i, "IndividualId") == filter.IndividualId || ServerData.AttributeValue(i, "InternalIndividualId") == filter.IndividualId))
                .Select(i => new InteractionView { Id = ServerData.AttributeValue(i, "id"), InteractionIdKey = ServerData.AttributeValue(i, "id"), IndividualId = ServerData.AttributeValue(i, "IndividualId") }).ToList());
        }

        public void SearchIndividualsAsync(SearchIndividualsFilter filter, EventHandler<QueryCollectionResultCompletedEventArgs<IndividualView>> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => SearchIndividuals(filter), (r, e) => completed?.Invoke(this, new QueryCollectionResultCompletedEventArgs<IndividualView>(r, e, false, userState)), userState);
        }

        public void SearchOrganizationsAsync(SearchOrganizationsFilter filter, EventHandler<QueryCollectionResultCompletedEventArgs<OrganizationView>> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => SearchOrganizations(filter), (r, e) => completed?.Invoke(this, new QueryCollectionResultCompletedEventArgs<OrganizationView>(r, e, false, userState)), userState);
        }
    }
}
