/*
 * Makes a link column that dials the phone number in a clicked cell. A click reaches OnClick
 * through DataGridLinkColumn.Edit. It is ignored while ConnManager reports the connection down or
 * the cell is DBNull. Otherwise the number is formatted and, if the result is not empty, the raw
 * cell value goes to AdvancedDialOptionsHelper.BeginDial. The user's ConfirmDial setting decides
 * what goes with it: either a confirmation message from the ConfirmString event or a localized
 * fallback, or a beep and a null message. Link styling and the hand cursor follow ShowGreyText.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices; // For MessageBeep (shown below)
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    public class DataGridPhoneNumberColumn : DataGridLinkColumn
    {
        public DataGridPhoneNumberColumn(string p_strStorageLocation, 
                                        string p_strMappingName,
                                        string p_strHeaderName,
                                        bool p_bVisible) :
                                        base(p_strStorageLocation, p_strMappingName, p_strHeaderName, p_bVisible)
        {
        }

        // MessageBeep

        enum beepType: int
        { 
            SimpleBeep = -1,
            OK = 0,
            Question = 0x20,
            Exclamation = 0x30,
            Asterisk = 0x40,
        } 

        /// <summary>
        /// Win32 call that plays a system sound; used only when dial confirmation is turned off.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool MessageBeep(int uType);

        protected override void OnClick(object CellValue, int rowNum)
        {
            if(ConnManager.Up && CellValue != DBNull.Value)
            {
				// The cast means any non-null cell value that is not a string throws here.
				string strPhone = Directory.GetDisplayPhoneNumber((string) CellValue);
                if(strPhone != null && strPhone.Length > 0)
                {
                    string ConfirmDial;
                    ConnManager.UserSettings.UserSettingsGetValue("ConfirmDial", out ConfirmDial);
                    // Default is on...
                    bool bConfirm = Permissions.IsValueTrue(ConfirmDial, true);
                    // Stays null when confirmation is off, and BeginDial then receives null as the
                    // message.
                    string strMessage = null;
                    if(bConfirm)
                    {
                        try
                        {
                            if(ConfirmString != null)
                            {
                                // Subscribers can supply custom text; with several subscribers
                                // only the last one's return value is used, and an exception is
                                // traced and treated like an empty result.
                                strMessage = ConfirmString(CellValue, rowNum);
                            }
                        }
                        catch(Exception ex)
                        {
                            TraceTopics.Desktop.exception(ex, "DataGridPhoneNumberColumn.OnClick cell:{}", CellValue);
                        }

                        // Null or empty text falls back to the DIAL_CONFIRM resource, formatted
                        // with the display number as its first argument.
                        if(strMessage == null || strMessage.Length == 0)
                        { // Fallback
                            strMessage = string.Format(Localization.LoadString("DIAL_CONFIRM"), strPhone);
                        }

                    }
                    else
                    {
                        // Even though we are skipping verbal confirmation
                        // We must still visually confirm.
                        MessageBeep((int) beepType.SimpleBeep);
                        bConfirm = true;
                        TraceTopics.Desktop.note("DataGridPhoneNumberColumn confirm turned off");
                    }
                    // The unformatted cell value is what gets dialed; strPhone only feeds the
                    // emptiness check and the fallback message.
                    AdvancedDialOptionsHelper.Instance.BeginDial((string) CellValue, strMessage, null);
                }
            }
            // The base OnClick runs on every click, including clicks that were ignored above.
            base.OnClick (CellValue, rowNum);
        }

        /// <summary>
        ///  Allows you to pass in a delegate to update the confirmation message string
        /// </summary>
        public event ConfirmStringDelegate ConfirmString;
        public delegate string ConfirmStringDelegate(object CellValue, int rowNum);

        public override bool ShowHandCursor(int rowNum)
        {
            // rowNum is not used, so every row gets the same answer; greyed columns get neither
            // the hand cursor nor link styling, the same rule as ShowAsLink.
            return !ShowGreyText;
        }

        /// <summary>
        /// Display the phone number as a link
        /// </summary>
        public override bool ShowAsLink()
        {
            return !ShowGreyText;
        }
    }
}
