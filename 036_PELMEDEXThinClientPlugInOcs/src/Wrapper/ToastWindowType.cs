/*
 * The kinds of toast window. None is zero, so it is the default value.
 */
namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    using System;

	[Serializable]
    public enum ToastWindowType
    {
        None = 0x00000000,
        InstantMessage = 0x00000001,
        Call = 0x00000002,
		Video = 0x00000003,
        All = 0x00000004,
    }
}
