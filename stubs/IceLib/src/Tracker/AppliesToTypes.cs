// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the tracker entities a custom attribute applies to.
using System;

namespace PELMEDEX.IceLib.Tracker
{
    [Flags]
    public enum AppliesToTypes
    {
        Individual = 1,
        Organization = 2,
        Location = 4,
        Interaction = 8,
        Accounts = 16,
        Attribute = 32,
        Individuals = Individual,
        Organizations = Organization,
        Locations = Location,
        Interactions = Interaction,
        All = Individual | Organization | Location | Interaction | Accounts | Attribute
    }
}
