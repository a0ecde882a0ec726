/*
 * Lets the Windows Forms designer serialize a zalvevikContactItem into code as a call to its
 * parameterless constructor, by reporting and performing conversion to InstanceDescriptor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Zalvevik.PIM
{
   [Browsable(false)]
    public class ContactItemConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor) && value is zalvevikContactItem)
            {
                zalvevikContactItem item = (zalvevikContactItem)value;
                ConstructorInfo ctor = typeof(zalvevikContactItem).GetConstructor(new Type[0]);
                // The descriptor is marked incomplete (false), so the serializer still has to
                // write the item's properties after constructing it; without a public
                // parameterless constructor, control falls through to the base conversion.
                if (ctor != null)
                    return new InstanceDescriptor(ctor, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
