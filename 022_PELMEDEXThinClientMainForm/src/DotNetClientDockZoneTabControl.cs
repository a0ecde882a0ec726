using System;
using System.Xml;
// using PELMEDEX.Client.Common.Interactions;  // binds nothing in the tree
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Status;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// An extension of ClientDockZoneTabControl which places a MakeCall panel and status panel on top
	/// of the ClientDockZoneTabControl that, combined, looks much as it did in ICCWA and traditionally
	/// has been found in blue clients.
	/// </summary>
	public class DotNetClientDockZoneTabControl : ClientDockZoneTabControl
	{
		#region static properties, variables, and methods
		/// <summary>
		/// The syncRoot object used by static methods to guarantee a defined order in obtaining
		/// one or more locks.
		/// </summary>
		static readonly object syncRoot = new object();

		/// <summary>
		/// Static type member to determine whether or not a dock zone is of this type.
		/// </summary>
		static System.Type s_type = null;

		/// <summary>
		/// Accessor for the static type identifier.
		/// </summary>
		static public System.Type Type
		{
			// Locked read, pairing with the locked first write in the constructor.
			get
			{
				lock(syncRoot)
				{
					return s_type;
				}
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
        public DotNetClientDockZoneTabControl()
        {
            // The first constructed instance records the type; later instances see it already set
            // and leave it unchanged.
            lock(syncRoot)
			{
				if(null == s_type)
				{
					s_type = this.GetType();
				}
			}
			// Subscribes to static events, so every zone hears page adds and removes from all
			// zones; Dispose unsubscribes, so the static events don't keep a disposed zone reachable.
			ClientDockZoneTabControl.ClientDockTabPageAdded   += new ClientDockTabPageEventDelegate(this.ClientDockZoneTabControl_ClientDockTabPageAdded);
			ClientDockZoneTabControl.ClientDockTabPageRemoved += new ClientDockTabPageEventDelegate(this.ClientDockZoneTabControl_ClientDockTabPageRemoved);
        }

		/// <summary>
		/// Method called when a DockZone is removing a ClientDockTabPage.
		/// </summary>
		/// <param name="NewDockTabPage">The DockTabPage being removed.</param>
        private void ClientDockZoneTabControl_ClientDockTabPageRemoved(ClientDockTabPage NewDockTabPage)
        {
            // Unhooks exactly the handlers hooked in the add handler; the as-cast assumes any dial
            // pad description is a DialPadDockPage, and a null description or page would throw
            // here.
            if (NewDockTabPage.ContainedDockPage.PageDescription.IsDialPad)
            {
                DialPadDockPage dpdp = (NewDockTabPage.ContainedDockPage as DialPadDockPage);
                dpdp.DigitPressed -= new DialPadDigitEventHandler(dpDockPage_DigitPressed);
                dpdp.DialPressed -= new EventHandler(dpDockPage_DialPressed);
                dpdp.ClearPressed -= new EventHandler(dpDockPage_ClearPressed);
            }
        }
		
		/// <summary>
		/// Method called when a ClientDockZoneTabControl is adding a ClientDockTabPage.
		/// </summary>
		/// <param name="NewDockTabPage">The ClientDockTabPage being added.</param>
        private void ClientDockZoneTabControl_ClientDockTabPageAdded(ClientDockTabPage NewDockTabPage)
        {
            DockPage dp = NewDockTabPage.ContainedDockPage;
            // Dial pad input from any zone is routed into this zone's Make Call panel.
            if (dp.PageDescription.IsDialPad)
            {
                DialPadDockPage dpdp = (NewDockTabPage.ContainedDockPage as DialPadDockPage);
                dpdp.DigitPressed += new DialPadDigitEventHandler(dpDockPage_DigitPressed);
                dpdp.DialPressed += new EventHandler(dpDockPage_DialPressed);
                dpdp.ClearPressed += new EventHandler(dpDockPage_ClearPressed);
            }
        }
		
		/// <summary>
		/// Handles when user clears call from dial pad dock page.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
        private void dpDockPage_ClearPressed(object sender, EventArgs e)
        {
              // The handlers below use MakeCallPanel, which stays null until
              // OnAfterDockTabControlProcessing has run.
              MakeCallPanel.RemoveLastDigit();
        }
		
		/// <summary>
		/// Handles the call making process, initiated by the user from the dial pad dock page.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
        private void dpDockPage_DialPressed(object sender, EventArgs e)
        {
              MakeCallPanel.MakeCall(null);
        }
		
		/// <summary>
		/// Handles the digits that the user is entering in a dial pad dock page.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
        private void dpDockPage_DigitPressed(object sender, DialPadDigitEventArgs e)
        {
            MakeCallPanel.AddDigits(e.Digit); 
        }

		/// <summary>
		/// In the ThinCient.DockManager code it seems like special handling has to take place after
		/// a dock tab control is created.  This seems to be how the extension is supposed to happen
		/// ...in the AfterDockTabControlProcessing method.
		/// </summary>
		public override void OnAfterDockTabControlProcessing()
		{
			// The Make Call panel docks at the top and the status panel at the bottom, around the
			// tab area.
			_makecall = new MakeCallPanel();
			_makecall.Dock    = System.Windows.Forms.DockStyle.Top;
			_makecall.Visible = true;
			this.DockingPanel.Controls.Add(_makecall);
			
			_status = new StatusPanel();
			_status.Dock      = System.Windows.Forms.DockStyle.Bottom;
			_status.Visible   = true;
			this.DockingPanel.Controls.Add(_status);
		}
		
		/// <summary>
		/// Overridden Dispose() method.
		/// </summary>
		public override void Dispose()
		{
			ClientDockZoneTabControl.ClientDockTabPageAdded   -= new ClientDockTabPageEventDelegate(this.ClientDockZoneTabControl_ClientDockTabPageAdded);
			ClientDockZoneTabControl.ClientDockTabPageRemoved -= new ClientDockTabPageEventDelegate(this.ClientDockZoneTabControl_ClientDockTabPageRemoved);
			// Assumes OnAfterDockTabControlProcessing has already run; otherwise these fields are
			// null.
			_makecall.Dispose();
			_status.Dispose();
			base.Dispose();
		}
		
		/// <summary>
		/// Response method to the DockCore.SaveToXMLCustom.  We do this in a method override
		/// so that the parent dock zone class won't save out any XML indicating that it is
		/// a plain, vanilla, every-day dock zone.
		/// </summary>
		/// <param name="xtw">XML writer.</param>
		/// <returns>true if success, false if not.</returns>
		protected override bool SaveToXMLCustom(XmlTextWriter xtw)
		{
			using(TraceTopics.ThinClient.scope("DotNetClientDockZoneTabControl.SaveToXMLCustom"))
			{
				TraceTopics.ThinClient.status("The DotNetClientDockZoneTabControl with ID of '{}' is the Make Call / Status Combo dock zone.", ID);

				// This attribute is what CreateDockCoreInstanceFromCustomXML reads to recreate the
				// combo zone.
				xtw.WriteAttributeString("isMakeCallAndStatusZone", true.ToString());

				TraceTopics.ThinClient.status("Now invoking the base ClientDockArea.SaveToXMLCustom method.");

				return base.SaveToXMLCustom(xtw);
			}
		}			
		#endregion
		
		#region instance variables and methods
		StatusPanel _status = null;
		MakeCallPanel _makecall = null;
		
		//convenience references to the status and makecall panels of the dockzone
		public StatusPanel StatusPanel
		{
			get { return _status; }
		}
		
		public MakeCallPanel MakeCallPanel
		{
			get { return _makecall; }
		}
        
		#endregion
	}
}
