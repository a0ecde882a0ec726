using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Config 
{
	/// <summary>
	/// Used to provide a structure that implements an enumeratable combo-box (for example).
	///
	/// This interface should be used when the Display value would not be sufficient to store the underlying selected value.
	/// An example would be that the visual value would need to be friendly, whereas an underlying representation (such as an
	/// Enum) wouldn't be as friendly.
	/// </summary>
	public interface ISelectableItem 
	{
		/// <summary>
		/// Actual underlying value that represents the selected string.
		/// </summary>
		string UnderlyingValue { get; }
	}
}
