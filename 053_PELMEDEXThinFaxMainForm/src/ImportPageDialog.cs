/*
 * Lets the user pick pages and one shared layout before pages are inserted. The caller calls
 * AddPage once per page, shows the dialog, then reads SelectedPages. AddPage keeps three lists in
 * step: the page collection, the thumbnail list and the list view items. The four combo boxes
 * apply to every checked page at once, and their values are copied into the pages only when
 * SelectedPages is read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Choose which pages of an image file to insert, and how each is laid out: paper size, orientation, quality and fit.
	/// </summary>
	internal class ImportPageDialog : Form
	{
		private readonly ImportPageCollection _pages = new ImportPageCollection();
		private readonly ListView _list = new ListView { CheckBoxes = true, Location = new Point(8, 8), Size = new Size(300, 300), View = View.LargeIcon };
		private readonly ImageList _thumbs = new ImageList { ImageSize = new Size(96, 96), ColorDepth = ColorDepth.Depth24Bit };
		/// <summary>
		/// Each box is a fixed drop-down of every value of its enum, starting on the first value.
		/// </summary>
		private readonly ComboBox _size = Combo(typeof(PageSize)), _orientation = Combo(typeof(Orientation)), _quality = Combo(typeof(ImageQuality)), _stretch = Combo(typeof(StretchOption));

		public ImportPageDialog()
		{
			Text = "Insert Pages";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(500, 350);
			_list.LargeImageList = _thumbs;
			Controls.Add(_list);
			// Quality and fit start on Fine and MaintainRatio instead of their enums' first
			// values; paper size and orientation keep the first value.
			_quality.SelectedItem = ImageQuality.Fine; _stretch.SelectedItem = StretchOption.MaintainRatio;
			int y = 8;
			foreach (var row in new[] { new { L = "Paper:", C = _size }, new { L = "Orientation:", C = _orientation }, new { L = "Quality:", C = _quality }, new { L = "Fit:", C = _stretch } })
			{
				Controls.Add(new Label { Text = row.L, Location = new Point(316, y + 3), AutoSize = true });
				row.C.SetBounds(390, y, 100, 22);
				Controls.Add(row.C);
				y += 30;
			}
			Button ok = new Button { Text = "Insert", DialogResult = DialogResult.OK, Location = new Point(334, 315) }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(415, 315) };
			Controls.AddRange(new Control[] { ok, cancel });
			AcceptButton = ok; CancelButton = cancel;
		}

		private static ComboBox Combo(Type e)
		{
			ComboBox c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
			foreach (object v in Enum.GetValues(e)) c.Items.Add(v);
			c.SelectedIndex = 0;
			return c;
		}

		public int PageCount { get { return _pages.Count; } }

		public void AddPage(FaxImportPage page)
		{
			_pages.Add(page);
			Bitmap thumb = new Bitmap(96, 96);
			using (Graphics g = Graphics.FromImage(thumb))
			{
				g.Clear(Color.White);
				// The page is scaled by the tighter of the two ratios and centred on white. For a
				// 1700 x 2200 page, s = 96/2200 ≈ 0.0436, giving 74 x 96 drawn about 11 pixels
				// from the left.
				float s = Math.Min(96f / page.PageImage.Width, 96f / page.PageImage.Height);
				g.DrawImage(page.PageImage, (96 - page.PageImage.Width * s) / 2, (96 - page.PageImage.Height * s) / 2, page.PageImage.Width * s, page.PageImage.Height * s);
			}
			_thumbs.Images.Add(thumb);
			// The label counts pages in the order they were added, and the image index points at
			// the thumbnail just added. Tag holds the page so SelectedPages can recover it.
			_list.Items.Add(new ListViewItem("Page " + _pages.Count, _thumbs.Images.Count - 1) { Checked = true, Tag = page });
		}

		/// <summary>The checked pages, with the chosen layout.</summary>
		public ImportPageCollection SelectedPages
		{
			// Each read writes the current combo choices into the checked page objects themselves,
			// in list order. Unchecked pages keep whatever layout they had.
			get
			{
				ImportPageCollection c = new ImportPageCollection();
				foreach (ListViewItem i in _list.Items)
				{
					if (!i.Checked) continue;
					FaxImportPage p = (FaxImportPage)i.Tag;
					p.PageSize = (PageSize)_size.SelectedItem; p.Orientation = (Orientation)_orientation.SelectedItem;
					p.ImageQuality = (ImageQuality)_quality.SelectedItem; p.StretchOption = (StretchOption)_stretch.SelectedItem;
					c.Add(p);
				}
				return c;
			}
		}
	}
}
