/*
 * Holds the tree-view details for one settings page and keeps the page and its tree node in step
 * with connection, modification and error state. PageControlStateChanged enables or disables the
 * page, bolds the node while the page has modified values, and swaps the node's icon using
 * IconIndex. Icon indices come from the static SettingsMain.MainWindow, while header and button
 * updates go through the MainForm property, which may be unset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config.WinConfig;

namespace PELMEDEX.ThinClient.Config.WinConfig.Pages {

	public class CWinFormUserSettingControlPageInfo : ISettingPage {
		
		public void PageControlStateChanged(object obj, EventArgs args) {
			if (SettingsMain.MainWindow != null) {
				if (obj is Control) {
					Control o = (Control)obj;

					if (!o.Disposing && !o.IsDisposed) {
						if (o is AWinFormUserSettingControlPage) {
							AWinFormUserSettingControlPage pg = (AWinFormUserSettingControlPage)o;

							// A locked page stays disabled even when connected, and an unlocked
							// page that needs a connection is disabled while the connection is
							// down.
							o.Enabled = pg.AllowChange && (SettingsMain.MainWindow.IsConnectionUp || !pg.PageRequiresValidConnectionToSave);

							if (m_treeNode != null) {
								if (pg.HasModifiedValues(false)) {
									m_treeNode.NodeFont = new Font(	m_treeNode.TreeView.Font.FontFamily,
																	m_treeNode.TreeView.Font.Size, 
																	System.Drawing.FontStyle.Bold);
								} else {
									m_treeNode.NodeFont = new Font(	m_treeNode.TreeView.Font.FontFamily, 
																	m_treeNode.TreeView.Font.Size, 
																	System.Drawing.FontStyle.Regular);
								}

								if (m_treeNode.ImageIndex != IconIndex) {
									// An index equal to the no-connection icon is applied only to
									// a page that needs a connection to save.
									if (IconIndex != SettingsMain.MainWindow.NoConnectionIconIndex || pg.PageRequiresValidConnectionToSave) {
										m_treeNode.ImageIndex = IconIndex;
										m_treeNode.SelectedImageIndex = IconIndex;

										if (m_mainForm != null) {
											m_mainForm.UpdateUserControlHeader(pg, IconIndex);
										}
									}
								}
							}//if TreeNode
						}
					}//if for disposed checking

					// Buttons are refreshed for any Control argument, even one that is disposing.
					if (m_mainForm != null) {
						m_mainForm.UpdateButtons();
					}
				}
			}
		}//PageControlStateChanged



		public string PageModule {
			get { return m_pageModule; }
			set { m_pageModule = value; }
		}//PageModule

		public string PageName {
			get { return m_pageName; }
			set { m_pageName = value; }
		}//PageName

		public SettingsMain MainForm {
			get { return m_mainForm; }
			set { m_mainForm = value; }
		}//MainForm


		public string PageIdentifier {
			// Module "Net" and name "Proxy" give "Net::Proxy"; with both empty the result is "::".
			get { return m_pageModule + "::" + m_pageName; }
		}//PageIdentifier

		public string PageLabel {
			get { return m_pageLabel; }
			set { m_pageLabel = value; }
		}//PageLabel

		public Icon LargeIcon {
			get { return m_largeIcon; }
			set { m_largeIcon = value; }
		}//LargeIcon

		public Icon SmallIcon {
			get { return m_smallIcon; }
			set { m_smallIcon = value; }
		}//SmallIcon

		public ISettingPage ParentPage {
			get { return m_parentPage; }
			set { m_parentPage = value; }
		}//ParentPage

		public AWinFormUserSettingControlPage SettingControl {
			get { return m_control; }
			set { m_control = value; }
		}//SettingControl

		public int IconIndex {
			get {
				if (SettingsMain.MainWindow != null) {
					// Precedence runs as follows: the no-connection icon for a page that needs a
					// connection, then the error icon for a missing control or errors, then the
					// locked icon, then the stored index. With no main window the result is 0.
					if (SettingsMain.MainWindow.IsConnectionUp || m_control == null || !m_control.PageRequiresValidConnectionToSave) {

						if (m_control != null) {
							if (m_control.HasErrors()) {
								return SettingsMain.MainWindow.PageErrorIconIndex;
							}

							if (!m_control.AllowChange) {
								return SettingsMain.MainWindow.PageLockedIconIndex;
							}
					
							return m_iconIndex;
						} else {
							return SettingsMain.MainWindow.PageErrorIconIndex;
						}
					} else {
						return SettingsMain.MainWindow.NoConnectionIconIndex;
					}
				} else {
					//default to the normal index
					return 0;
				}//if
			}

			set {
				// Only the normal icon is stored; the getter may still return an error, locked or
				// no-connection index, and it returns -1 until this is set.
				m_iconIndex = value;
			}//set

		}//IconIndex

		public TreeNode TreeNode {
			get { return m_treeNode; }
			set { m_treeNode = value; }
		}

		protected string m_pageModule = "";
		protected string m_pageName = "";
		protected string m_pageLabel = "";
		protected int m_iconIndex = -1;
		protected Icon m_largeIcon;
		protected Icon m_smallIcon;
		protected ISettingPage m_parentPage;
		protected AWinFormUserSettingControlPage m_control;
		protected ImageList m_largeImageList;
		protected ImageList m_smallImageList;
		protected TreeNode m_treeNode;
		protected SettingsMain m_mainForm;
	}
}//PELMEDEX.ThinClient.Config.WinConfig.Pages
