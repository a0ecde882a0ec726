/*
 * Shows a contact's identity and presence in a non-clickable banner at the top of directory menus.
 * The banner builds multi-line text once, when it is constructed: the identifier, then status
 * details read through PeopleManager. It sizes itself to the owning menu once that menu's window
 * handle exists. CustomRenderer gives the banner a filled, flat-bordered background and shifts its
 * text by the left padding; all other items render normally.
 */
using System;
using System.Text;

using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;

using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Desktop;
using Localization=PELMEDEX.ThinClient.Directory.Localization;

namespace PELMEDEX.ThinClient.Directory
{
	using System.Drawing;
	using System.Windows.Forms;

	using PELMEDEX.ThinClient.Common;

	class CustomRenderer : ToolStripProfessionalRenderer
	{
		public CustomRenderer() : base()
		{
		}

		/// <summary>
		/// Banner items get a plain fill in their own BackColor and a flat border around their
		/// whole bounds. Other labels use the default background.
		/// </summary>
		protected override void OnRenderLabelBackground(ToolStripItemRenderEventArgs e)
		{
			if (e.Item is StatusBannerToolStripMenuItem)
			{
				Rectangle borderRect = new Rectangle(Point.Empty, e.Item.Size);
					
				using (Brush backBrush = new SolidBrush(e.Item.BackColor))
				{
					e.Graphics.FillRectangle(backBrush, borderRect);
					ControlPaint.DrawBorder3D(e.Graphics, borderRect, Border3DStyle.Flat,
						Border3DSide.All);
				}
			}
			else
			{
				base.OnRenderLabelBackground (e);
			}
		}

		protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
		{
			if (e.Item is StatusBannerToolStripMenuItem)
			{
				// Text is shifted right by the item's left padding (5 pixels from the banner's
				// constructor); the rest of the drawing is left to the base renderer.
				Rectangle rect = e.TextRectangle;
				rect.Offset(e.Item.Padding.Left, 0); 
				e.TextRectangle = rect;
			}

			base.OnRenderItemText (e);
		}
	}

	internal class StatusBannerToolStripMenuItem : ToolStripLabel
	{
		private readonly ContactEntry _contact;

		private ToolStrip _previousOwner;

		public StatusBannerToolStripMenuItem(IContainedDirectoryControl directorycontrol, ContactEntry contact)
		{
            this.TextAlign = ContentAlignment.MiddleLeft;
			// AutoSize is off, so the size comes only from AdjustSize.
			this.AutoSize = false;
			this.Padding = new Padding(5);
															   
			this._contact = contact;
			StringBuilder displayString = new StringBuilder();
				
			//create contact info display
			try
			{
				if (_contact != null)
				{
					displayString.Append(this._contact.GetDisplayableIdentifier());

					//Get the status of the user based on the status URI property
					if (ConnManager.Up && !(String.IsNullOrEmpty(this._contact.StatusUri)))
					{
						PeopleManager peopleMgr = PeopleManager.GetInstance(ConnManager.IceLibSession);

						UserStatusList userStatusList = new UserStatusList(peopleMgr);
						UserStatus us = userStatusList.GetUserStatus(this._contact.StatusUri);
							
						if (us != null)
						{
							displayString.Append(Environment.NewLine);
							AddTextTrimmed(ref displayString, us.StatusMessageDetails.MessageText);
                            // Each optional line is added only when non-empty. Station and server
                            // lists are joined with commas, so two stations A and B become "A,B"
                            // after the localized prefix.
                            string s = DateOrTime.GetDateOrTimeString(us);

							if (!String.IsNullOrEmpty(s))
							{
								displayString.Append(Environment.NewLine);
								AddTextTrimmed(ref displayString, s);
							}

							if (!String.IsNullOrEmpty(us.ForwardNumber))
							{
								displayString.Append(Environment.NewLine);
								AddTextTrimmed(ref displayString, us.ForwardNumber);
							}
							
							if (!String.IsNullOrEmpty(us.Notes))
							{
								displayString.Append(Environment.NewLine);
								AddTextTrimmed(ref displayString, us.Notes);
							}
													
							if (us.Stations != null && us.Stations.Count > 0)
							{
								var stations = new string[us.Stations.Count];
								us.Stations.CopyTo(stations, 0);
							
								string stationCombinedString = string.Join(",", stations);
								
								if (stationCombinedString.Length > 0)
								{
									displayString.Append(Environment.NewLine);
									AddTextTrimmed(ref displayString, Localization.LoadString("STATION") + stationCombinedString);
								}						
							}

							if (us.ICServers != null && us.ICServers.Count > 0)
							{
								var icservers = new string[us.ICServers.Count];
								us.ICServers.CopyTo(icservers, 0);
							
								string icServersCombinedString = string.Join(",", icservers);
								
								if (icServersCombinedString.Length > 0)
								{
									displayString.Append(Environment.NewLine);
									AddTextTrimmed(ref displayString, Localization.LoadString("PEER_SERVER") + icServersCombinedString);
								}						
							}

							// These two fixed localized lines are added without trimming.
							if (!us.LoggedIn)
							{
								displayString.Append(Environment.NewLine);
								displayString.Append(Localization.LoadString("NOT_LOGGED_IN"));
							}

							if (us.OnPhone)
							{
								displayString.Append(Environment.NewLine);
								displayString.Append(Localization.LoadString("ON_PHONE"));
							}
						}
                    }
                    
                    this.Text = displayString.ToString();
					TraceTopics.Directory.note("StatusBannerToolStripMenuItem display string for StatusUri:{}, {}", this._contact.StatusUri, this.Text);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Directory.exception(ex, "StatusBannerToolStripMenuItem Error received while retrieving user status");
			}
		}

		/// <summary>
		/// Text longer than 50 characters is cut to its first 47 plus "...", which gives exactly
		/// 50. A 60-character note ends up 50 long; a 50-character one is kept whole.
		/// </summary>
		private void AddTextTrimmed(ref StringBuilder sb, String strNewText)
		{
			if (strNewText.Length > 50)
			{
				sb.Append(strNewText.Substring(0, 47));
				sb.Append("...");
			}
			else
			{
				sb.Append(strNewText);
			}
		}

		/// <summary>
		/// Measuring needs the owner's window handle. If the new owner has none yet, sizing waits
		/// for its HandleCreated event; the handler on the earlier owner is removed first, so at
		/// most one strip is hooked.
		/// </summary>
		protected override void OnOwnerChanged(EventArgs e)
		{
			if (_previousOwner != null)
			{
				_previousOwner.HandleCreated -= OnOwnerHandleCreated;
				_previousOwner = null;
			}

			if (Owner != null && !Owner.IsHandleCreated)
			{
				// If the owner's window handle hasn't been created yet
				// keep track of it to make sure we adjust the size of the
				// display correctly in that case.
				Owner.HandleCreated += OnOwnerHandleCreated;
				_previousOwner = Owner;
			}
			else
			{
				AdjustSize();
			}

			base.OnOwnerChanged (e);
		}

		private void OnOwnerHandleCreated(object sender, EventArgs e)
		{
			AdjustSize();
		}

		private void AdjustSize()
		{
			if (Owner != null && Owner.IsHandleCreated)
			{
				using (var g = Graphics.FromHwnd(Owner.Handle))
				{
					// Width is at least the owner's client width, so the banner spans the menu.
					// Height is the measured text plus vertical padding: text 45 high gives 45 +
					// 10 = 55.
					Size sizeOfLabel = g.MeasureString(Text, Font).ToSize();
					Width = Math.Max(Owner.ClientSize.Width, sizeOfLabel.Width);
					Height = sizeOfLabel.Height + Padding.Vertical;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _previousOwner != null)
			{
				// _previousOwner is only set while the owning strip has no handle yet, and
				// disposing the banner then unhooks its HandleCreated handler from that strip.
				_previousOwner.HandleCreated -= OnOwnerHandleCreated;
				_previousOwner = null;
			}

			base.Dispose (disposing);
		}
	}
}
