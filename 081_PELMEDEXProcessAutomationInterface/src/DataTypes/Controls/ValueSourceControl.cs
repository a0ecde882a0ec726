/*
 * Lets the user edit a value source's expression text and commits it only when it validates. Setup
 * binds the source and fills the label and box. Apply sets the new text provisionally and asks the
 * source to validate it. On failure it shows the errors and restores the earlier text and source
 * type. On success it sets the text again with true and refreshes the source label, since setting
 * text can change the source type.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Interop.DataBlobs;

namespace PELMEDEX.ProcessAutomation.DataTypes.Controls
{
    /// <summary>
    /// Edits a value source's expression: the text box holds the expression, Apply sets it (after a syntax check, whose
    /// error shows below the box).
    /// </summary>
    public class ValueSourceControl : UserControl
    {
        private readonly TextBox _expression = new TextBox();
        private readonly Label _source = new Label();
        private readonly Label _error = new Label();
        private readonly Button _apply = new Button();
        private IValueSource _valueSource;

        public ValueSourceControl()
        {
            _source.Dock = DockStyle.Top;
            _source.Height = 20;
            _expression.Dock = DockStyle.Fill;
            _expression.Multiline = true;
            _expression.ScrollBars = ScrollBars.Vertical;
            _error.Dock = DockStyle.Bottom;
            _error.Height = 34;
            _error.ForeColor = System.Drawing.Color.DarkRed;
            _apply.Text = "Apply";
            _apply.Dock = DockStyle.Bottom;
            // The result of Apply is dropped here; a failure shows in the error label instead.
            _apply.Click += delegate { Apply(); };
            // The Fill box is added first so it is docked last and takes the space left by the top
            // label and the bottom error label and button.
            Controls.Add(_expression);
            Controls.Add(_source);
            Controls.Add(_error);
            Controls.Add(_apply);
        }

        public IValueSource ValueSource { get { return _valueSource; } }

        public void Setup(IValueSource valueSource)
        {
            _valueSource = valueSource;
            // Setup needs a non-null source; its type becomes the label text.
            _source.Text = "Source: " + valueSource.SourceType;
            _expression.Text = valueSource.ExpressionText;
            _error.Text = string.Empty;
        }

        /// <summary>Sets the expression of the value source; false (with the error shown) when it does not check.</summary>
        public bool Apply()
        {
            // Apply before Setup does nothing and reports false.
            if (_valueSource == null)
            {
                return false;
            }
            string previous = _valueSource.ExpressionText;
            DataType.BlobSourceType previousSource = _valueSource.SourceType;
            // A provisional set with false so the text can be validated. The committing set with
            // true follows only after validation succeeds.
            _valueSource.SetExpressionText(_expression.Text, false);
            PELMEDEX.ProcessAutomation.Core.ValidationResults results = new PELMEDEX.ProcessAutomation.Core.ValidationResults();
            if (!_valueSource.Validate(results))
            {
                // All errors are shown, one per line.
                _error.Text = string.Join(Environment.NewLine, results.Errors);
                _valueSource.SetExpressionText(previous, false);
                _valueSource.SourceType = previousSource;
                return false;
            }
            _valueSource.SetExpressionText(_expression.Text, true);
            _source.Text = "Source: " + _valueSource.SourceType;
            _error.Text = string.Empty;
            return true;
        }
    }
}
