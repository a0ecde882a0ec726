/*
 * Shows a dialog listing every assembly loaded in the current AppDomain, with file name, file
 * version, last write time and folder. The form is its own ListView sorter. Clicking a header
 * flips the sort direction and picks that column, and Compare orders rows by that column's text.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace PELMEDEX.ThinClient.Desktop
{
	internal class Assemblies : Form, IComparer
	{
        private System.Windows.Forms.ListView _listAssemblies;
        private System.Windows.Forms.ColumnHeader _columnAssemblyName;
        private System.Windows.Forms.ColumnHeader _columnAssemblyVersion;
        private System.Windows.Forms.ColumnHeader _columnAssemblyDate;
        private System.Windows.Forms.ColumnHeader _columnAssemblyPath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Index into SubItems; 0 is the file name. It starts at 0, so the first sort is by name,
        /// ascending as set in InitializeComponent.
        /// </summary>
        private int SortCol;

		public Assemblies()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This must follow InitializeComponent, which creates the list.
			_listAssemblies.ListViewItemSorter = this;


			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				// Any assembly whose path or file data cannot be read, such as a dynamic assembly
				// whose CodeBase throws, is skipped without a row.
				try
				{
					Uri u = new Uri(asm.CodeBase);
					string path = u.LocalPath;

					FileInfo fi = new FileInfo(path);
					FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);

					ListViewItem item = new ListViewItem(fi.Name);
					item.SubItems.Add(fvi.FileVersion);
					// The date is stored as text in the current culture format, and Compare sorts
					// it as text.
					item.SubItems.Add(fi.LastWriteTime.ToString("G",DateTimeFormatInfo.CurrentInfo));
					item.SubItems.Add(fi.DirectoryName);

					_listAssemblies.Items.Add(item);
				}
				catch(Exception)
				{
				}
			}

			_listAssemblies.Sort();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._listAssemblies = new System.Windows.Forms.ListView();
            this._columnAssemblyName = new System.Windows.Forms.ColumnHeader();
            this._columnAssemblyVersion = new System.Windows.Forms.ColumnHeader();
            this._columnAssemblyDate = new System.Windows.Forms.ColumnHeader();
            this._columnAssemblyPath = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // _listAssemblies
            // 
            this._listAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._listAssemblies.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnAssemblyName,
            this._columnAssemblyVersion,
            this._columnAssemblyDate,
            this._columnAssemblyPath});
            this._listAssemblies.FullRowSelect = true;
            this._listAssemblies.Location = new System.Drawing.Point(8, 8);
            this._listAssemblies.Name = "_listAssemblies";
            this._listAssemblies.Size = new System.Drawing.Size(816, 184);
            this._listAssemblies.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._listAssemblies.TabIndex = 2;
            this._listAssemblies.UseCompatibleStateImageBehavior = false;
            this._listAssemblies.View = System.Windows.Forms.View.Details;
            this._listAssemblies.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnClick);
            // 
            // _columnAssemblyName
            // 
            this._columnAssemblyName.Text = "File Name";
            this._columnAssemblyName.Width = 182;
            // 
            // _columnAssemblyVersion
            // 
            this._columnAssemblyVersion.Text = "Version";
            this._columnAssemblyVersion.Width = 100;
            // 
            // _columnAssemblyDate
            // 
            this._columnAssemblyDate.Text = "Date";
            this._columnAssemblyDate.Width = 124;
            // 
            // _columnAssemblyPath
            // 
            this._columnAssemblyPath.Text = "Path";
            this._columnAssemblyPath.Width = 360;
            // 
            // Assemblies
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(832, 202);
            this.Controls.Add(this._listAssemblies);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "Assemblies";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " Loaded Assemblies";
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The direction flips on every click, even when a different column is clicked; Sort runs
		/// only after SortCol is updated.
		/// </summary>
		private void OnColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			if (_listAssemblies.Sorting == SortOrder.Ascending)
			{
				_listAssemblies.Sorting = SortOrder.Descending;
			}
			else
			{
				_listAssemblies.Sorting = SortOrder.Ascending;
			}
			
			SortCol = e.Column;
			_listAssemblies.Sort();
		}

		/// <summary>
		/// Compares the SortCol text of two rows with String.Compare; descending order swaps the
		/// arguments. Each row has four entries, so indexes 0 to 3 are valid.
		/// </summary>
		public int Compare(System.Object x, System.Object y)  
		{
			if (_listAssemblies.Sorting == SortOrder.Ascending)
			{
				return String.Compare (((ListViewItem)x).SubItems[SortCol].Text, ((ListViewItem)y).SubItems[SortCol].Text);
			}
			else
			{
				return String.Compare (((ListViewItem)y).SubItems[SortCol].Text, ((ListViewItem)x).SubItems[SortCol].Text);
			}
		}
	}
}
