/*
 * The phone kinds are numbered 0 to 3, and All is -1, outside that range.
 */
namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    using System;

	[Serializable]
    public enum PhoneType
    {
        All = -1,

        Home = 0x00000000,

        Work = 0x00000001,

        Mobile = 0x00000002,

        Custom = 0x00000003,
    }
}
