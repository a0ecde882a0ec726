// Stand-in for the third-party Zalvevik core library: lets the form designer write an appointment item into generated
// code as a call to its parameterless constructor (its properties are then written one by one).
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Zalvevik.Conversion
{
    public class AppointmentItemConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor)) return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The item class lives in Zalvevik.PIM, which builds on this library: it is found from the value itself.
            if (destinationType == typeof(InstanceDescriptor) && value != null)
            {
                ConstructorInfo ctor = value.GetType().GetConstructor(Type.EmptyTypes);
                if (ctor != null) return new InstanceDescriptor(ctor, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
