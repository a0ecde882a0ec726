/*
 * Persists one view preference, ActivePaneRight, as an attribute in a small XML file under the
 * user's ApplicationData folder. Load reads the Settings element that follows
 * AttendantWorkflowViewSettings. Save writes that structure back. When the file or element is
 * missing, Load keeps the current value.
 */
using System;
using System.IO;
using System.Xml;


namespace PELMEDEX.ProcessAutomation.Workspace
{
	public class ViewSettings
	{
		public ViewSettings(string appId)
		{
			// For appId "X" the path is ApplicationData\X_ViewSettings, with no extension.
			_SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appId + "_ViewSettings");
			TraceTopics.Workspace.status("ViewSettings: settings file: {}", _SettingsFile);
		}

		internal void Load()
		{
			try
			{
				if (File.Exists(_SettingsFile))
				{
					using (XmlTextReader reader = new XmlTextReader(_SettingsFile))
					{
						// With no resolver, external references in the file are not fetched while
						// reading.
						reader.XmlResolver = null;
						if (reader.ReadToFollowing("AttendantWorkflowViewSettings") && reader.ReadToFollowing("Settings"))
						{
							// Attributes other than ActivePaneRight are skipped.
							for (int i = 0; i < reader.AttributeCount; i++)
							{
								reader.MoveToAttribute(i);
								switch (reader.Name)
								{
									case "ActivePaneRight":
										// Only an exact lowercase "true" sets the flag; "True" or
										// "1" gives false.
										this.ActivePaneRight = (reader.Value == "true") ? true : false;
										break;
								}
							}
						}
					}
				}
				else
					TraceTopics.Workspace.status("ViewSettings: file not found: {}", _SettingsFile);
			}
			catch (FileNotFoundException)
			{
				TraceTopics.Workspace.status("ViewSettings: file not found: {}", _SettingsFile);
			}
			catch (XmlException ex)
			{
				TraceTopics.Workspace.exception(ex, "ViewSettings: error loading settings file: {}", _SettingsFile);
			}
		}

		internal void Save()
		{
			try
			{
				// Save options to file
				XmlTextWriter writer = new XmlTextWriter(_SettingsFile, null);
				writer.WriteStartDocument();
				writer.Formatting = Formatting.Indented;

				writer.WriteStartElement("AttendantWorkflowViewSettings");
				writer.WriteStartElement("Settings");

				writer.WriteAttributeString("ActivePaneRight", this.ActivePaneRight ? "true" : "false");

				writer.WriteEndElement(); // Settings
				writer.WriteEndElement(); // AttendantWorkflowViewSettings

				writer.WriteEndDocument();
				writer.Flush();
				writer.Close();
			}
			catch (XmlException ex)
			{
				TraceTopics.Workspace.exception(ex, "ViewSettings: error saving settings to file: {}", _SettingsFile);
			}
		}

		public bool ActivePaneRight
		{
			get
			{
				return _ActivePaneRight;
			}

			set
			{
				_ActivePaneRight = value;
			}
		}

		bool _ActivePaneRight;

		string _SettingsFile = string.Empty;
	}
}
