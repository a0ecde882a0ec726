using System.Collections;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Contract for structures who support multiple owners.  Keeps track of a set of owners, and determines whether
	/// an object has been registered by the last available owner.
	/// </summary>
	internal interface IObjectWithOwners
	{
		/// <summary>
		/// Returns true if this object has been unregistered by all of it's owners and should be removed.
		/// </summary>
		bool CanBeRemoved { get; }

		/// <summary>
		/// Allows access to the owners of an object.
		/// </summary>
		ArrayList Owners { get; }

		/// <summary>
		/// Called when an object is registered for an assembly.
		/// </summary>
		bool AddOwner( string AssemblyName );

		/// <summary>
		/// Called when an object is unregistered for an assembly.
		/// </summary>
		bool RemoveOwner( string AssemblyName );

		/// <summary>
		/// Called when an object is registered over the top of an existing one.
		/// </summary>
		bool AppendOwners( IObjectWithOwners OtherObject );

		/// <summary>
		/// Called when an object's HasBeenRegistered flag is reset, but no data is actually changed.
		/// </summary>
		bool CopyOwners( IObjectWithOwners OtherObject );
	}
}
