/*
 * Lets the Windows Forms designer serialize a zalvevikDayFormat into code by converting it to an
 * InstanceDescriptor that names its parameterless constructor.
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
    public class DayFormatConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only this destination and value type are handled here; every other pair is passed to
            // the base TypeConverter.
            if (destinationType == typeof(InstanceDescriptor) && value is zalvevikDayFormat)
            {
                zalvevikDayFormat item = (zalvevikDayFormat)value;
                ConstructorInfo ctor = typeof(zalvevikDayFormat).GetConstructor(new Type[0]);
                // GetConstructor with an empty type array finds only a public parameterless
                // instance constructor; with false as isComplete the serializer follows
                // construction with property assignments.
                if (ctor != null)
                    return new InstanceDescriptor(ctor, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
