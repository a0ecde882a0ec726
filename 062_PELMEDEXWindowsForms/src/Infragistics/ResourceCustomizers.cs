using System.Collections;
using System.Globalization;
using System.Resources;
using GridCustomizer = global::Infragistics.Win.UltraWinGrid.Resources.Customizer;

namespace PELMEDEX.Windows.Forms.Infragistics
{
    public static class ResourceCustomizers
    {
        /// <summary>
        /// Hands the component the product's texts (in the current UI language) for its own UI strings, from the table
        /// PELMEDEX.Windows.Forms.Infragistics.&lt;component&gt;.
        /// </summary>
        public static void SetAllCustomizedStrings(InfragisticsComponent component)
        {
            var rm = new ResourceManager(typeof(ResourceCustomizers).Namespace + "." + component, typeof(ResourceCustomizers).Assembly);
            foreach (DictionaryEntry e in rm.GetResourceSet(CultureInfo.CurrentUICulture, true, true))
            {
                switch (component)
                {
                    case InfragisticsComponent.UltraWinGrid:
                        GridCustomizer.SetCustomizedString((string)e.Key, e.Value as string);
                        break;
                }
            }
        }
    }
}
