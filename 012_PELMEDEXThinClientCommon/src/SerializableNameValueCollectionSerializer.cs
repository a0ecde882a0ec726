using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>XML serializer of <see cref="SerializableNameValueCollection"/> (entries are written by its IXmlSerializable members).</summary>
	public sealed class SerializableNameValueCollectionSerializer : XmlSerializer
	{
		public SerializableNameValueCollectionSerializer() : base(typeof(SerializableNameValueCollection))
		{
		}
	}
}
