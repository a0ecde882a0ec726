/*
 * Supplies a fixed label and an optional image to the ToastAction base, refreshing them once in
 * the constructor after both fields are set. OnAction does nothing. Subclasses can switch the
 * action on or off through UpdateEnableAction, which stores the flag read by EnableAction and then
 * calls UpdateAction.
 */
using System;
using System.Drawing;

namespace PELMEDEX.ThinClient.Alerting
{
    public class TextToastAction : ToastAction
    {
        private String m_Text;
        private Image m_Image;
        private Boolean m_EnableAction = true;

        public TextToastAction(String text)
            : this(text, null)
        {
        }

        public TextToastAction(String text, Image image)
        {
            this.m_Text = text;
            this.m_Image = image;
            UpdateLabelAndIcon();
        }

        protected override Image ActionImage
        {
            get { return m_Image; }
        }

        protected override String ActionLabel
        {
            get { return m_Text; }
        }

        protected override Boolean EnableAction()
        {
            return m_EnableAction;
        }

        protected void UpdateEnableAction(Boolean value)
        {
            m_EnableAction = value;
            UpdateAction();
        }

        protected override void OnAction()
        {

        }
    }
}
