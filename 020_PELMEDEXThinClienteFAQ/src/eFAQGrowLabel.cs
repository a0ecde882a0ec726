/*
 * A read-only, borderless, multiline TextBox used as a label whose height follows its text. Each
 * change to text, font, padding or size, and each set of LabelWidth, measures the word-wrapped
 * text at LabelWidth. The client size is then set to that width and to the measured height plus
 * the vertical padding. It also carries a question flag and a QAResult for callers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.eFAQ
{
    public class eFAQGrowLabel: TextBox
    {
        /// <summary>
        /// Re-entrancy guard, because setting ClientSize raises OnSizeChanged, which calls
        /// resizeLabel again.
        /// </summary>
        private bool _isGrowing;
        private int _labelWidth;
        private bool _isQuestion = false;
        private QAResult _qaResult = null;

        #region Properties

        public bool IsQuestion
        {
            get
            {
                return _isQuestion;
            }
            set
            {
                _isQuestion = value;
            }
        }

        public QAResult QAResult
        {
            get
            {
                return _qaResult;
            }
            set
            {
                _qaResult = value;
            }
        }

        // The width of the label
        // Grow the label's height based on the width of
        // the label and the size of the text. Essentially simulate a "grow only" behavior
        public int LabelWidth
        {
            get
            {
                return _labelWidth;
            }
            set
            {
                // Zero or negative widths are clamped to 0 before the label is resized.
                if (value <= 0)
                {
                    _labelWidth = 0;
                }
                else
                {
                    _labelWidth = value;
                }
                resizeLabel();
            }
        }
    #endregion

        // Constructor
        public eFAQGrowLabel()
        {
            this.SuspendLayout();
            this.AutoSize = false;
            this.ReadOnly = true;
            this.BackColor = SystemColors.Window;
            this.BorderStyle = BorderStyle.None;
            this.Multiline = true;
            this.ResumeLayout(false);
        }

        // Scale the height to accomdate multiple lines when the text wraps or font size changes
        private void resizeLabel()
        {
            if (_isGrowing)
            {
                return;
            }

            try
            {
                // AutoSize is forced off so the ClientSize set below is the one used.
                if(this.AutoSize)
                {
                    this.AutoSize = false;
                }
                
                _isGrowing = true;

                // An unbounded height (Int32.MaxValue) means the measurement is limited only by
                // the width, with word wrapping.
                Size size = new Size(_labelWidth, Int32.MaxValue);
                size = TextRenderer.MeasureText(
                    Text,
                    this.Font,
                    size,
                    TextFormatFlags.WordBreak);
                // For example, width 200, a measured height of 30 and padding of 2 top and bottom
                // give a ClientSize of 200 x 34.
                this.ClientSize = new Size(_labelWidth, size.Height + this.Padding.Vertical);
            }
            finally
            {
                _isGrowing = false;
            }
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            resizeLabel();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            resizeLabel();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            resizeLabel();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            resizeLabel();
        }

    }
}
