/*
 * Lets a scripting caller create an Outlook contact through COM. The caller passes an XmlDocument
 * whose root Contact element has FullName and/or BusinessPhone attributes. When at least one of
 * these is non-empty, a contact item is added to OCRuntime.ContactFolder, filled in, and shown
 * without blocking. Every failure path logs an error or exception and returns false. For example,
 * a Contact element with FullName set and no BusinessPhone gives a contact with only the full
 * name.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace PELMEDEX.Integrations.MSOutlook.Runtime {
    /// <summary>
    /// The COM attributes expose the class under this ProgId, so scripts can create it by name.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("C61586AA-A8B2-454f-8A01-42F91A8650EF")]
    [System.Runtime.InteropServices.ProgId("MinevelOutlookClient.ContactHelper")]
    public class ContactHelper {
        public ContactHelper()
        {
        }

        /// <summary>
        /// This method is the only method callable from the scripting environment.
        /// </summary>
        /// <param name="NewContactXML"></param>
        /// <returns></returns>
        public bool CreateNewOutlookContact( System.Object NewContactXML ) {
            bool bRet = false;
            try {
                using( TraceTopics.OutlookInteractionClient.scope("CreateNewOutlookContact") ) {
                    // The parameter is typed as object for COM callers. Any value that is not an
                    // XmlDocument is rejected here.
                    if( NewContactXML is System.Xml.XmlDocument ) {
                        if( OCRuntime.ContactFolder != null ) {
                            String strFullName = "";
                            String strBusinessPhone = "";
                            XmlDocument clsXML = (XmlDocument)NewContactXML;
                            String strSearch = "/Contact";
                            // The absolute path matches only a root element named Contact. The
                            // same element nested deeper is not found.
                            XmlNode xmlNode = clsXML.SelectSingleNode( strSearch );
                            if( xmlNode != null ) {
                                TraceTopics.OutlookInteractionClient.note("Processing XML -> '{}'", xmlNode.Value );
                                XmlNode clsSearchNode = xmlNode.Attributes.GetNamedItem( "FullName" );
                                if( clsSearchNode != null ) {
                                    strFullName = clsSearchNode.Value;
                                    clsSearchNode = null;
                                }
                                clsSearchNode = xmlNode.Attributes.GetNamedItem( "BusinessPhone" );
                                if( clsSearchNode != null ) {
                                    strBusinessPhone = clsSearchNode.Value;
                                }
                                // Needs at least one non-empty attribute. A missing attribute
                                // counts as empty.
                                if( strBusinessPhone.Length > 0 || strFullName.Length>0 ) {
                                    Outlook9.ContactItem clsNewCont = (Outlook9.ContactItem)OCRuntime.ContactFolder.Items.Add( Outlook9.OlItemType.olContactItem );
                                    if( strFullName.Length > 0 ) {
                                        clsNewCont.FullName = strFullName;
                                    }
                                    if( strBusinessPhone.Length > 0 ) {
                                        clsNewCont.BusinessTelephoneNumber = strBusinessPhone;
                                    }
                                    // False opens the item without blocking. The code never calls
                                    // Save, so the user decides whether to keep the contact.
                                    clsNewCont.Display( false );
                                    bRet = true;
                                } else {
                                    TraceTopics.OutlookInteractionClient.error( "No valid contact information specified in Contact element attributes.  Must have either FullName or BusinessPhone attributes specified." );
                                }                                
                            } else {
                                TraceTopics.OutlookInteractionClient.error( "No Contact element found at root of XML document." );
                            }
                        } else {
                            TraceTopics.OutlookInteractionClient.error( "Unable to locate default contact folder in Outlook.  We can't create a new contact record." );
                        }
                    } else {
                        TraceTopics.OutlookInteractionClient.error( "Object passed in to CreateNewOutlookContact was not an XMLDocument." );
                    }
                }
            } catch( System.Exception ex ) {
                TraceTopics.OutlookInteractionClient.exception( ex, "Exception caught in CreateNewOutlookContact." );
            }
            // True only once the item has been created and displayed. Any exception above is
            // logged and leaves the result false.
            return bRet;
        }
    }                
}
