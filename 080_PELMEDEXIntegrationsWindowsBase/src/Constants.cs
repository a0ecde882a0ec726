using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>Constants the integrations share.</summary>
    public static class Constants
    {
        /// <summary>The client's phone icon (the dial action's).</summary>
        public const eActnType ICIconPhone = eActnType.eDial;
    }
}
