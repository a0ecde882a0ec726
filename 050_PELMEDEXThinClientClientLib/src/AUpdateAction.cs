using System.Collections.Specialized;

namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// Encapsulates an update action to be performed in a queued callback method.
	/// </summary>
	internal abstract class AUpdateAction
	{
		/// <summary>
		/// Perform an abstract operation on an object across concrete implementations.
		/// </summary>
		/// <param name="tables">Perform the operation on this <see cref="HybridDictionary"/>.</param>
		/// <param name="cache">Notify any subscribers on behalf of the owner of this <see cref="DirectoryCache"/>.</param>
		public abstract void Perform(HybridDictionary tables, DirectoryCache cache);
	}
}
