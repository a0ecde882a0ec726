/*
 * COM-dispatch holder for a product name and error text, created only within this assembly.
 */
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.GreatPlains
{
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class ProductIdConverterParamHandler
	{
		public string ProductName;
		public string Error;

		internal ProductIdConverterParamHandler() {}
	}
}
