using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Telephone display control.  Displays a string of numbers representing
    /// the requested destiantion call id, a string of numbers representing
    /// the duration of the call from the destiantion caller id, and the
    /// the caller id for the destination caller id.
    /// </summary>
    public class TelephoneDisplay : Control
    {
        #region F I E L D S

        private string _dialText;
        private string _callDurationText;
        private string _destinationCallerIdText;
        private IDisplayRenderer _renderer;
        private readonly ToolTip _tooltip;
        private System.ComponentModel.IContainer components;
        #endregion

        #region P R O P E R T I E S

        /// <summary>
        /// Gets or sets the text that represents the destination call id number.  
        /// If this value exceeds the bounds of the control, only the rightmost characters that fit 
        /// within the control will be displayed.
        /// </summary>
        [Browsable(false)]
        public string DialText
        {
            get
            {
                return _dialText;
            }
            set
            {
                // Each text setter invalidates, so the next paint shows the new value. A null
                // value is stored as given.
                _dialText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the text representing the duration of the call with the
        /// destination call id.
        /// </summary>
        [Browsable(false)]
        public string CallDurationText
        {
            get
            {
                return _callDurationText;
            }
            set
            {
                _callDurationText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the text representing the caller id of the destination
        /// call id.
        /// </summary>
        public string DestinationCallerIdText
        {
            get
            {
                return _destinationCallerIdText;
            }
            set
            {
                _destinationCallerIdText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the IDisplayRenderer to use when rendering the display.
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        public IDisplayRenderer DisplayRenderer
        {
            get
            {
                return _renderer;
            }
            set
            {
                // The new renderer is used from the next paint onward. Null makes OnPaint skip
                // rendering.
                _renderer = value;
            }
        }
        #endregion

        #region C O N S T R U C T O R

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TelephoneDisplay()
        {
            InitializeComponent();
            // Double buffering, with all painting done in WM_PAINT, keeps the renderer's
            // full-surface fill from flickering against a separate background erase.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            _renderer = new BlueGradientDisplayRenderer();
            _tooltip = new ToolTip();
            // The delay is in milliseconds.
            _tooltip.InitialDelay = 500;
            _tooltip.IsBalloon = true;
            // DialText is still null here, so the tooltip starts with no text. OnMouseHover
            // supplies the current number on each hover.
            _tooltip.SetToolTip(this, DialText);
        }
        #endregion

        #region M E T H O D S

        /// <summary>
        /// Responds to the Paint event; lets the IDisplayRenderer
        /// do its magic.
        /// </summary>
        /// <param name="pe">Paint event data.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // With no renderer only the base paint runs, and the display shows no text.
            if (_renderer != null)
            {
                _renderer.Render(pe.Graphics, this);
            }
            base.OnPaint(pe);
        }

        /// <summary>
        /// Responds to the MouseHover event; shows the tool tip.
        /// </summary>
        /// <param name="e">Mouse event data.</param>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            // No balloon appears for a null or empty number.
            if (!string.IsNullOrEmpty(DialText))
            {
                _tooltip.Show(DialText, this);
            }
        }

        /// <summary>
        /// Override dispose so the component designer can clean
        /// up the resources it intended to use.
        /// </summary>
        /// <param name="disposing">True if the base implementation of
        /// dispose is called in the derived class; otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TelephoneDisplay
            // 
            this.ResumeLayout(false);

        }
        #endregion
    }
}
