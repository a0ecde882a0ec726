using System;
using System.Runtime.Serialization;

namespace PELMEDEX.ThinClient.ClientLib
{
	#region ClientLibException

    /// <summary>
    /// Generic exception in ClientLib
    /// </summary>
	[Serializable]
	public class ClientLibException : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ClientLibException()
			: base()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ClientLibException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ClientLibException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// This constructor is needed for serialization. 
		/// </summary>
		protected ClientLibException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	#endregion

    #region ListDirectoryInvalidSchemaException

	/// <summary>
	/// Exception thrown when ListDirectories API's Schema is invalid, missing an 
	/// required column or has an incorrect type
	/// </summary>
	[Serializable]
	public class ListDirectoryInvalidSchemaException : ClientLibException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="p_DirName">List Directory Name</param>
		/// <param name="p_ColName">Column Name</param>
		/// <param name="p_Message">Error detail message</param>
		public ListDirectoryInvalidSchemaException(string p_DirName, string p_ColName, string p_Message)
			: base(String.Format("Directory={0}, Column={1}: {2}", p_DirName, p_ColName, p_Message))
		{
		}

		/// <summary>
		/// Needed for serialization
		/// </summary>
		protected ListDirectoryInvalidSchemaException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	#endregion

    #region ListDirectoryCacheNotSet

	/// <summary>
	/// Exception thrown by IListDirectories API when SetListDirectoryCache wasn't called
	/// before calling any other interface members.
	/// <see cref="IListDirectories"/>
	/// <see cref="IListDirectories.SetListDirectoryCache"/>
	/// </summary>
	[Serializable]
	public class ListDirectoryCacheNotSet : ClientLibException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ListDirectoryCacheNotSet()
			: base("Call SetListDirectoryCache before calling any other IListDirectories interface members")
		{
		}

		/// <summary>
		/// Needed for serialization
		/// </summary>
		protected ListDirectoryCacheNotSet(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	#endregion
}
