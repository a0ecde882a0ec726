using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvevik.PIM
{
    /// <summary>
    /// Converter class to determine if PIM items are available for design time.
    /// </summary>
    class zalvevikPIMConverter : ComponentConverter
    {
        /// <summary>
        /// Ties the converter to the zalvevikPIM component type.
        /// </summary>
        public zalvevikPIMConverter(): base( typeof(zalvevikPIM) )
        {
        }

        /// <summary>
        /// Determines if there are properties to be serialized for the control.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            // component has features so return true
            return true;
        }
    }

}
