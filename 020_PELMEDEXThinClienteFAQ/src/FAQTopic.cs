/*
 * Pairs an FAQ topic with the server it came from, carries a selection flag, and builds a display
 * name that is computed once and then cached.
 */
using System;
using PELMEDEX.IceLib.EFaq;
using PELMEDEX.ComponentModel;

namespace PELMEDEX.ThinClient.eFAQ
{
	public class FAQTopic
	{
		private EFaqServer _server;
		private EFaqTopic _faq;
		private string _displayName = string.Empty;
		private bool _selected;
		private bool _displayNameInitialized;
		
		private FAQTopic()
		{}

		public FAQTopic(EFaqServer server, EFaqTopic faq)
		{
			_server = server;
			_faq = faq;
		}

		// Public properties
		public EFaqServer Server
		{
			get { return _server; }
			set { _server = value; }
		}

		public EFaqTopic Faq
		{
			get { return _faq; }
			set { _faq = value; }
		}

		// Whether the topic has been selected or not
		public bool Selected
		{
			get { return _selected; }
			set { _selected = value; }
		}

		// Public methods
		public string GetDisplayName(bool fIncludeServer)
		{
			try
			{
				// Only the first successful call builds the name; later calls return the cached
				// text even when fIncludeServer differs, so the first caller's choice sticks.
				if (!_displayNameInitialized)
				{
					// A null topic is not cached, so a topic assigned later through Faq is still
					// picked up.
					if (_faq == null)
					{
						_displayName = string.Empty;
						return _displayName;
					}
					if (!fIncludeServer)
					{
						_displayName = _faq.Name;
					}
					else if (_server != null)
					{
						_displayName = string.Format(eFAQStrings.FAQS_TOPIC_DISPLAYNAME, _faq.Name, _server.Name);
					}
					// If the server name was requested but _server is null, the empty name is
					// cached as final.
					_displayNameInitialized = true;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.eFAQ.exception(ex, "FAQTopic.GetDisplayName() threw an exception");
			}

			return _displayName;

		}

	}
}
