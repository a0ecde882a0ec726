using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Xml;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
  /// <summary>
  /// This class supplies the three Tracker property pages for a contact. It fills shared static
  /// collections from the XML held in the contact's VoicemailLocation field.
  /// </summary>
  public class TrackerContactProperties : IContactProperties
  {
    #region Instance Fields

    /// <summary>
    /// This lock only guards the lazy creation of the three collections. The Clear and Add calls
    /// elsewhere run outside it.
    /// </summary>
    private static readonly object syncRoot = new object();

    private static Collection<IndividualAddress> _IndividualAddresses;

    private static Collection<IndividualInteractionAddress> _IndividualInteractionAddresses;

    private static Collection<TrackerAttribute> _IndividualAttributes;


    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new instance of TrackerContactProperties
    /// </summary>
    public TrackerContactProperties()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Property to store the list of individual (address) items
    /// </summary>
    public static Collection<IndividualAddress> IndividualAddresses
    {
      get
      {
        lock (syncRoot)
        {
          if (_IndividualAddresses == null)
          {
            TraceTopics.TrackerPlugin.verbose("Initializing _IndividualAddresses");

            _IndividualAddresses = new Collection<IndividualAddress>();
          }

          return _IndividualAddresses;
        }
      }
    }

    /// <summary>
    /// Property to store the list of individual interaction addresses
    /// </summary>
    public static Collection<IndividualInteractionAddress> IndividualInteractionAddresses
    {
      get
      {
        lock (syncRoot)
        {
          if (_IndividualInteractionAddresses == null)
          {
            TraceTopics.TrackerPlugin.verbose("Initializing _IndividualInteractionAddresses");

            _IndividualInteractionAddresses = new Collection<IndividualInteractionAddress>();
          }

          return _IndividualInteractionAddresses;
        }
      }
    }

    /// <summary>
    /// Property to store the list of individual attributes
    /// </summary>
    public static Collection<TrackerAttribute> IndividualAttributes
    {
      get
      {
        lock (syncRoot)
        {
          if (_IndividualAttributes == null)
          {
            TraceTopics.TrackerPlugin.verbose("Initializing _IndividualAttributes");

            _IndividualAttributes = new Collection<TrackerAttribute>();
          }

          return _IndividualAttributes;
        }
      }
    }

    #endregion

    #region IContactProperties Members

    /// <summary>
    /// Loads the contact and adds the personalized property controls
    /// </summary>
    /// <param name="contact">Directory entry of the contact</param>
    /// <param name="metadata">Metadata of the directory the contact belongs to</param>
    /// <param name="contactPropertiesManager">ContactPropertiesManager instance</param>
    public void LoadContact(ContactEntry contact, DirectoryMetadata metadata, IContactPropertiesManager contactPropertiesManager)
    {
      // The parsing work runs inside this trace scope, so nested parse calls log under it.
      using (ScopeTrace methodScope = TraceTopics.TrackerPlugin.scope("TrackerContactProperties.LoadContact"))
      {

        TraceTopics.TrackerPlugin.status("IContactProperties.LoadContact has been issued.");

        //
        // Only open Tracker property pages if this is a Tracker directory.  The DisplayType
        // specifies the display type of the directory.
        // 
        if (metadata.DisplayType != DirectoryMetadataDisplayType.Tracker)
        {
          //
          // Not a Tracker directory.  Get out of this method as quickly as possible.
          //
          TraceTopics.TrackerPlugin.note("This directory is not a Tracker directory.  Tracker property pages will not be loaded.");

          return;
        }

        TraceTopics.TrackerPlugin.verbose("Clearing IndividualAddresses.");

        // These collections are static and shared by every instance. They are cleared before
        // parsing so entries from the previously loaded contact don't pile up. The controls
        // receive these same collection objects rather than copies, so a later LoadContact also
        // empties what earlier controls hold.
        IndividualAddresses.Clear();

        TraceTopics.TrackerPlugin.verbose("Clearing IndividualInteractionAddresses.");

        IndividualInteractionAddresses.Clear();

        TraceTopics.TrackerPlugin.verbose("Clearing IndividualAttributes.");

        IndividualAttributes.Clear();

        TrackerAddressesControl trackerAddressControl = new TrackerAddressesControl();

        TrackerInteractionAddressControl trackerInteractionAddressControl = new TrackerInteractionAddressControl();

        TrackerAttributeControl trackerAttributeControl = new TrackerAttributeControl();

        TraceTopics.TrackerPlugin.note("Parsing the XML string that was passed in as contact.VoicemailLocation");
        TraceTopics.TrackerPlugin.note("   XML string is: \r\n{}", contact.VoicemailLocation);

        // If the field is empty, the collections stay cleared but all three pages are still added,
        // empty.
        if (string.IsNullOrEmpty(contact.VoicemailLocation))
        {
          //
          // if contact.VoicemailLocation is empty then this individual's Tracker data
          // was not loaded correctly.  Log it as a warning and move on.
          //
          TraceTopics.TrackerPlugin.warning("The contact data field containing the Tracker data (VoicemailLocation) is empty.  No Tracker data will be loaded in the property pages.");
        }
        else
        {
          // Because the empty case is filtered out just above, the ArgumentNullException guard in
          // ParseXml is never hit from here.
          ParseXml(contact.VoicemailLocation);
        }

        TraceTopics.TrackerPlugin.status("Adding TrackerAddresses control.");

        // The control takes the shared collection itself, so the parsing done above must finish
        // before it is assigned.
        trackerAddressControl.IndividualAddresses = IndividualAddresses;

        contactPropertiesManager.AddUserControl(Resources.TrackerAddressesLabel, trackerAddressControl);

        TraceTopics.TrackerPlugin.status("Adding TrackeriAddresses control.");

        trackerInteractionAddressControl.InteractionAddresses = IndividualInteractionAddresses;

        contactPropertiesManager.AddUserControl(Resources.TrackeriAddressesLabel, trackerInteractionAddressControl);

        TraceTopics.TrackerPlugin.status("Adding TrackerAttributes control.");

        trackerAttributeControl.InteractionAttributes = IndividualAttributes;

        contactPropertiesManager.AddUserControl(Resources.TrackerAttributesLabel, trackerAttributeControl);
      }
    }

    /// <summary>
    /// This method is called when the contact is being saved.  
    /// Performs any cleanup operations (if any are necessary)
    /// </summary>
    public void Save()
    {
      // Save does nothing beyond logging. The pages only display parsed data, and nothing is
      // written back to the contact.
      TraceTopics.TrackerPlugin.note("IContactProperties.Save has been issued.");
    }

    /// <summary>
    /// This method is called when contact editing has been canceled
    /// This plugin has nothing to do so nothing is done here.  The control will be disposed
    /// by ContactPropertiesManager that is a level above
    /// </summary>
    public void Cancel()
    {
      // Cancel also only logs. The shared collections are not cleared here, so they keep the last
      // parsed contact until the next load.
      TraceTopics.TrackerPlugin.note("IContactProperties.Cancel has been issued.");
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Parses the specified XML string, updates a IndividualAddress,
    /// IndividualAttribute, or an InteractionAddress object accordingly.
    /// Any XML errors will be displayed in a dialog box by the method.
    /// </summary> 
    /// <param name="sourceXml">The XML string to parse</param>
    private void ParseXml(string sourceXml)
    {
      using (ScopeTrace methodScope = TraceTopics.TrackerPlugin.scope("TrackerContactProperties.ParseXml"))
      {
        if (sourceXml == null || sourceXml.Length == 0)
        {
          TraceTopics.TrackerPlugin.note("Input parameter \"sourceXml\" was null or empty.  Throwing ArgumentNullException.");

          // ParseXml requires a non-empty string. An empty string is rejected with the same
          // exception as null.
          throw new ArgumentNullException("sourceXml", "sourceXml must not be null or empty.");
        }

        TraceTopics.TrackerPlugin.verbose("Parsing XML string:  {}", sourceXml);

        // The readers created here are not disposed in this method.
        StringReader strReader = new StringReader(sourceXml);

        XmlTextReader xmlReader = new XmlTextReader(strReader);

        // Any DOCTYPE in the input raises an XmlException, and the catch below turns that into a
        // message box.
        xmlReader.DtdProcessing = DtdProcessing.Prohibit;

        // With no resolver, no external entity or schema is fetched while reading.
        xmlReader.XmlResolver = null;

        //
        // name = current element name
        //
        string strName = string.Empty;

        //
        // Create a two dimensional array to store the attribute names and values. i.e:
        //   row[0][0] = the first attribute name
        //   row[0][1] = the first attribute value
        //   row[1][0] = the next attribute name
        //   row[1][1] = the next attribute value
        //
        string[,] row = null;

        try
        {
          // Every node named "row" reaches the check below, including the closing </row> tag. End
          // elements never report attributes, so only opening or empty row elements get parsed.
          while (xmlReader.Read())
          {
            //
            // Get the element name
            //
            strName = xmlReader.Name;

            if (strName == "row")
            {
              TraceTopics.TrackerPlugin.note("Found a row");

              //
              // Peek to see if this element contains any attributes
              //
              if (xmlReader.HasAttributes)
              {
                TraceTopics.TrackerPlugin.note("This row has attributes.");

                int i = 0;

                //
                // xmlReader.AttributeCount = number of attributes on this element
                //
                row = new string[xmlReader.AttributeCount, 2];

                //
                // Move through the attributes
                // 
                while (xmlReader.MoveToNextAttribute())
                {
                  //
                  // element attribute name
                  //
                  row[i, 0] = xmlReader.Name;

                  //
                  // the attribute value
                  //
                  row[i, 1] = xmlReader.Value;

                  TraceTopics.TrackerPlugin.verbose("   Found attribute {} with value: {}", xmlReader.Name, xmlReader.Value);

                  //
                  // Move on to the next row
                  //
                  i++;
                }

                // HasAttributes guarantees at least one attribute, so row[0, 0] always exists
                // here. The comparison is ordinal and case-sensitive, so "type" or a Type
                // attribute in any position other than first is rejected. A Type value other than
                // the three checked below is skipped without a warning.
                if (row[0, 0] != "Type")
                {
                  //
                  // The only way we will know what kind of row we're getting is if the 
                  // first attribute is a "Type".  Type can be "Address", "Connection", or 
                  // "Attribute".  
                  //
                  TraceTopics.TrackerPlugin.warning("The XML string for this Contact is malformed.  Attribue \"Type\" was expected as the first attribute for this row, but was not.");
                }
                else
                {
                  //
                  // The first attribute is always "Type".  The second element contains an 
                  // element type create a new object of that kind and populate it with 
                  // data from the XML
                  //
                  if (row[0, 1] == "Address")
                  {
                    TraceTopics.TrackerPlugin.verbose("Found an address.");

                    // The array is passed by ref, but none of the Parse methods reassign it. Each
                    // call only reads the rows.
                    ParseAddress(ref row);
                  }

                  if (row[0, 1] == "Connection")
                  {
                    // This Connection branch writes the same log text as the Address branch.
                    TraceTopics.TrackerPlugin.verbose("Found an address.");

                    ParseInteractionAddress(ref row);
                  }

                  if (row[0, 1] == "Attribute")
                  {
                    TraceTopics.TrackerPlugin.verbose("Found an attribute.");

                    ParseInteractionAttribute(ref row);
                  }
                }
              }
            }
          }
        }
        catch (XmlException e)
        {
          // Rows parsed before the error stay in the collections. LoadContact still adds the
          // pages, so they show the partial data.
          LocalizedMessageBox.Show("Error parsing target XML\n\nMessage: " + e.Message);

          return;
        }
      }
    }

    /// <summary>
    /// Parses the attribute array as an individual address
    /// </summary>
    /// <param name="attributes">The attribute array</param>
    private void ParseAddress(ref string[,] attributes)
    {
      using (ScopeTrace methodScope = TraceTopics.TrackerPlugin.scope("TrackerContactProperties.ParseAddress"))
      {

        TraceTopics.TrackerPlugin.note("Parsing attributes as an IndividualAddress.");

        // 
        // Create the individual individual address
        //
        IndividualAddress individualAddress = new IndividualAddress();

        //
        // Move through the attribute array, assigning values to the 
        // individualAddress.  The order in which the Tracker plugin
        // writes this out is as follows:  Type, IndivID, AddrInstID, TypeID,
        // SubTypeID, IsDefault, StreetAddress, City, State, Zip, Country, Version
        //

        try
        {
          TraceTopics.TrackerPlugin.verbose("Length of attribute array is {}", attributes.GetLength(0));

          // Attribute order does not matter in this loop. If a name appears twice, the later value
          // overwrites the earlier one.
          for (int i = 0; i < attributes.GetLength(0); i++)
          {
            TraceTopics.TrackerPlugin.verbose("Current index (i) is {}", i);

            //
            // Individual ID (as string)
            //
            if (attributes[i, 0] == "IndivID")
            {
              TraceTopics.TrackerPlugin.verbose("   Found IndividualID: {}", attributes[i, 1]);

              individualAddress.IndividualId = attributes[i, 1];
            }

            //
            // StreetAddress (as string)
            //
            else if (attributes[i, 0] == "StreetAddress")
            {
              TraceTopics.TrackerPlugin.verbose("   Found StreetAddress: {}", attributes[i, 1]);

              individualAddress.StreetAddress = attributes[i, 1];
            }

            //
            // City (as string)
            //
            else if (attributes[i, 0] == "City")
            {
              TraceTopics.TrackerPlugin.verbose("   Found City: {}", attributes[i, 1]);

              individualAddress.City = attributes[i, 1];
            }

            //
            // State (as string)
            //
            else if (attributes[i, 0] == "State")
            {
              TraceTopics.TrackerPlugin.verbose("   Found State: {}", attributes[i, 1]);

              individualAddress.State = attributes[i, 1];
            }

            //
            // Zip (as string)
            //
            else if (attributes[i, 0] == "Zip")
            {
              TraceTopics.TrackerPlugin.verbose("   Found Zip: {}", attributes[i, 1]);

              individualAddress.Zip = attributes[i, 1];
            }

            //
            // Country (as string)
            //
            else if (attributes[i, 0] == "Country")
            {
              TraceTopics.TrackerPlugin.verbose("   Found Country: {}", attributes[i, 1]);

              individualAddress.Country = attributes[i, 1];
            }

            //
            // AddressTypeId (as long)
            //
            else if (attributes[i, 0] == "TypeID")
            {
              TraceTopics.TrackerPlugin.verbose("   Found AddressType: {}", attributes[i, 1]);

              // int.Parse uses the current culture and throws FormatException for non-numeric
              // text. The catch below then drops the whole address.
              individualAddress.AddressTypeId = int.Parse(attributes[i, 1]);
            }

            //
            // IsDefault (as bool)
            //
            else if (attributes[i, 0] == "IsDefault")
            {
              TraceTopics.TrackerPlugin.verbose("   Found IsDefault: {}", attributes[i, 1]);

              // bool.Parse accepts only "True" or "False", in any letter case and with surrounding
              // white space. Values such as "1" or "yes" throw FormatException.
              individualAddress.IsDefault = bool.Parse(attributes[i, 1]);
            }

            //
            // AddressInstanceId (as long)
            //
            else if (attributes[i, 0] == "AddrInstID")
            {
              TraceTopics.TrackerPlugin.verbose("   Found AddressInstanceId: {}", attributes[i, 1]);

              individualAddress.AddressInstanceId = int.Parse(attributes[i, 1]);
            }

            //
            // I'm skipping this so that it placehold a place where we
            // can check the Tracker schema version.
            //
            else if (attributes[i, 0] == "Version")
            {
              TraceTopics.TrackerPlugin.verbose("   Found Version (ignored): {}", attributes[i, 1]);
            }

            //
            // I'm skipping this so that it placeholds a place where we
            // can check the Tracker object type.
            //
            else if (attributes[i, 0] == "Type")
            {
              TraceTopics.TrackerPlugin.verbose("   Found Type: {} Ignoring it.", attributes[i, 0]);
            }

            else
            {
              TraceTopics.TrackerPlugin.verbose("   Found unexpected attribute: {} = {}", attributes[i, 0], attributes[i, 1]);

              TraceTopics.TrackerPlugin.warning("Unexpected attribute \"{}\" for Address", attributes[i, 0]);
            }
          }

          TraceTopics.TrackerPlugin.status("Adding address with instance id {} and address type id {} to IndividualAddresses collection", individualAddress.AddressInstanceId, individualAddress.AddressTypeId);

          // The object is added only when every attribute parsed. Any caught exception leaves the
          // collection without this row.
          IndividualAddresses.Add(individualAddress);
        }
        catch (ArgumentNullException ae)
        {
          TraceTopics.TrackerPlugin.exception(ae, "Caught ArgumentNullException while processing an Address attribute.");

          return;
        }
        catch (FormatException fe)
        {
          TraceTopics.TrackerPlugin.exception(fe, "Caught FormatException while processing an Address attribute.");

          return;
        }
        catch (IndexOutOfRangeException ie)
        {
          LocalizedMessageBox.Show("Caught IndexOutOfRangeException while processing an Address attribute.\r\n" + ie.Message);

          return;
        }
      }
    }

    /// <summary>
    /// Parses the attribute array as an individual interaction address
    /// </summary>
    /// <param name="attributes">The attribute array</param>
    private void ParseInteractionAddress(ref string[,] attributes)
    {
      using (ScopeTrace methodScope = TraceTopics.TrackerPlugin.scope("TrackerContactProperties.ParseInteractionAddress"))
      {

        TraceTopics.TrackerPlugin.note("Parsing attributes as an IndividualInteractionAddress.");

        // 
        // Create the individual interaction address
        //

        IndividualInteractionAddress ia = new IndividualInteractionAddress();

        //
        // Move through the attribute array, assigning values to the 
        // InteractionAddress. The order in which the Tracker plugin
        // writes this out is as follows:  Type, IndivID, Value, TypeID,
        // SubTypeID, IsDefault, InsertDate, Version
        //

        try
        {
          TraceTopics.TrackerPlugin.verbose("Length of attribute array is {}", attributes.GetLength(0));

          for (int i = 0; i < attributes.GetLength(0); i++)
          {
            TraceTopics.TrackerPlugin.verbose("Current index (i) is {}", i);

            //
            // Mapped to IndividualId (as string)
            //
            if (attributes[i, 0] == "IndivID")
            {
              TraceTopics.TrackerPlugin.verbose("   Found IndividualID: {}", attributes[i, 1]);

              ia.IndividualId = attributes[i, 1];
            }
            //
            // Mapped to Value (as string)
            //
            else if (attributes[i, 0] == "Value")
            {
              TraceTopics.TrackerPlugin.verbose("   Found Value: {}", attributes[i, 1]);

              ia.Value = attributes[i, 1];
            }

            //
            // Mapped to InteractionAddressTypeId (as long)
            //
            else if (attributes[i, 0] == "TypeID")
            {
              TraceTopics.TrackerPlugin.verbose("   Found TypeID: {}", attributes[i, 1]);

              // A non-numeric TypeID or SubTypeID throws FormatException, and the whole
              // interaction address is skipped.
              ia.InteractionAddressTypeId = int.Parse(attributes[i, 1]);
            }

            //
            // Mapped to InteractionAddressSubtypeId (as long)
            //
            else if (attributes[i, 0] == "SubTypeID")
            {
              TraceTopics.TrackerPlugin.verbose("   Found SubTypeID: {}", attributes[i, 1]);

              ia.InteractionAddressSubtypeId = int.Parse(attributes[i, 1]);
            }

            //
            // Mapped to to IsDefault (as bool?)
            //
            else if (attributes[i, 0] == "IsDefault")
            {
              TraceTopics.TrackerPlugin.verbose("   Found IsDefault: {}", attributes[i, 1]);

              // Same rule as for addresses: only "True" or "False" are accepted, in any letter
              // case.
              ia.IsDefault = bool.Parse(attributes[i, 1]);
            }

            //
            // Mapped to SystemInsertDate (as DateTime)
            //
            else if (attributes[i, 0] == "InsertDate")
            {
              TraceTopics.TrackerPlugin.verbose("   Found InsertDate: {}", attributes[i, 1]);

              //
              // Need to fix up the date to proper formatting to be able to
              // pass it into DateTime.Parse().  It's currently stored in 
              // YYYYMMDDHHMMSS format.
              //
              TraceTopics.TrackerPlugin.verbose("   Fixing the date up so it can be passed to DateTime.Parse()");

              char[] trimChars = new char[] { 'z', 'Z' };

              // Trailing 'z' or 'Z' characters are trimmed before slicing. The value must then
              // hold at least 14 characters laid out as yyyyMMddHHmmss, because every Substring
              // call below reads a fixed offset. A shorter value makes Substring throw
              // ArgumentOutOfRangeException, which the catch at the end of this method logs before
              // skipping the interaction address.
              string strDate = attributes[i, 1].TrimEnd(trimChars);

              string month = strDate.Substring(4, 2);

              string day = strDate.Substring(6, 2);

              string year = strDate.Substring(0, 4);

              string hh = strDate.Substring(8, 2);

              string mm = strDate.Substring(10, 2);

              string ss = strDate.Substring(12, 2);
            
              //
              // Put it into something we can stuff into DateTime.Parse()
              // 
              string fixedUpDate = month + "/" + day + "/" + year + " " + hh + ":" + mm + ":" + ss;

              TraceTopics.TrackerPlugin.verbose("   The fixed up date is: {}", fixedUpDate);

              DateTime systemInsertDate = DateTime.Parse(fixedUpDate, CultureInfo.InvariantCulture);

              TraceTopics.TrackerPlugin.verbose("   Converting fixed up date to local time: {}", systemInsertDate);

              //
              // This will convert the date/time from what we stored it as in 
              // Tracker to local time for this machine.
              //
              ia.SystemInsertDate = systemInsertDate.ToLocalTime();
            }

            //
            // The schema version is ignored
            //
            else if (attributes[i, 0] == "Version")
            {
              TraceTopics.TrackerPlugin.verbose("   Found Version (ignored): {}", attributes[i, 1]);
            }

            else
            {
              TraceTopics.TrackerPlugin.verbose("   Found unexpected attribute: {} = {}", attributes[i, 0], attributes[i, 1]);

              TraceTopics.TrackerPlugin.warning("Unexpected attribute \"{}\" for Address", attributes[i, 0]);
            }
          }

          TraceTopics.TrackerPlugin.status("Adding individual interaction address with type id {} and value {} to IndividualInteractionAddresses collection", ia.InteractionAddressTypeId, ia.Value);

          // The address is added only if no caught exception occurred while reading its
          // attributes.
          IndividualInteractionAddresses.Add(ia);
        }
        catch (ArgumentNullException ae)
        {
          TraceTopics.TrackerPlugin.exception(ae, "Caught ArgumentNullException while processing an InteractionAddress attribute.");

          return;
        }
        catch (FormatException fe)
        {
          TraceTopics.TrackerPlugin.exception(fe, "Caught FormatException while processing an InteractionAddress attribute.");

          return;
        }
        catch (ArgumentOutOfRangeException ore)
        {
          TraceTopics.TrackerPlugin.exception(ore, "Caught ArgumentOutOfRangeException while processing an InteractionAddress attribute.");

          return;
        }
        catch (IndexOutOfRangeException ie)
        {
          LocalizedMessageBox.Show("Caught IndexOutOfRangeException while processing an InteractionAddress attribute.\r\n" + ie.Message);

          return;
        }
      }
    }
    
    /// <summary>
    /// Parses the attribute array as an individual attribute
    /// </summary> 
    /// <param name="attributes">The attribute array</param>
    private void ParseInteractionAttribute(ref string[,] attributes)
    {
      using (ScopeTrace methodScope = TraceTopics.TrackerPlugin.scope("TrackerContactProperties.ParseInteractionAttribute"))
      {

        TraceTopics.TrackerPlugin.note("Parsing attributes as an IndividualAttribute.");

        //
        // Create the individual attribute
        //
        TrackerAttribute individualAttribute = new TrackerAttribute();

        //
        // Move through the attribute array, assigning values to the 
        // individualAttribute.  The order in which the Tracker plugin
        // writes this out is as follows:  Type, IndivID, Version, FldVal,
        // TypeID
        //

        try
        {
          TraceTopics.TrackerPlugin.verbose("Length of attribute array is {}", attributes.GetLength(0));

          // IndivID and Type are not matched here, so an attribute row that includes them logs an
          // "unexpected attribute" warning for each.
          for (int i = 0; i < attributes.GetLength(0); i++)
          {
            TraceTopics.TrackerPlugin.verbose("Current index (i) is {}", i);

            //
            // Mapped to TrackerAttributeTypeId (as long)
            //
            if (attributes[i, 0] == "TypeID")
            {
              TraceTopics.TrackerPlugin.verbose("   Found AttributeTypeID: {}", attributes[i, 1]);

              // A non-numeric TypeID throws FormatException, and this attribute row is dropped.
              individualAttribute.TrackerAttributeTypeId = int.Parse(attributes[i, 1]);
            }

            //
            // Mapped to Value (as string)
            //
            else if (attributes[i, 0] == "FldVal")
            {
              TraceTopics.TrackerPlugin.verbose("   Found FldVal: {}", attributes[i, 1]);

              individualAttribute.Value = attributes[i, 1];
            }

            //
            // Skipping this so that it's a placeholder to check
            // the scema version.
            //
            else if (attributes[i, 0] == "Version")
            {
              TraceTopics.TrackerPlugin.verbose("   Found Version (ignored): {}", attributes[i, 1]);
            }

            else
            {
              TraceTopics.TrackerPlugin.verbose("   Found unexpected attribute: {} = {}", attributes[i, 0], attributes[i, 1]);

              TraceTopics.TrackerPlugin.warning("Unexpected attribute \"{}\" for IndividualAttribute", attributes[i, 0]);
            }
          }

          TraceTopics.TrackerPlugin.status("Adding individual attribute with id {} and value {} to IndividualAttributes collection", individualAttribute.TrackerAttributeTypeId, individualAttribute.Value);

          // The attribute is added only when the loop finished without a caught exception.
          IndividualAttributes.Add(individualAttribute);
        }
        catch (ArgumentNullException ae)
        {

          TraceTopics.TrackerPlugin.exception(ae, "Caught ArgumentNullException while processing an InteractionAttribute attribute.");

          return;
        }
        catch (FormatException fe)
        {

          TraceTopics.TrackerPlugin.exception(fe, "Caught FormatException while processing an InteractionAttribute attribute.");

          return;
        }
        catch (IndexOutOfRangeException ie)
        {
          LocalizedMessageBox.Show("Caught IndexOutOfRangeException while processing an InteractionAttribute attribute.\r\n" + ie.Message);

          return;
        }
      }
    }

    /// <summary>
    /// Takes an XML string and removes the encoding of XML specific 
    /// characters into their equivalent ASCII string.  For example,
    /// it would convert &amp;lt; to &lt;.
    /// </summary>
    /// <param name="strXML">The escaped string</param>
    /// <returns>The unescaped string, or an empty string for null</returns>
    private string XMLValueUnescape(string strXML)
    {
      // A null input returns an empty string rather than null.
      if (strXML == null)
        return "";
      string strXMLResult = strXML;

      //
      // Replace each '&amp;' with '&'
      //
      strXMLResult = strXMLResult.Replace("&amp;", "&");


      //
      // Replace '&lt;' with '<'
      //
      strXMLResult = strXMLResult.Replace("&lt;", "<");


      //
      // Replace '&gt;' with '>'
      //
      strXMLResult = strXMLResult.Replace("&gt;", ">");


      //
      // Replace '&quot;' with '"'
      //
      strXMLResult = strXMLResult.Replace("&quot;", "\"");


      //
      // Replace '&#xA;' with \n
      //
      strXMLResult = strXMLResult.Replace("&#xA;", "\n");


      return strXMLResult;
    }


    #endregion
  }
}
