using System;
using System.Xml;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.IceLib;
using System.Xml.Schema;


namespace PELMEDEX.ThinClient.Desktop
{
  #region Client-specific ClientDockAreaArrayList subclass

  /// <summary>
  /// An ArrayList of ClientDockArea objects.  Contains convenience methods for working with client dock
  /// area objects.
  /// </summary>
  public class ClientDockAreaArrayList : ArrayList
  {
    /// <summary>
    /// Overrides ArrayList.Add to ensure that only ClientDockArea objects are added to this collection.
    /// </summary>
    /// <param name="value">An ClientDockArea object to add to this list.</param>
    public override int Add(object value)
    {
      // Because Add rejects null and other types, the as-cast in Item yields a non-null
      // ClientDockArea for every item added this way.
      if ( value == null )
        throw new ArgumentNullException("value", "Items in a ClientDockAreaArrayList cannot be null");
      if (!(value is ClientDockArea))
        throw new ArgumentException("Items in a ClientDockAreaArrayList must be of type ClientDockArea");
      return base.Add(value);
    }

    /// <summary>
    /// A typed accessor for the collection index [] operator.
    /// </summary>
    public ClientDockArea Item(int index)
    {
      // Returns null rather than throwing if the slot holds some other type.
      return  this[index] as ClientDockArea;
    }

    static public ClientDockAreaArrayList FromClientDockArea(ClientDockArea cda)
    {
      // The collection initializer calls the overridden Add, so a null cda throws
      // ArgumentNullException here.
      return new ClientDockAreaArrayList { cda };
    }

    /// <summary>
    /// Changes the label of the specified page description in 
    /// all client dock areas.  Also updates the tooltip.
    /// </summary>
    /// <param name="pd">PageDescription who's label to change.</param>
    /// <param name="NewPageLabel">Label to set PageDescription to.</param>
    public void SetPageLabel(PageDescription pd, string NewPageLabel)
    {
      using (TraceTopics.Desktop.scope("ClientDockAreaArrayList.SetPageLabel"))
      {
        try
        {
          TraceTopics.Desktop.note("Processing {} client dock area(s).", Count);
          // An exception from one dock area stops the loop, so the areas after it keep the old
          // label. The exception is logged and not rethrown.
          for (int i = 0; i < Count; ++i)
            Item(i).SetPageLabel(pd, NewPageLabel);
        }
        catch (Exception exc)
        {
          TraceTopics.Desktop.exception(exc, "Exception caught updating page labels");
        }
      }
    }

    /// <summary>
    /// Removes pages from client dock area based on PageDescription.
    /// </summary>
    /// <param name="PageToRemove">PageDescription to match when removing pages.  All pages
    /// in the dock area that have an equal PageDescription will be removed from the dock area.</param>
    /// <returns>The number of pages removed.</returns>
    public int RemovePageForPageDescription(PageDescription PageToRemove)
    {
      using (TraceTopics.Desktop.scope("ClientDockAreaArrayList.RemovePageForPageDescription"))
      {
        int retval = 0;
        // A null description removes nothing and returns 0.
        if (PageToRemove != null)
        {
          int removedPageCount = 0;
          TraceTopics.Desktop.note("Removing page with PageDescription of '{}' if it exists.  " +
            "Processing {} client dock area(s).", PageToRemove.ToString(), Count);
          foreach (ClientDockArea da in this)
          {
            // Each area removes every page whose tag equals PageToRemove, so duplicates are all
            // removed and counted.
            removedPageCount = da.RemoveDockZoneItemsForTag(PageToRemove, true);
            TraceTopics.Desktop.note("In ClientDockArea ( ID : '{}' ), removed {} page(s)", 
              da.ID, removedPageCount);
            retval += removedPageCount;
          }
        }
        else
          TraceTopics.Desktop.warning("null PageToRemove passed in to RemovePageForPageDescription.  Nothing to do.");
        TraceTopics.Desktop.verbose("Return: {}", retval);
        return retval;
      }
    }
  }

  #endregion
  
  #region Client-specific DockLayout subclass

  /// <summary>
  /// DockLayout subclass that will create DockZone objects that are the client-specific
  /// version of DockZone.  This permits those client-specific versions to configure their
  /// own data (the contents of the pages) in CreateDockCoreInstanceFromCustomXML.
  /// </summary>
  public class ClientDockLayout : DockLayout
  {
    /// <summary>
    /// Used to create a ClientDockLayout when a ClientDockLayout is being created
    /// from XML, or anywhere else that a ClientDockLayout may need to be created.
    /// </summary>
    /// <param name="ContextInfo">Un-used.</param>
    /// <returns>A new ClientDockLayout instance.</returns>
    public override DockLayout GetNewDockLayout(string ContextInfo)
    {
      return new ClientDockLayout();
    }

    /// <summary>
    /// Used to create a ClientDockZoneTabControl when a dock zone is being created
    /// from XML, or anywhere else that a dock zone may need to be created.
    /// </summary>
    /// <param name="ContextInfo">Un-used.</param>
    /// <returns>A new tab-style ClientDockZoneTabControl instance.</returns>
    public override DockZone GetNewDockZone(string ContextInfo)
    {
      return new ClientDockZoneTabControl();
    }

    /// <summary>
    /// Called to create a new ClientDockCore derived object from a block
    /// of XML being used to deserialize this DockSpaceLayout.  This class
    /// creates a ClientDockLayout or a ClientDockZoneTabControl if the corresponding
    /// boolean variable in the XML block is set to true.
    /// </summary>
    /// <param name="xtr">An XmlTextReader currently sitting at the
    /// beginning of the XML block that contains serialized data
    /// for a ClientDockCore derivative.</param>
    /// <returns>A constructed ClientDockCore derivative.</returns>
    public override DockCore CreateDockCoreInstanceFromCustomXML(DockXmlTextReader xtr)
    {
      DockCore retval = null;
      try
      {
        if (xtr != null)
        {
          // If both flags are set, isDockLayout is checked first and wins. If neither is set, or
          // the reader is null, the result is null.
          if (xtr.GetAttributeAsBool("isDockLayout", false))
            retval = new ClientDockLayout();
          else if (xtr.GetAttributeAsBool("isDockZone", false))
            retval = new ClientDockZoneTabControl();
        }
      }
      catch (Exception exc)
      {
        // Exceptions are logged and swallowed, so a read error also produces null rather than
        // propagating.
        TraceTopics.Desktop.exception(exc, "Exception caught in CreateDockCoreInstanceFromCustomXML");
      }
      return retval;
    }
  }

  #endregion

  #region Client-specific DockTabPage subclass

  /// <summary>
  /// A DockTabPage subclass that is specific to the Thin Client application.  Contains
  /// logic for properly opening DockPage derivatives based on PageDescriptions.
  /// </summary>
  public class ClientDockTabPage : DockTabPage
  {
    /// <summary>
    /// This event handler is added to the tab control.  It is used to
    /// give the contained dock page a chance to handle hotkeys
    /// embedded in it.
    /// </summary>
    /// <param name="sender">TabControl raising the event.</param>
    /// <param name="e">KeyDeventArgs</param>
    void ClientDockTabPage_KeyDown(object sender, KeyEventArgs e)
    {
      // Handle this event only for the active tab page, which means that
      // only one ClientDockTabPage will handle this event.
      TabControl tabControl = this.Parent as TabControl;
      // Every ClientDockTabPage in a TabControl subscribes to that control's KeyDown. This check
      // keeps each key press to the selected page only.
      if ((tabControl != null) && (tabControl.SelectedTab == this))
      {
        // Forward the event to the contained page for handling.
        DockPage dockPage = this.ContainedDockPage;
        if (dockPage != null)
          dockPage.AcceptKeyDown(e);

        if ( e.Handled == false )
        {
          // A Down key the page did not consume moves focus from the tab strip into the page.
          if ( e.KeyData == Keys.Down && dockPage != null )
          {
            dockPage.Focus();
          }
        }

      }
    }
    
    // Used to track the ClientDockTabPage's current parent
    // so when it changes we can clean up the event handlers
    // for the parent.
    Control _lastParent = null;

    /// <summary>
    /// This event will change as the ClientDockTabPage switches parents.  We use
    /// it to wire the keyboard event handler needed to handle hotkeys in our
    /// client's docked pages.
    /// </summary>
    void ClientDockTabPage_ParentChanged(object sender, EventArgs e)
    {
      // Unwire any existing parent.
      if (_lastParent != null)
      {
        // Removing a new delegate built from the same instance and method detaches the one added
        // earlier. Without this, a previous TabControl would keep a reference to this page and
        // keep raising its handler.
        _lastParent.KeyDown -= new KeyEventHandler(this.ClientDockTabPage_KeyDown);
        _lastParent = null;
      }
      // Only TabControl parents are wired. Any other parent leaves _lastParent null.
      if (this.Parent is TabControl)
      {
        _lastParent = this.Parent;
        this.Parent.KeyDown += new KeyEventHandler(this.ClientDockTabPage_KeyDown);
      }
    }

    /// <summary>
    /// Additionaly initializes a new instance of the ClientDockTabPage class. Uses code in parent class.
    /// </summary>
    public ClientDockTabPage() : base()
    {
      this.ParentChanged += new EventHandler(this.ClientDockTabPage_ParentChanged);
    }


    // The DockPage that is contained within this tab page - this is set when the DockSpaceLayout takes the
    // XML block associated with our DockTabPage and turns it into a DockTabPage instance.
    /// <summary>
    /// Gets the DockPage contained in the ClientDockTabPage.
    /// </summary>
    public DockPage ContainedDockPage
    {
      get
      {
        // Only the first DockPage child is returned. Null means the tab has no page yet, for
        // example before it has been configured from XML.
        foreach (Control c in this.Controls)
          if (c is DockPage)
            return c as DockPage;
        return null;
      }
    }

    #region Drag/Drop support

    // Override AllowDrag, first we'll make sure that no connection is in progress,
    // and then we'll see if the enclosed DockPage allows dragging.
    /// <summary>
    /// Gets if dragging is allowed.
    /// </summary>
    public override Boolean AllowDrag
    {
      get
      {
        // Dragging is refused while a connection is in progress, whatever the contained page
        // allows.
        if ( ConnManager.ConnectionInProgress )
          return false;

        DockPage dockPage = ContainedDockPage;
        if (dockPage != null)
          return dockPage.AllowDrag;
        // A tab page with no contained DockPage can be dragged.
        return true;
      }
    }

    #endregion
    #region Drop Target Support - pass through to contained dock page

    /// <summary>
    /// Raises the ItemDragEnter event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A DragEventArgs that contains the event data.</param>
    public override void ItemDragEnter(Object sender, DragEventArgs e)
    {
      DockPage dockPage = ContainedDockPage;
      if (dockPage != null)
        dockPage.ItemDragEnter(sender, e);
    }

    /// <summary>
    /// Raises the ItemDragOver event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A DragEventArgs that contains the event data.</param>
    public override void ItemDragOver(Object sender, DragEventArgs e)
    {
      DockPage dockPage = ContainedDockPage;
      if (dockPage != null)
        dockPage.ItemDragOver(sender, e);
    }

    /// <summary>
    /// Raises the ItemDragHover event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A DragEventArgs that contains the event data.</param>
    public override void ItemDragHover(Object sender, DragEventArgs e)
    {
      DockPage dockPage = ContainedDockPage;
      if (dockPage != null)
        dockPage.ItemDragHover(sender, e);
    }

    /// <summary>
    /// Raises the ItemDragDrop event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A DragEventArgs that contains the event data.</param>
    public override void ItemDragDrop(Object sender, DragEventArgs e)
    {
      DockPage dockPage = ContainedDockPage;
      if (dockPage != null)
        dockPage.ItemDragDrop(sender, e);
    }

    #endregion
    #region Client-specific updates to tag support

    /// <summary>
    /// Used to update the dockable tab page's tag with a new PageDescription.  We
    /// also have to update the contained DockPage's Page Description so that the serialization from the page
    /// matches the current page descriptions.  This is also used to update the page's title text to
    /// match the new page description's label.
    /// </summary>
    /// <param name="NewItemTag">The new PageDescription object to replace any existing description.</param>
    /// <returns>True if the tag was updated, false otherwise.</returns>
    public override bool UpdateTag(object NewItemTag)
    {
      bool retval = false;
      try
      {
        if (NewItemTag is PageDescription)
        {
          // When there is no contained page, dp stays null and the exception raised below is
          // caught, so false is returned.
          DockPage dp = ContainedDockPage;
          if (dp != null)
            dp.PageDescription = NewItemTag as PageDescription;

          // The base tag is updated before the tab text, so the tab text follows the description
          // just set on the page.
          retval = base.UpdateTag(NewItemTag);
          this.Text = dp.PageDescription.Label;
        }
      }
      catch (Exception exc)
      {
        TraceTopics.Desktop.exception(exc, "Exception caught updating a client page PageDescription");
      }

      return retval;
    }

    #endregion
    # region Customized DockTabPage XML Serialization

    /// <summary>
    /// Called when the Thin Client Docking library reads the XML read from one of
    /// our pages from the layout serialization XML block.  From there, we read
    /// a PageDescription off the block and use it to initialize the tab page.
    /// </summary>
    /// <param name="xtr">Xml text positioned to read whatever data this 
    /// ClientDockTabPage serialized to Xml.  In this case, that is our page's
    /// Tag - PageDescription object.</param>
    /// <param name="DockAreaAddingTo">The ClientDockArea being added to.</param>
    /// <param name="TabControlAddingTo">A zone-style dock space that this dockable tab page will be
    /// added to.</param>
    /// <returns>True if it can configure itself from the Xml, false otherwise.</returns>
    protected override bool ConfigureDockTabPageContentsFromCustomDataXML(DockXmlTextReader xtr, DockArea DockAreaAddingTo, DockZoneTabControl TabControlAddingTo)
    {
      if (xtr == null)
      {
        TraceTopics.Desktop.error("Unable to configure DockTabPageContents because DockXmlTextReader passed in was null.");
        return false;
      }

      bool retval = false; 

      try
      {
        // advance past the node we already read to get the page description data
        xtr.GetAttributeAsInt("version", 1);

        bool didNotStartAtNextStartElement = false;

	      // customized pages will have a page description defined
	      xtr.ReadToNextStartElement("PageDescription",ref didNotStartAtNextStartElement);

	      PageDescription pd = null;

	      if (PageDescription.CreateFromXML(xtr,ref pd))
	      {
          // Pages can only be created when the target area is a ClientDockArea, because the page
          // factory is reached through that class.
          ClientDockArea cda = DockAreaAddingTo as ClientDockArea;
          if (cda != null)
          {
            if (ClientDockArea.ClientPageSupport != null)
            {
              DockPage dp = null;
              if ( ClientDockArea.ClientPageSupport.CreateDockPage(pd, out dp ) )
              {
                // The page is fully set up before it is added to Controls, so it is filled and
                // visible from the moment it is parented.
                dp.HibernationService = HibernationServiceProvider.HibernationService;
                dp.Visible = true;
                dp.Dock = DockStyle.Fill; // looks strange, but causes DockPage control to grow with tab page
                this.Controls.Add(dp);
                this.Tag = pd; // so that we can do things like switch tabs if we are already in this view
                // An empty or null label leaves the tab's existing text unchanged.
                if (dp.PageDescription.Label != null && dp.PageDescription.Label.Length > 0)
                  this.Text = dp.PageDescription.Label;
                // True is returned only when a page was created and added. Every failure path is
                // logged and returns false.
                retval = true;
              }
              else
                TraceTopics.Desktop.warning("The DockPageFactory could not create the page with the description '{}'.  " +
                  "This page will not be displayed in the client.", pd.ToString());
            }
            else
              TraceTopics.Desktop.error("No page factory available to construct client page.");
          }
          else
            TraceTopics.Desktop.error("No client dock area specified for adding the client page to.");
	      }
	      else
		      TraceTopics.Desktop.error("No PageDescription found in XML.");

	      // When the reader landed on a PageDescription start element, read on to its end element
	      // so the outer layout reader resumes after this page's block. This also applies when
	      // page creation failed, so a bad page does not break reading of the pages after it.
	      if (!didNotStartAtNextStartElement)
		      xtr.ReadToNextEndElement("PageDescription");      }
      catch (Exception exc)
      {
        TraceTopics.Desktop.exception(exc, "Exception caught in ConfigureDockTabPageContentsFromCustomXML");
      }

      return retval;
    }
      
    /// <summary>
    /// Called while saving docking settings to XML.  In this case, it serializes the PageDescription
    /// for the client that is hosted in the contained DockPage.
    /// </summary>
    /// <param name="xtw">The XmlTextWriter that contains the serialization
    /// state for the DockArea we're being serialized out to.</param>
    /// <returns>True if successful, false otherwise.</returns>
    protected override bool SaveDockTabPageContentsToCustomDataXML(XmlTextWriter xtw)
    {
      // This stays true when the tab holds no DockPage at all. Only an exception makes it false.
      bool retval = true;
      try
      {
        // Attributes can only be written while the writer is still on the start element, so this
        // must come before the PageDescription child elements below.
        xtw.WriteAttributeString("version", "1");

        foreach (Control c in this.Controls)
          if (c is DockPage)
          {
            DockPage dp = c as DockPage;
            // A page without a description saves only the version attribute. On reload no
            // PageDescription is found, so configuration returns false for that tab.
            if (dp.PageDescription != null)
              dp.PageDescription.ToXML(xtw);
          }
      }
      catch (Exception exc)
      {
        TraceTopics.Desktop.exception(exc, "Exception caught in SaveDockTabPageContentsToCustomDataXML");
        retval = false;
      }

      return retval;
    }

    #endregion

    #region Tool Tip Support

    /// <summary>
    /// Method called by main, while on main's thread (if needed), to update a tab's tooltip text.
    /// </summary>
    public void UpdateToolTip()
    {
      // First check whether the work we need to do should take place on a different thread than the caller.
      if (this.InvokeRequired)
      {
        TraceTopics.Desktop.note("ClientDockPage.UpdateToolTip (invoke)");
        // BeginInvoke queues the call and returns at once, so the tooltip is set later on the
        // control's thread, where this same method runs again and takes the path below.
        this.BeginInvoke(new MethodInvoker(this.UpdateToolTip));
        return;
      }

      // If we're here, then the execution needs to take place on main thread.
      using ( TraceTopics.Desktop.scope( "ClientDockPage.UpdateToolTip" ) )
      {
        string toolTip = String.Empty;

        DockPage page = ContainedDockPage;

        if ( page != null )
        {
          PageDescription desc = page.PageDescription;

          if ( desc != null )    
          {
            // hot keys
            if ( LocalSettings.GetConfigValue( "EnableQuickKeys", true ) && ConnManager.OperatorConsole)
            {
              // Check to see if the quick key manager has an assigned key for this page.
              TraceTopics.Desktop.verbose( "Looking up key in QuickKeyManager for PageDescription '{}'", desc.ToString() );
              // A key from QuickKeyManager takes precedence. The description's own Shortcut is
              // consulted only when this returns Keys.None.
              Keys k = QuickKeyManager.Get( desc );

              if ( k == Keys.None )
              {
                // The page isn't in the quick key manager - it wasn't a special page
                // that they had a key for.  Let's see if the page has a shortcut assigned in its page
                // description.
                TraceTopics.Desktop.verbose( "No key found in QuickKeyManager.  Checking PageDescription itself." );
                if ( ( desc.Shortcut != null ) && ( desc.Shortcut.Length > 0 ) )
                {
                  try
                  {
                    TraceTopics.Desktop.verbose( "Attempting to cast shortcut to Keys value." );
                    // The parse ignores case and accepts comma-separated flag names, such as
                    // "control, F5". Any unparsable text falls back to Keys.None, so the tooltip
                    // then shows no shortcut.
                    k = (Keys)Enum.Parse( typeof( Keys ), desc.Shortcut, true );
                  }
                  catch ( Exception )
                  {
                    TraceTopics.Desktop.warning( "DockZone.AddPage Unable to parse PageDescription shortcut [{}] into Keys enum", desc.Shortcut);
                    k = Keys.None;
                  }
                }
              }

              if ( k != Keys.None )
              {
                string str = Localization.LoadString( "DOCKTABPAGE_TOOLTIP_SHORTCUT" );
                toolTip = String.Format( str, QuickKeyManager.KeysToString( k ) );
              }
            }

            string str2 = Localization.LoadString( "DOCKTABPAGE_TOOLTIP" );
            // The page text is combined with the shortcut part, which may be an empty string when
            // there is no key.
            toolTip = String.Format( str2, page.Text, toolTip);
            TraceTopics.Desktop.note( "Setting client dock tab page tooltip to '{}'", toolTip );
          }
          else
            TraceTopics.Desktop.warning( "The contained DockPage's PageDescription is null.  No tooltip text to set." );
        }
        else
          TraceTopics.Desktop.note( "Contained DockPage is null.  No tooltip text to set." );

        // Last but not least, set the tool tip.
        this.ToolTipText = toolTip.Trim(); //remove spaces for a page with no shortcut
        TraceTopics.Desktop.status( "Setting tooltip to '{}'", this.ToolTipText );
      }
    }

    /// <summary>
    /// Registers for notification of newly added client dock tab pages so their
    /// tooltips can be updated.
    /// </summary>
    static ClientDockTabPage()
    {
      // A static constructor runs once, before the first use of the type, so this subscription is
      // made once however many tab pages exist. The handler is static and is never removed.
      ClientDockZoneTabControl.ClientDockTabPageAdded += new ClientDockZoneTabControl.ClientDockTabPageEventDelegate( ClientDockTabPageAdded );
    }

    static void ClientDockTabPageAdded( ClientDockTabPage NewDockTabPage )
    {
      using ( TraceTopics.Desktop.scope("ClientDockTabPage.ClientDockTabPageAdded" ) )
      {
        // A null page is only logged. No tooltip update is attempted.
        if ( NewDockTabPage != null )
        {
          TraceTopics.Desktop.note( "Calling UpdateToolTip to update ClientDockTabPage's tooltip text." );
          NewDockTabPage.UpdateToolTip();
        }
        else
          TraceTopics.Desktop.warning( "null DockTabPage passed in to ClientDockTabPage.ClientDockTabPageAdded" );
      }
    }

    #endregion 
  }

  #endregion
  #region Client-specific ClientDockTabPageArrayList subclass

  /// <summary>
  /// An ArrayList of ClientDockTabPage objects.  Contains convenience methods for working with client dock
  /// tab page objects.
  /// </summary>
  public class ClientDockTabPageArrayList : ArrayList
  {
    /// <summary>
    /// Overrides ArrayList.Add to ensure that only ClientDockTabPage objects are added to this collection.
    /// </summary>
    /// <param name="value">An ClientDockTabPage object to add to this list.</param>
    public override int Add(object value)
    {
      // Null and foreign types are rejected so that Item's as-cast yields a ClientDockTabPage for
      // items added through Add.
      if ( value == null )
        throw new ArgumentNullException("value", "Items in a ClientDockTabPageArrayList cannot be null");
      if (!(value is ClientDockTabPage))
        throw new ArgumentException("Items in a ClientDockTabPageArrayList must be of type ClientDockTabPage");
      return base.Add(value);
    }

    /// <summary>
    /// A typed accessor for the collection index [] operator.
    /// </summary>
    public ClientDockTabPage Item(int index)
    {
      return  this[index] as ClientDockTabPage;
    }
  }
  #endregion
}
