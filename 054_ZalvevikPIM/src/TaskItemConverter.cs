/*
 * Lets designer code serialization recreate a zalvevikTaskItem by emitting a call to its
 * parameterless constructor, and hands every other conversion to the base TypeConverter.
 */
using System;

namespace Zalvevik.PIM
{
	[System.ComponentModel.Browsable( false )]
	public class TaskItemConverter : System.ComponentModel.TypeConverter
	{
		public TaskItemConverter( )
		{
		}

		public override bool CanConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType )
		{
			// Reporting InstanceDescriptor support is what leads the designer to call ConvertTo
			// below for this target type.
			if( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
				return true;

			return base.CanConvertTo( context, destinationType );
		}

		public override object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType )
		{
			if( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) && value is zalvevikTaskItem )
			{
				System.Reflection.ConstructorInfo ctor = typeof( zalvevikTaskItem ).GetConstructor( new System.Type[ 0 ] );
				if( ctor != null )
				{
					// Passing false marks the descriptor as incomplete, so the serializer goes on
					// to write the item's properties after the constructor call.
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor( ctor, null, false );
				}
			}

			return base.ConvertTo( context, culture, value, destinationType );
		}
	}
}
