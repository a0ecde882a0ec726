// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what a tracker user does to the tracker records on the stand-in server
// (interactions and their notes; individuals, organizations, locations, their addresses and attributes).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Tracker
{
    public class TrackerUser
    {
        private readonly Session m_Session;

        public TrackerUser(Session session)
        {
            if (session == null) throw new ArgumentNullException("session");
            m_Session = session;
            TransactionClient = new TransactionClient(session);
        }

        public TransactionClient TransactionClient { get; private set; }

        private static StandInServer Server { get { return StandInServer.Instance; } }

        private static string ToInvariantString(long v) { return v.ToString(CultureInfo.InvariantCulture); }

        /// <summary>An interaction and its notes: the viewer's own and everyone's public ones.</summary>
        public InteractionDetails GetInteractionDetails(string interactionId, string individualId)
        {
            m_Session.CheckSession();
            if (Server.TrackerRecord("Interaction", interactionId) == null)
                throw new IceLibException("There is no tracker interaction with id " + interactionId + ".");
            List<AnnotationView> notes = Server.TrackerRecords("Annotation", new Dictionary<string, string> { { "InteractionId", interactionId } })
                .Where(a => ServerData.AttributeValue(a, "IsPrivate") != "true" || ServerData.AttributeValue(a, "IndividualId") == individualId)
                .Select(a => new AnnotationView { AnnotationId = long.Parse(ServerData.AttributeValue(a, "id"), CultureInfo.InvariantCulture), ICUserId = ServerData.AttributeValue(a, "User"),
                    IndividualId = ServerData.AttributeValue(a, "IndividualId"), IsPrivate = ServerData.AttributeValue(a, "IsPrivate") == "true", Text = ServerData.AttributeValue(a, "Text"),
                    Version = int.Parse(ServerData.AttributeValue(a, "Version", "1"), CultureInfo.InvariantCulture) }).ToList();
            return new InteractionDetails { InteractionSegment = new InteractionSegment { Id = interactionId }, AnnotationViews = new ReadOnlyCollection<AnnotationView>(notes) };
        }

        /// <summary>Adds a note to an interaction as the session's user; returns the note's id.</summary>
        public long AddAnnotation(Annotation annotation)
        {
            m_Session.CheckSession();
            if (Server.TrackerRecord("Interaction", annotation.InteractionId) == null)
                throw new IceLibException("There is no tracker interaction with id " + annotation.InteractionId + ".");
            string id = Server.TrackerAdd("Annotation", Fields(annotation));
            annotation.Id = long.Parse(id, CultureInfo.InvariantCulture);
            return annotation.Id.Value;
        }

        public void UpdateAnnotation(Annotation annotation)
        {
            m_Session.CheckSession();
            if (annotation.Id == null || !Server.TrackerUpdate("Annotation", ToInvariantString(annotation.Id.Value), Fields(annotation)))
                throw new IceLibException("There is no note with id " + annotation.Id + ".");
        }

        public void DeleteAnnotation(long annotationId)
        {
            m_Session.CheckSession();
            Server.TrackerDelete("Annotation", new Dictionary<string, string> { { "id", ToInvariantString(annotationId) } });
        }

        // ---- individuals, organizations and locations with their addresses, interaction addresses and attributes

        private string Add(string kind, object o, string idProperty)
        {
            m_Session.CheckSession();
            return Server.TrackerAdd(kind, TrackerRecordMapper.Fields(o, idProperty));
        }

        private void Update(string kind, string id, object o, string idProperty)
        {
            m_Session.CheckSession();
            if (string.IsNullOrEmpty(id) || !Server.TrackerUpdate(kind, id, TrackerRecordMapper.Fields(o, idProperty)))
                throw new IceLibException("There is no tracker " + kind + " with id " + id + ".");
        }

        private void Delete(string kind, string field, string value)
        {
            m_Session.CheckSession();
            Server.TrackerDelete(kind, new Dictionary<string, string> { { field, value } });
        }

        private static ReadOnlyCollection<T> Of<T>(string kind, string field, string id, string idProperty) where T : new()
        {
            return new ReadOnlyCollection<T>(TrackerRecordMapper.ReadAll<T>(Server.TrackerRecords(kind, new Dictionary<string, string> { { field, id } }), idProperty));
        }

        private static T One<T>(string kind, string id, string idProperty) where T : new()
        {
            XElement r = string.IsNullOrEmpty(id) ? null : Server.TrackerRecord(kind, id);
            if (r == null) throw new IceLibException("There is no tracker " + kind + " with id " + id + ".");
            return TrackerRecordMapper.Read<T>(r, idProperty);
        }

        /// <summary>Sets an entity's attribute of one type: replaces its value if it has one.</summary>
        private void AddUpdateAttribute(string entity, TrackerAttribute attribute)
        {
            m_Session.CheckSession();
            string kind = entity + "TrackerAttribute";
            Dictionary<string, string> key = new Dictionary<string, string> { { "TrackerEntityId", attribute.TrackerEntityId },
                { "TrackerAttributeTypeId", Convert.ToString(attribute.TrackerAttributeTypeId, CultureInfo.InvariantCulture) } };
            Server.TrackerDelete(kind, key);
            Server.TrackerAdd(kind, TrackerRecordMapper.Fields(attribute, null));
        }

        private void DeleteAttribute(string entity, string entityId, long attributeTypeId)
        {
            m_Session.CheckSession();
            Server.TrackerDelete(entity + "TrackerAttribute", new Dictionary<string, string> { { "TrackerEntityId", entityId }, { "TrackerAttributeTypeId", ToInvariantString(attributeTypeId) } });
        }

        /// <summary>Removes an entity with its addresses, interaction addresses and attributes.</summary>
        private void DeleteEntity(string kind, string id)
        {
            Delete(kind, "id", id);
            Delete(kind + "Address", kind + "Id", id);
            Delete(kind + "InteractionAddress", kind + "Id", id);
            Delete(kind + "TrackerAttribute", "TrackerEntityId", id);
        }

        public string AddIndividual(Individual individual)
        {
            individual.IndividualId = Add("Individual", individual, "IndividualId");
            return individual.IndividualId;
        }

        public void UpdateIndividual(Individual individual) { Update("Individual", individual.IndividualId, individual, "IndividualId"); }

        /// <summary>Deletes an individual; with deleteChildren also its addresses and attributes (else they stay).</summary>
        public void DeleteIndividualAsync(string individualId, bool deleteChildren, AsyncCompletedEventHandler completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => { if (deleteChildren) DeleteEntity("Individual", individualId); else Delete("Individual", "id", individualId); return true; },
                (r, e) => completed?.Invoke(this, new AsyncCompletedEventArgs(e, false, userState)), userState);
        }

        public long AddIndividualAddress(IndividualAddress address) { return (address.AddressInstanceId = long.Parse(Add("IndividualAddress", address, "AddressInstanceId"))).Value; }
        public void UpdateIndividualAddress(IndividualAddress address) { Update("IndividualAddress", ToInvariantString(address.AddressInstanceId ?? 0), address, "AddressInstanceId"); }
        public void DeleteIndividualAddress(long addressInstanceId) { Delete("IndividualAddress", "id", ToInvariantString(addressInstanceId)); }
        public long AddIndividualInteractionAddress(IndividualInteractionAddress address) { return (address.InteractionAddressInstanceId = long.Parse(Add("IndividualInteractionAddress", address, "InteractionAddressInstanceId"))).Value; }
        public void UpdateIndividualInteractionAddress(IndividualInteractionAddress address) { Update("IndividualInteractionAddress", ToInvariantString(address.InteractionAddressInstanceId ?? 0), address, "InteractionAddressInstanceId"); }
        public void DeleteIndividualInteractionAddress(long interactionAddressInstanceId) { Delete("IndividualInteractionAddress", "id", ToInvariantString(interactionAddressInstanceId)); }
        public void AddUpdateIndividualTrackerAttribute(TrackerAttribute attribute) { AddUpdateAttribute("Individual", attribute); }
        public void DeleteIndividualTrackerAttribute(string individualId, long attributeTypeId) { DeleteAttribute("Individual", individualId, attributeTypeId); }

        public IndividualDetails GetIndividualDetails(string individualId)
        {
            m_Session.CheckSession();
            return new IndividualDetails { Individual = One<Individual>("Individual", individualId, "IndividualId"),
                IndividualAddresses = Of<IndividualAddress>("IndividualAddress", "IndividualId", individualId, "AddressInstanceId"),
                IndividualInteractionAddresses = Of<IndividualInteractionAddress>("IndividualInteractionAddress", "IndividualId", individualId, "InteractionAddressInstanceId"),
                IndividualTrackerAttributeViews = Of<TrackerAttributeView>("IndividualTrackerAttribute", "TrackerEntityId", individualId, null) };
        }

        public void GetIndividualDetailsAsync(string individualId, EventHandler<GetIndividualDetailsCompletedEventArgs> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => GetIndividualDetails(individualId), (r, e) => completed?.Invoke(this, new GetIndividualDetailsCompletedEventArgs(r, e, false, userState)), userState);
        }

        /// <summary>The tracker individual of a server user (the individual whose ICUserId is the user), with its organization and location.</summary>
        public ICUserIndividualInformation GetICUserIndividualInformation(string userId)
        {
            m_Session.CheckSession();
            XElement r = Server.TrackerRecords("Individual", new Dictionary<string, string> { { "ICUserId", userId } }).FirstOrDefault();
            if (r == null) throw new IceLibException("The user " + userId + " has no tracker individual.");
            return new ICUserIndividualInformation { IndividualId = ServerData.AttributeValue(r, "id"), OrganizationId = ServerData.AttributeValue(r, "OrganizationId"), LocationId = ServerData.AttributeValue(r, "LocationId") };
        }

        public void AddOrganizationAsync(Organization organization, EventHandler<NewIdCompletedEventArgs<string>> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => organization.OrganizationId = Add("Organization", organization, "OrganizationId"),
                (r, e) => completed?.Invoke(this, new NewIdCompletedEventArgs<string>(r, e, false, userState)), userState);
        }

        public void UpdateOrganization(Organization organization) { Update("Organization", organization.OrganizationId, organization, "OrganizationId"); }

        /// <summary>Deletes an organization and its own addresses and attributes; its locations go too with deleteLocations,
        /// its individuals with deleteIndividuals (else they stay, without the organization).</summary>
        public void DeleteOrganizationAsync(string organizationId, bool deleteIndividuals, bool deleteLocations, AsyncCompletedEventHandler completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() =>
            {
                foreach (XElement l in Server.TrackerRecords("Location", new Dictionary<string, string> { { "OrganizationId", organizationId } }))
                    if (deleteLocations) DeleteEntity("Location", ServerData.AttributeValue(l, "id"));
                    else Server.TrackerUpdate("Location", ServerData.AttributeValue(l, "id"), new Dictionary<string, string> { { "OrganizationId", string.Empty } });
                foreach (XElement i in Server.TrackerRecords("Individual", new Dictionary<string, string> { { "OrganizationId", organizationId } }))
                    if (deleteIndividuals) DeleteEntity("Individual", ServerData.AttributeValue(i, "id"));
                    else Server.TrackerUpdate("Individual", ServerData.AttributeValue(i, "id"), new Dictionary<string, string> { { "OrganizationId", string.Empty }, { "LocationId", string.Empty } });
                DeleteEntity("Organization", organizationId);
                return true;
            }, (r, e) => completed?.Invoke(this, new AsyncCompletedEventArgs(e, false, userState)), userState);
        }

        public long AddOrganizationAddress(OrganizationAddress address) { return (address.AddressInstanceId = long.Parse(Add("OrganizationAddress", address, "AddressInstanceId"))).Value; }
        public void UpdateOrganizationAddress(OrganizationAddress address) { Update("OrganizationAddress", ToInvariantString(address.AddressInstanceId ?? 0), address, "AddressInstanceId"); }
        public void DeleteOrganizationAddress(long addressInstanceId) { Delete("OrganizationAddress", "id", ToInvariantString(addressInstanceId)); }
        public long AddOrganizationInteractionAddress(OrganizationInteractionAddress address) { return (address.InteractionAddressInstanceId = long.Parse(Add("OrganizationInteractionAddress", address, "InteractionAddressInstanceId"))).Value; }
        public void UpdateOrganizationInteractionAddress(OrganizationInteractionAddress address) { Update("OrganizationInteractionAddress", ToInvariantString(address.InteractionAddressInstanceId ?? 0), address, "InteractionAddressInstanceId"); }
        public void DeleteOrganizationInteractionAddress(long interactionAddressInstanceId) { Delete("OrganizationInteractionAddress", "id", ToInvariantString(interactionAddressInstanceId)); }
        public void AddUpdateOrganizationTrackerAttribute(TrackerAttribute attribute) { AddUpdateAttribute("Organization", attribute); }
        public void DeleteOrganizationTrackerAttribute(string organizationId, long attributeTypeId) { DeleteAttribute("Organization", organizationId, attributeTypeId); }

        public OrganizationDetails GetOrganizationDetails(string organizationId)
        {
            m_Session.CheckSession();
            Collection<LocationView> locations = new Collection<LocationView>();
            foreach (XElement l in Server.TrackerRecords("Location", new Dictionary<string, string> { { "OrganizationId", organizationId } }))
            {
                XElement a = Server.TrackerRecords("LocationAddress", new Dictionary<string, string> { { "LocationId", ServerData.AttributeValue(l, "id") } })
                    .OrderByDescending(x => ServerData.AttributeValue(x, "IsDefault") == "true").FirstOrDefault();
                locations.Add(new LocationView { Id = ServerData.AttributeValue(l, "id"), Name = ServerData.AttributeValue(l, "Name"), City = a == null ? "" : ServerData.AttributeValue(a, "City"),
                    State = a == null ? "" : ServerData.AttributeValue(a, "State"), Country = a == null ? "" : ServerData.AttributeValue(a, "Country") });
            }
            return new OrganizationDetails { Organization = One<Organization>("Organization", organizationId, "OrganizationId"),
                OrganizationAddresses = Of<OrganizationAddress>("OrganizationAddress", "OrganizationId", organizationId, "AddressInstanceId"),
                OrganizationInteractionAddresses = Of<OrganizationInteractionAddress>("OrganizationInteractionAddress", "OrganizationId", organizationId, "InteractionAddressInstanceId"),
                OrganizationTrackerAttributeViews = Of<TrackerAttributeView>("OrganizationTrackerAttribute", "TrackerEntityId", organizationId, null),
                LocationViews = new ReadOnlyCollection<LocationView>(locations) };
        }

        public void GetOrganizationDetailsAsync(string organizationId, EventHandler<GetOrganizationDetailsCompletedEventArgs> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => GetOrganizationDetails(organizationId), (r, e) => completed?.Invoke(this, new GetOrganizationDetailsCompletedEventArgs(r, e, false, userState)), userState);
        }

        public void GetOrganizationByIdAsync(string organizationId, EventHandler<QueryResultCompletedEventArgs<Organization>> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => { m_Session.CheckSession(); return One<Organization>("Organization", organizationId, "OrganizationId"); },
                (r, e) => completed?.Invoke(this, new QueryResultCompletedEventArgs<Organization>(r, e, false, userState)), userState);
        }

        public void AddLocationAsync(Location location, EventHandler<NewIdCompletedEventArgs<string>> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => location.LocationId = Add("Location", location, "LocationId"),
                (r, e) => completed?.Invoke(this, new NewIdCompletedEventArgs<string>(r, e, false, userState)), userState);
        }

        public void UpdateLocation(Location location) { Update("Location", location.LocationId, location, "LocationId"); }

        /// <summary>Deletes a location and its own addresses and attributes; its individuals go too with deleteIndividuals
        /// (else they stay, without the location).</summary>
        public void DeleteLocationAsync(string locationId, bool deleteIndividuals, bool deleteChildren, AsyncCompletedEventHandler completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() =>
            {
                foreach (XElement i in Server.TrackerRecords("Individual", new Dictionary<string, string> { { "LocationId", locationId } }))
                    if (deleteIndividuals) DeleteEntity("Individual", ServerData.AttributeValue(i, "id"));
                    else Server.TrackerUpdate("Individual", ServerData.AttributeValue(i, "id"), new Dictionary<string, string> { { "LocationId", string.Empty } });
                if (deleteChildren) DeleteEntity("Location", locationId); else Delete("Location", "id", locationId);
                return true;
            }, (r, e) => completed?.Invoke(this, new AsyncCompletedEventArgs(e, false, userState)), userState);
        }

        public long AddLocationAddress(LocationAddress address) { return (address.AddressInstanceId = long.Parse(Add("LocationAddress", address, "AddressInstanceId"))).Value; }
        public void UpdateLocationAddress(LocationAddress address) { Update("LocationAddress", ToInvariantString(address.AddressInstanceId ?? 0), address, "AddressInstanceId"); }
        public void DeleteLocationAddress(long addressInstanceId) { Delete("LocationAddress", "id", ToInvariantString(addressInstanceId)); }
        public long AddLocationInteractionAddress(LocationInteractionAddress address) { return (address.InteractionAddressInstanceId = long.Parse(Add("LocationInteractionAddress", address, "InteractionAddressInstanceId"))).Value; }
        public void UpdateLocationInteractionAddress(LocationInteractionAddress address) { Update("LocationInteractionAddress", ToInvariantString(address.InteractionAddressInstanceId ?? 0), address, "InteractionAddressInstanceId"); }
        public void DeleteLocationInteractionAddress(long interactionAddressInstanceId) { Delete("LocationInteractionAddress", "id", ToInvariantString(interactionAddressInstanceId)); }
        public void AddUpdateLocationTrackerAttribute(TrackerAttribute attribute) { AddUpdateAttribute("Location", attribute); }
        public void DeleteLocationTrackerAttribute(string locationId, long attributeTypeId) { DeleteAttribute("Location", locationId, attributeTypeId); }
        public void AddUpdateInteractionTrackerAttribute(TrackerAttribute attribute) { AddUpdateAttribute("Interaction", attribute); }

        public LocationDetails GetLocationDetails(string locationId)
        {
            m_Session.CheckSession();
            return new LocationDetails { Location = One<Location>("Location", locationId, "LocationId"),
                LocationAddresses = Of<LocationAddress>("LocationAddress", "LocationId", locationId, "AddressInstanceId"),
                LocationInteractionAddresses = Of<LocationInteractionAddress>("LocationInteractionAddress", "LocationId", locationId, "InteractionAddressInstanceId"),
                LocationTrackerAttributeViews = Of<TrackerAttributeView>("LocationTrackerAttribute", "TrackerEntityId", locationId, null) };
        }

        public void GetLocationDetailsAsync(string locationId, EventHandler<GetLocationDetailsCompletedEventArgs> completed, object userState)
        {
            TrackerRecordMapper.RunAsync(() => GetLocationDetails(locationId), (r, e) => completed?.Invoke(this, new GetLocationDetailsCompletedEventArgs(r, e, false, userState)), userState);
        }

        private Dictionary<string, string> Fields(Annotation a)
        {
            return new Dictionary<string, string> { { "InteractionId", a.InteractionId }, { "IndividualId", a.IndividualId ?? string.Empty }, { "User", m_Session.UserId },
                { "IsPrivate", a.IsPrivate == true ? "true" : "false" }, { "Text", a.Text ?? string.Empty }, { "Version", a.Version.ToString(CultureInfo.InvariantCulture) } };
        }
    }
}
