/*
 * Routes Win32 custom-draw notifications to an ICustomDraw implementation. A control passes each
 * message to HandleReflectedCustDrawMessage. That method accepts only a reflected WM_NOTIFY whose
 * header carries the custom-draw code and comes from the interface's HWND. It reads the
 * NMCUSTOMDRAW from LParam, and OnCustomDraw dispatches it by draw stage. The callback's return
 * value is written into the message result, and MessageHandled tells the caller whether this
 * happened.
 */
using System;

namespace PELMEDEX.ThinClient.Common.CustomDraw
{
    public class CustomDrawHandler
    {
        #region Private member data

        private ICustomDraw m_interfaceCustDraw;
        /// <summary>
        /// Holds the outcome of the most recent HandleReflectedCustDrawMessage call only.
        /// </summary>
        private bool m_bMessageHandled;
        #endregion


        #region Constructors/Destructors

        public CustomDrawHandler( ICustomDraw interfaceCustDraw )
        {
            m_interfaceCustDraw = interfaceCustDraw;
        }

        #endregion

        #region Public Properties

        public bool MessageHandled
        {
            get
            {
                return m_bMessageHandled;
            }
        }


        #endregion

        #region public methods
        
        public IntPtr HandleReflectedCustDrawMessage( ref System.Windows.Forms.Message msg )
        {

            IntPtr phResult = System.IntPtr.Zero;

            // Reset first so that a message not taken here never reports the outcome of an earlier
            // one.
            m_bMessageHandled = false;
            
            if( msg.Msg == (int)MessageDef.WM_REFLECT + (int)MessageDef.WM_NOTIFY )
            {
                // Check for NM_CUSTOMDRAW notification.
                PELMEDEX.ThinClient.Common.Win32.NMHDR nd = (PELMEDEX.ThinClient.Common.Win32.NMHDR)msg.GetLParam( typeof(PELMEDEX.ThinClient.Common.Win32.NMHDR) );
                // The hwndFrom comparison keeps custom-draw notifications from any other window
                // from being dispatched to this interface.
                if( nd.code == (int)CustomDrawDefs.CUSTOMDRAW_NOTIFICATION && (IntPtr)nd.hwndFrom == m_interfaceCustDraw.HWND )
                {
                        // Get NMCUSTOMDRAW structure.
                        PELMEDEX.ThinClient.Common.Win32.NMCUSTOMDRAW nmcd = 
                            (PELMEDEX.ThinClient.Common.Win32.NMCUSTOMDRAW)msg.GetLParam( typeof(PELMEDEX.ThinClient.Common.Win32.NMCUSTOMDRAW) );
                        
                        // Call owner for custom draw.
                        msg.Result = (IntPtr)OnCustomDraw( msg.WParam.ToInt32(), ref nmcd );

                        // Got an reflected custom draw message. I handled it.
                        m_bMessageHandled = true;
                }

            }

            // The draw result goes back only through msg.Result; this return value stays
            // IntPtr.Zero on every path.
            return phResult;
        }
        #endregion

        #region private methods

        private Int32 OnCustomDraw( Int32 idCtrl, ref PELMEDEX.ThinClient.Common.Win32.NMCUSTOMDRAW nmcd )
        {
            // Stages not matched below fall back to CDRF_DODEFAULT, so the control draws them
            // normally.
            Int32 lResult = (Int32)CustomDrawDefs.CDRF_DODEFAULT;

            switch( nmcd.dwDrawStage )
            {
                case (int)CustomDrawDefs.CDDS_PREPAINT:
                        lResult = (Int32)m_interfaceCustDraw.OnPrePaint( idCtrl, ref nmcd );
                    break;
                case (int)CustomDrawDefs.CDDS_POSTPAINT:
                        lResult = (Int32)m_interfaceCustDraw.OnPostPaint( idCtrl, ref nmcd );
                    break;
                case (int)CustomDrawDefs.CDDS_PREERASE:
                        lResult = (Int32)m_interfaceCustDraw.OnPreErase( idCtrl, ref nmcd );
                    break;
                case (int)CustomDrawDefs.CDDS_POSTERASE:
                        lResult = (Int32)m_interfaceCustDraw.OnPostErase( idCtrl, ref nmcd );
                    break;
                // Item stages match only the stage value ORed with CDDS_ITEM, so an item pre-paint
                // never reaches the plain OnPrePaint case.
                case (int)( CustomDrawDefs.CDDS_ITEM | CustomDrawDefs.CDDS_PREPAINT):
                        lResult = (Int32)m_interfaceCustDraw.OnItemPrePaint( idCtrl, ref nmcd );
                    break;
                case (int)( CustomDrawDefs.CDDS_ITEM | CustomDrawDefs.CDDS_POSTPAINT ):
                        lResult = (Int32)m_interfaceCustDraw.OnItemPostPaint( idCtrl, ref nmcd );
                    break;


                case (int)( CustomDrawDefs.CDDS_ITEM | CustomDrawDefs.CDDS_PREERASE ):
                        lResult = (Int32)m_interfaceCustDraw.OnItemPreErase( idCtrl, ref nmcd );
                    break;
                case (int)( CustomDrawDefs.CDDS_ITEM | CustomDrawDefs.CDDS_POSTERASE ):
                        lResult = (Int32)m_interfaceCustDraw.OnItemPostErase( idCtrl, ref nmcd );
                    break;
            }


            return lResult;
        }
        #endregion
    }
}
