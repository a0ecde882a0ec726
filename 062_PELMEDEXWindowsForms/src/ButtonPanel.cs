/*
 * Bottom-docked strip of dialog buttons. The Buttons collection adds and removes buttons as child
 * controls and requests a layout each time. OnLayout places the visible buttons from the right
 * edge leftwards in AbsolutePosition order. BeginInit and EndInit hold layout back while the
 * designer fills the collection, then lay out once at the end. OnPaint draws the optional divider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>
    /// The strip of dialog buttons at the bottom of a form: the buttons sit right-aligned, ordered by AbsolutePosition,
    /// under a divider line (ShowDivider).
    /// </summary>
    public class ButtonPanel : Panel, ISupportInitialize
    {
        private const int ButtonSpacing = 6;
        private const int PanelMargin = 8;
        private readonly ButtonCollection _buttons;
        private bool _showDivider = true;
        private bool _initializing;

        public ButtonPanel()
        {
            _buttons = new ButtonCollection(this);
            Dock = DockStyle.Bottom;
            // Room for a 23 px button with the margin above and below: 23 + 2*8 = 39.
            Height = 23 + 2 * PanelMargin;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IList<ButtonPanelButton> Buttons { get { return _buttons; } }

        [DefaultValue(true)]
        public bool ShowDivider
        {
            get { return _showDivider; }
            set
            {
                _showDivider = value;
                Invalidate();
            }
        }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            // One layout after initialization catches up on everything skipped while _initializing
            // was set.
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_initializing)
            {
                return;
            }
            // Sorting a copy leaves the collection's own order untouched.
            List<ButtonPanelButton> ordered = new List<ButtonPanelButton>(_buttons);
            ordered.Sort((a, b) => a.AbsolutePosition.CompareTo(b.AbsolutePosition));
            int x = ClientSize.Width - PanelMargin;
            // Walking from the highest AbsolutePosition puts that button rightmost. Width 300 and
            // two 75 px buttons give x = 300-8-75 = 217 for the last and 217-6-75 = 136 for the
            // one before. Hidden buttons take no space.
            for (int i = ordered.Count - 1; i >= 0; i--)
            {
                ButtonPanelButton button = ordered[i];
                if (!button.Visible)
                {
                    continue;
                }
                x -= button.Width;
                button.Location = new Point(x, (ClientSize.Height - button.Height) / 2);
                x -= ButtonSpacing;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_showDivider)
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, ClientSize.Width, 0);
                // A dark line over a light one gives an etched divider along the top edge.
                e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, ClientSize.Width, 1);
            }
        }

        /// <summary>The panel's buttons; adding one puts it on the panel.</summary>
        private sealed class ButtonCollection : System.Collections.ObjectModel.Collection<ButtonPanelButton>
        {
            private readonly ButtonPanel _owner;

            public ButtonCollection(ButtonPanel owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, ButtonPanelButton item)
            {
                base.InsertItem(index, item);
                _owner.Controls.Add(item);
                _owner.PerformLayout();
            }

            protected override void RemoveItem(int index)
            {
                // The control is removed before the base call, while this[index] still refers to
                // the button.
                _owner.Controls.Remove(this[index]);
                base.RemoveItem(index);
                _owner.PerformLayout();
            }
        }
    }
}
