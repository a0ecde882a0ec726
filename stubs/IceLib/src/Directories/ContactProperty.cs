// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactProperty, a contact's fields as flags (an action names the fields it needs).
using System;

namespace PELMEDEX.IceLib.Directories
{
    [Flags]
    public enum ContactProperty
    {
        DisplayName = 1, FirstName = 2, LastName = 4, Company = 8, Fax = 0x10, BusinessPhone = 0x20, BusinessPhone2 = 0x40, DisplayTypeId = 0x80,
        PhoneNumber = 0x100, HomePhone = 0x200, HomePhone2 = 0x400, AssistantPhone = 0x800, Pager = 0x1000, MobilePhone = 0x2000,
        Extension = 0x4000, UserId = 0x8000, BusinessEmail = 0x10000, HomeEmail = 0x20000, Voicemail = 0x40000,
        EnabledStatusUri = 0x80000, CampOnRuleEnabled = 0x100000
    }
}
