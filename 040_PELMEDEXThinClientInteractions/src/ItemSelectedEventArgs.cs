/*
 * Wraps an untyped object, exposed as AutoCompleteItem, that event handlers receive and may
 * replace through the settable property.
 */
namespace PELMEDEX.ThinClient.Interactions
{
	public class ItemSelectedEventArgs
	{
		private object _autoCompleteItem;

		public ItemSelectedEventArgs(object item)
		{
			_autoCompleteItem = item;
		}

		public object AutoCompleteItem
		{
			set 
			{
				_autoCompleteItem = value;
			}
			get
			{
				return _autoCompleteItem;
			}
		}
	}

}
