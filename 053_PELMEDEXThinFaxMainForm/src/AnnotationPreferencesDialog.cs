/*
 * Builds a property editor for one annotation kind at a time. The caller fills the public
 * properties and calls SetEditOptions, then shows the dialog. OnLoad reads the chosen kind and
 * adds only the matching label and control pairs to a top-down panel. Each control writes back
 * into its property as soon as it changes, not when OK is pressed. AddPen instead edits the pen
 * object it is handed and never reassigns the pen property itself. After the dialog closes, the
 * caller reads the same properties back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Edits one annotation (SetEditOptions picks which): text and font, datestamp date/format/font, stamp picture,
	/// rectangle border and fill, line or freehand pen.
	/// </summary>
	internal class AnnotationPreferencesDialog : Form
	{
		/// <summary>
		/// Read only in OnLoad, so SetEditOptions has to be called before the dialog is shown. A
		/// value that matches no case leaves the panel empty, and only the OK and Cancel buttons
		/// appear.
		/// </summary>
		private AnnotationEditOptions _options;
		/// <summary>
		/// Label and control pairs stack top to bottom without wrapping. AutoScroll adds a scroll
		/// bar when a kind needs more height than the 260-pixel client area.
		/// </summary>
		private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(8), AutoScroll = true };

		public AnnotationPreferencesDialog()
		{
			Text = "Annotation Properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(360, 260);
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(190, 8) }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(272, 8) };
			buttons.Controls.AddRange(new Control[] { ok, cancel });
			// The fill panel is added before the bottom strip. WinForms docks controls in reverse
			// collection order, so the strip takes its 40 pixels first and the panel fills only
			// what remains.
			Controls.Add(_panel);
			Controls.Add(buttons);
			AcceptButton = ok; CancelButton = cancel;
		}

		public string TextContents { get; set; }
		public Font TextFont { get; set; }
		public DateTime DatestampDateTime { get; set; }
		public string DatestampFormat { get; set; }
		public Font DatestampFont { get; set; }
		public Image StampImage { get; set; }
		public AnnotationPenInfo RectangleBorder { get; set; }
		public AnnotationBrushInfo RectangleBrush { get; set; }
		public AnnotationPenInfo LinePen { get; set; }
		public AnnotationPenInfo FreehandPen { get; set; }

		public void SetEditOptions(AnnotationEditOptions options) { _options = options; }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			switch (_options)
			{
				case AnnotationEditOptions.Text:
					TextBox text = new TextBox { Multiline = true, Width = 320, Height = 80, Text = TextContents ?? string.Empty, Name = "text" };
					text.TextChanged += delegate { TextContents = text.Text; };
					Add("Text:", text);
					AddFont(() => TextFont, f => TextFont = f);
					break;
				case AnnotationEditOptions.Datestamp:
					// DateTime.MinValue counts as unset and shows the current time instead. The
					// picker's fixed pattern is independent of DatestampFormat, which only affects
					// the preview label.
					DateTimePicker date = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Value = DatestampDateTime == DateTime.MinValue ? DateTime.Now : DatestampDateTime, Width = 200 };
					date.ValueChanged += delegate { DatestampDateTime = date.Value; };
					TextBox format = new TextBox { Text = DatestampFormat ?? "d", Width = 200 };
					Label sample = new Label { AutoSize = true };
					// Stores the format text and redraws the preview. A format that DateTime
					// rejects, such as the lone specifier "q", shows "(invalid format)" instead of
					// throwing, and it is still kept in DatestampFormat.
					EventHandler show = delegate { DatestampFormat = format.Text; try { sample.Text = DatestampDateTime.ToString(format.Text); } catch (FormatException) { sample.Text = "(invalid format)"; } };
					format.TextChanged += show; date.ValueChanged += show;
					// The property is set from the picker first, because the picker may have
					// swapped MinValue for now. One explicit call to show then fills the preview
					// and stores the format, "d" when none was given, even if the user changes
					// nothing.
					DatestampDateTime = date.Value; show(null, EventArgs.Empty);
					Add("Date:", date); Add("Format:", format); Add("Shows:", sample);
					AddFont(() => DatestampFont, f => DatestampFont = f);
					break;
				case AnnotationEditOptions.Stamp:
					PictureBox pic = new PictureBox { Image = StampImage, SizeMode = PictureBoxSizeMode.Zoom, Width = 320, Height = 100, BorderStyle = BorderStyle.FixedSingle };
					Button browse = new Button { Text = "Picture...", AutoSize = true };
					browse.Click += delegate
					{
						// A chosen file replaces both the preview and StampImage at once.
						// Cancelling the file dialog leaves both unchanged.
						using (OpenFileDialog d = new OpenFileDialog { Filter = "Images|*.bmp;*.jpg;*.gif;*.png;*.tif" })
							if (d.ShowDialog(this) == DialogResult.OK) pic.Image = StampImage = Image.FromFile(d.FileName);
					};
					Add("Stamp:", pic); _panel.Controls.Add(browse);
					break;
				case AnnotationEditOptions.Rectangle:
					AddPen("Border:", RectangleBorder);
					CheckBox fill = new CheckBox { Text = "Fill", Checked = RectangleBrush != null, AutoSize = true };
					Button fillColor = new Button { BackColor = RectangleBrush != null ? RectangleBrush.BrushColor : Color.Yellow, Width = 60 };
					// Minimum and Maximum are set before Value in the initializer, so any
					// BrushAlpha from 0 to 255 is accepted. Without a brush, the controls start at
					// yellow and 128.
					NumericUpDown alpha = new NumericUpDown { Minimum = 0, Maximum = 255, Value = RectangleBrush != null ? RectangleBrush.BrushAlpha : 128 };
					// Each change builds a new brush from the current controls, or sets null when
					// Fill is unchecked. Re-checking therefore creates a brush from whatever
					// colour and opacity the controls show.
					EventHandler setFill = delegate { RectangleBrush = fill.Checked ? new AnnotationBrushInfo(fillColor.BackColor, (int)alpha.Value) : null; };
					// setFill runs even when the colour dialog is cancelled; it only rebuilds the
					// brush from unchanged controls.
					fillColor.Click += delegate { using (ColorDialog d = new ColorDialog { Color = fillColor.BackColor }) if (d.ShowDialog(this) == DialogResult.OK) fillColor.BackColor = d.Color; setFill(null, EventArgs.Empty); };
					fill.CheckedChanged += setFill; alpha.ValueChanged += setFill;
					_panel.Controls.Add(fill); Add("Fill colour:", fillColor); Add("Opacity:", alpha);
					break;
				case AnnotationEditOptions.Line: AddPen("Line:", LinePen); break;
				case AnnotationEditOptions.Freehand: AddPen("Freehand:", FreehandPen); break;
			}
		}

		private void Add(string label, Control c)
		{
			_panel.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
			_panel.Controls.Add(c);
		}

		private void AddFont(Func<Font> get, Action<Font> set)
		{
			// The text reads like "Arial, 12pt" once a font exists. get is called three times
			// here, so it should return the same font each time.
			Button b = new Button { Text = get() != null ? get().Name + ", " + get().SizeInPoints + "pt" : "Font...", AutoSize = true };
			b.Click += delegate
			{
				// With no font chosen yet, the dialog starts from this form's own Font.
				using (FontDialog d = new FontDialog { Font = get() ?? Font })
					if (d.ShowDialog(this) == DialogResult.OK) { set(d.Font); b.Text = d.Font.Name + ", " + d.Font.SizeInPoints + "pt"; }
			};
			Add("Font:", b);
		}

		private void AddPen(string label, AnnotationPenInfo pen)
		{
			Button color = new Button { BackColor = pen.PenColor, Width = 60 };
			color.Click += delegate { using (ColorDialog d = new ColorDialog { Color = pen.PenColor }) if (d.ShowDialog(this) == DialogResult.OK) color.BackColor = pen.PenColor = d.Color; };
			// The shown width is clamped to 1..50, so a pen width of 0 shows 1 and 80 shows 50.
			// PenWidth itself is only written when the user changes the value.
			NumericUpDown width = new NumericUpDown { Minimum = 1, Maximum = 50, Value = Math.Max(1, Math.Min(50, pen.PenWidth)) };
			width.ValueChanged += delegate { pen.PenWidth = (int)width.Value; };
			Add(label + " colour", color);
			Add("Width (pixels):", width);
		}
	}
}
