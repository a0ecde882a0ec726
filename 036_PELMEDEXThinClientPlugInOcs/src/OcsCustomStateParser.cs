/*
 * Loads the list of custom presence states. ParseStatesFromRegistryAddress reads a URL from the
 * policy key in the registry. It downloads the XML with the current user's network credentials and
 * passes it to ParseStatesXml. That method builds one OcsCustomState for each customState element,
 * with its activity texts. A null address, a WebException or malformed XML gives an empty or
 * partial list instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;

using Microsoft.Win32;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	internal class OcsCustomStateParser
	{
		private static readonly string CustomStateSubkey = 
			@"SOFTWARE\Policies\Microsoft\Communicator\";
		private static readonly string CustomStateValueName = "CustomStateURL";

		/// <summary>
		/// The first hive holding a value that parses as an absolute URI wins, so machine policy
		/// takes precedence over user policy. A missing or relative value moves on to the next
		/// hive, and null means neither hive had one.
		/// </summary>
		private static Uri CustomStateUri {
			get {
				using (TraceTopics.OcsPlugin.scope("getting the custom state URI")) {
					RegistryKey[] hives = {
						Registry.LocalMachine,
						Registry.CurrentUser
					};

					foreach (RegistryKey hive in hives) {
						TraceTopics.OcsPlugin.note("trying hive: {}", hive.ToString());

						RegistryKey csKey = hive.OpenSubKey(CustomStateSubkey);
						if (csKey != null) {
							TraceTopics.OcsPlugin.note("Found a hive to open");
							string csUrl = csKey.GetValue(CustomStateValueName) as string;

							if (csUrl == null) {
								TraceTopics.OcsPlugin.warning("read null custom state value");
							} else {
								TraceTopics.OcsPlugin.note("read custom state value: {}", csUrl);
								Uri retval;

								if (Uri.TryCreate(csUrl, UriKind.Absolute, out retval)) {
									TraceTopics.OcsPlugin.note("found custom state URI: '{}'", retval.ToString());
									return retval;
								} else {
									TraceTopics.OcsPlugin.warning("couldn't create URI from custom state");
								}
							}
						}
					}
					return null;
				}
			}
		}

		public static IList<OcsCustomState> ParseStates(Uri address) {
			using (TraceTopics.OcsPlugin.scope()) {
				if (address == null) {
					TraceTopics.OcsPlugin.warning("passed in null address to ParseStates");
					return new List<OcsCustomState>();
				}

				try {
					WebClient wc = new WebClient();
					// Sends the credentials of the current Windows identity, for servers that
					// require integrated authentication.
					wc.Credentials = CredentialCache.DefaultNetworkCredentials;
					TraceTopics.OcsPlugin.note("downloading custom state XML");
					string customStateData = wc.DownloadString(address);
					TraceTopics.OcsPlugin.note("custom state XML downloaded {} bytes", customStateData.Length);
					// Errors in the XML do not surface here, because ParseStatesXml catches every
					// exception itself.
					return ParseStatesXml(customStateData);
				} catch (WebException we) {
					TraceTopics.OcsPlugin.exception(we);
				}
				return new List<OcsCustomState>();
			}
		}

		public static IList<OcsCustomState> ParseStatesXml(string xmlData) {
			using (TraceTopics.OcsPlugin.scope()) {
				List<OcsCustomState> retVal = new List<OcsCustomState>();

				try {
					XmlDocument doc = new XmlDocument();
					// With no resolver, external DTDs and entities referenced by the downloaded
					// document are not fetched.
					doc.XmlResolver = null;
					TraceTopics.OcsPlugin.note("loading custom state XML");
					doc.LoadXml(xmlData);
					XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
					// The XPath queries below use the cs prefix, so customState and activity
					// elements are found only in this namespace.
					nsmgr.AddNamespace("cs", "http://schemas.microsoft.com/09/2005/communicator/customStates");

					foreach (XmlNode customStateNode in doc.SelectNodes("//cs:customState", nsmgr)) {
						XmlAttribute idAttribute = customStateNode.Attributes["ID"];
						// A customState with a missing or non-integer ID throws here, which ends
						// parsing and returns only the states already added.
						int stateId = XmlConvert.ToInt32(idAttribute.Value);
						TraceTopics.OcsPlugin.note("found custom state id = {}", stateId);
						XmlAttribute availabilityAttribute = customStateNode.Attributes["availability"];
						// Reads the attribute's first child node, which holds its text.
						string availabilityText = availabilityAttribute.FirstChild.Value;
						TraceTopics.OcsPlugin.note("availability text is '{}'", availabilityText);
						OcsCustomState customState = new OcsCustomState(stateId, availabilityText);

						foreach (XmlNode activityNode in customStateNode.SelectNodes("cs:activity", nsmgr)) {
							XmlAttribute lcidAttribute = activityNode.Attributes["LCID"];
							int lcid;

							try {
								// A missing LCID leaves lcidAttribute null, and a malformed one
								// fails conversion; either way the current culture's LCID is used,
								// for example 1033 on an en-US system.
								lcid = XmlConvert.ToInt32(lcidAttribute.Value);
							} catch (Exception) {
								TraceTopics.OcsPlugin.warning("locale not set, defaulting to CultureInfo.CurrentCulture.LCID");
								lcid = CultureInfo.CurrentCulture.LCID;
							}

							// An activity element with no child node throws here; parsing ends
							// with the states added so far, and the state being built is lost.
							string text = activityNode.FirstChild.Value;
							TraceTopics.OcsPlugin.note("Parsed custom state text of '{}' in locale {}", text, lcid);
							customState.Activities.Add(new OcsActivity(lcid, text));
						}

						retVal.Add(customState);
					}
				} catch (Exception) { } 

				return retVal;
			}
		}

		public static IList<OcsCustomState> ParseStatesFromRegistryAddress() {
			// A null URI from the registry reaches ParseStates, which returns an empty list.
			return ParseStates(CustomStateUri);
		}
	}
}
