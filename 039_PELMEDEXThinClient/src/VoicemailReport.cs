/*
 * Object model for a voicemail report mapped to XML by XmlSerializer attributes. A
 * voicemail-report root holds a msgs list of msg elements, and each msg has attributes plus
 * recipients and attachments lists. Every array property is backed by an internal ArrayList
 * subclass. The XML-facing getter returns null when its list is empty, so no wrapper element is
 * written. The All... properties always return a new array, which is empty when the list is empty.
 */
using System.Xml.Serialization;
using System.Collections;
using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Deserialized Classes
	/// </summary>
	[Serializable()]
	[XmlRoot("voicemail-report")]
	public class VoicemailReport
	{
		[XmlArray("msgs"), XmlArrayItem("msg", typeof(VoicemailMessage))]
		public VoicemailMessage[] Messages
		{
			get
			{
				// Returning null instead of an empty array keeps a report with no messages from
				// producing an empty msgs element.
				if (MessageList.Count == 0)
					return null;
				return AllMessages;
			}

			set
			{
				// Assigning replaces the whole list, and assigning null just empties it.
				MessageList.Clear();
				if (value != null)
					MessageList.AddRange(value);
			}
		}

		public VoicemailMessage[] AllMessages
		{
			get
			{
				return (VoicemailMessage[]) MessageList.ToArray(typeof(VoicemailMessage));
			}
		}

		/// <summary>
		/// Shared store behind Messages and AllMessages. Code in the same assembly can add to it
		/// directly.
		/// </summary>
		internal MessageArrayList MessageList = new MessageArrayList();
	}

	[Serializable()]
	public class VoicemailMessage
	{
		[XmlAttribute("subject")]				public string	Subject;
		[XmlAttribute("date-recv")]				public string	DateReceived;
		/// <summary>
		/// Importance, Sensitivity and ReadFlag travel as integer attribute text.
		/// </summary>
		[XmlAttribute("importance")]			public int		Importance;
		[XmlAttribute("sensitivity")]			public int		Sensitivity;
		[XmlAttribute("read-flag")]				public int		ReadFlag;
		[XmlAttribute("id")]					public string	Id;
		[XmlAttribute("body")]					public string	Body;

		[XmlArray("recipients"), XmlArrayItem("recipient", typeof(Recipient))]
		public Recipient[] Recipients
		{
			get
			{
				// Same rule as Messages: an empty list reads as null, so the recipients element is
				// left out.
				if ( RecipientList.Count == 0)
					return null;
				return AllRecipients;
			}

			set
			{
				RecipientList.Clear();
				if ( value != null)
					RecipientList.AddRange(value);
			}
		}

		[XmlArray("attachments"), XmlArrayItem("attachment", typeof(Attachment))]
		public Attachment[] Attachments
		{
			get
			{
				if ( AttachmentList.Count == 0)
					return null;
				return AllAttachments;
			}

			set
			{
				AttachmentList.Clear();
				if ( value != null)
					AttachmentList.AddRange(value);
			}
		}

		public Recipient[] AllRecipients
		{
			get
			{
				return (Recipient[]) RecipientList.ToArray(typeof(Recipient));
			}
		}

		public Attachment[] AllAttachments
		{
			get
			{
				return (Attachment[])AttachmentList.ToArray(typeof(Attachment));
			}
		}
		/// <summary>
		/// Stores behind Recipients/AllRecipients and Attachments/AllAttachments. Each starts
		/// empty, so the All... getters never return null.
		/// </summary>
		internal RecipientArrayList RecipientList = new RecipientArrayList();
		internal AttachmentArrayList AttachmentList = new AttachmentArrayList();
	}


	[XmlInclude(typeof(VoicemailMessage))]
	internal class MessageArrayList : ArrayList {}

	[Serializable()]
	public class Recipient
	{
		[XmlAttribute("type")]			public string Type;
		[XmlAttribute("name")]			public string Name;
		[XmlAttribute("addr")]			public string Address;
	}

	[XmlInclude(typeof(Recipient))]
	internal class RecipientArrayList : ArrayList {}

	[Serializable()]
	public class Attachment
	{
		[XmlAttribute("name")]			public string Name;
		[XmlAttribute("id")]			public string Id;
	}

	[XmlInclude(typeof(Attachment))]
	internal class AttachmentArrayList : ArrayList {}

}
