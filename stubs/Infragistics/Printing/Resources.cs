// Stand-in for the Infragistics controls (Infragistics.Win.Printing): the replaceable texts of the printing controls.

namespace Infragistics.Win.Printing
{
    public static class Resources
    {
        private static readonly Infragistics.Shared.ResourceCustomizer s_Customizer = new Infragistics.Shared.ResourceCustomizer();

        public static Infragistics.Shared.ResourceCustomizer Customizer { get { return s_Customizer; } }
    }
}
