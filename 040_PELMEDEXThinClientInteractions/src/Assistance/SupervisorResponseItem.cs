/*
 * Holds one supervisor response for display: an image index, a message and the raw response text.
 * When built from a help response event, it picks the accept or decline icon and formats a
 * localized message with the responder's name.
 */
using System;

namespace PELMEDEX.ThinClient.Interactions.Assistance
{

    public class SupervisorResponseItem
    {
        /// <summary>
        /// -1 means no icon, which SupervisorResponseComboBox draws as text only.
        /// </summary>
        private int responseImageIndex = -1;
        private string message = String.Empty;
        private string response = String.Empty;
        /// <summary>
        /// Both format strings are loaded for every instance, by every constructor, even where the
        /// constructor does not use them.
        /// </summary>
        private readonly string SUPERVISOR_ACCEPTS_RESPONSE_FORMAT = Localization.LoadString("SUPERVISOR_ACCEPTED_REQUEST");
        private readonly string SUPERVISOR_DECLINES_RESPONSE_FORMAT = Localization.LoadString("SUPERVISOR_DECLINED_REQUEST");   
        private bool willHelp;

        public int ResponseImageIndex
        {
            get { return responseImageIndex; }
            set { responseImageIndex = value; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public string Response
        {
            get { return response; }
            set { response = value; }
        }

        /// <summary>
        /// Only the event-args constructor sets this; the other constructors leave it false.
        /// </summary>
        public bool WillHelp
        {
            get { return willHelp; }
        }

        public SupervisorResponseItem()
        {
        }

        public SupervisorResponseItem(int responseImageIndex, string message, string response)
        {
            this.responseImageIndex = responseImageIndex;
            this.message = message;
            this.response = response;
        }

        public SupervisorResponseItem(PELMEDEX.IceLib.Interactions.AgentHelpResponseEventArgs response)
        {
            this.response = response.Response;
            willHelp = response.WillHelp;

            if (willHelp)
            {
                // Indexes 0 and 1 are positions in the combo box's image list, so that list must
                // hold the accept icon first and the decline icon second.
                responseImageIndex = 0;
                message = String.Format(SUPERVISOR_ACCEPTS_RESPONSE_FORMAT, response.Responder);
            }
            else
            {
                responseImageIndex = 1;
                message = String.Format(SUPERVISOR_DECLINES_RESPONSE_FORMAT, response.Responder);
            }
        }
    }
}
