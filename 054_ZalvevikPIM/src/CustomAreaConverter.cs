/*
 * Lets designer serialization recreate a zalvevikCustomArea. CanConvertTo reports
 * InstanceDescriptor as a supported target, and ConvertTo answers it with a descriptor for the
 * public parameterless constructor. It passes no arguments and flags the description incomplete,
 * so property values are left to the serializer. Other targets and values go to the base
 * TypeConverter.
 */
using System.ComponentModel;

namespace Zalvevik.PIM
{
	[Browsable(false)]
	public class CustomAreaConverter : System.ComponentModel.TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
		{
			if(destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if(destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is zalvevikCustomArea)
			{
				zalvevikCustomArea cColor = (zalvevikCustomArea) value;

				System.Reflection.ConstructorInfo ci = typeof(zalvevikCustomArea).GetConstructor(new System.Type[]{});
				if(ci != null)
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}		
}
