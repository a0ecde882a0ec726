/*
 * Holds four flags saying which window edges a docking panel may attach to, and moves them to and
 * from XML attributes of the current element, using the same attribute names in both directions so
 * a saved element can be read back.
 */
#region Using Directives

using System.Xml;

#endregion Using Directives

namespace PELMEDEX.ThinClient.Docking
{
  internal class DockUISettings
  {
    #region Private Members

    /// <summary>
    /// Every edge starts allowed, so a new instance permits docking on all four sides.
    /// </summary>
    private bool m_bAllowDockLeft      = true;
    private bool m_bAllowDockTop       = true;
    private bool m_bAllowDockRight     = true;
    private bool m_bAllowDockBottom    = true;

    #endregion


    #region Properties

    public bool AllowDockLeft
    {
      get
      {
        return m_bAllowDockLeft;
      }
      set
      {
        m_bAllowDockLeft = value;
      }
    }

    public bool AllowDockTop
    {
      get
      {
        return m_bAllowDockTop;
      }
      set
      {
        m_bAllowDockTop = value;
      }
    }

    public bool AllowDockRight
    {
      get 
      {
        return m_bAllowDockRight;
      }
      set
      {
        m_bAllowDockRight = value;
      }
    }

    public bool AllowDockBottom
    {
      get
      {
        return m_bAllowDockBottom;
      }
      set
      {
        m_bAllowDockBottom = value;
      }
    }

    public bool ConfigureFromXMLTextReader( DockXmlTextReader xtr )
    {
      // A null reader leaves the current flags unchanged; the method returns true either way.
      if ( xtr != null )
      {
        // A missing attribute falls back to true, matching the field defaults.
        AllowDockLeft   = xtr.GetAttributeAsBool( "allowDockLeft", true );
        AllowDockTop    = xtr.GetAttributeAsBool( "allowDockTop", true );
        AllowDockRight  = xtr.GetAttributeAsBool( "allowDockRight", true );
        AllowDockBottom = xtr.GetAttributeAsBool( "allowDockBottom", true );
      }

      return true;
    }

    public bool SaveToXMLTextWriter( XmlTextWriter xtw )
    {
      if ( xtw != null )
      {
        // bool.ToString writes "True" or "False"; a null writer writes nothing and the method
        // still returns true.
        xtw.WriteAttributeString( "allowDockLeft", AllowDockLeft.ToString() );
        xtw.WriteAttributeString( "allowDockTop", AllowDockTop.ToString() );
        xtw.WriteAttributeString( "allowDockRight", AllowDockRight.ToString() );
        xtw.WriteAttributeString( "allowDockBottom", AllowDockBottom.ToString() );
      }
      return true;
    }
    #endregion
  }
}
