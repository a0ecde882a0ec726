/*
 * Resizable tool window that shows one value source through a ValueSourceControl filling the form.
 * The window's size and text come from its resources.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes.Controls;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	public class ValueSourceEditor : Form
	{
		public ValueSourceEditor(IValueSource valueSource)
		{
			// A null value source is rejected before any controls are built.
			GuardTrace.ArgumentNotNull(valueSource, "valueSource", TraceTopics.Workspace);

			InitializeComponent();

			ValueSourceControl vals = new ValueSourceControl();
			vals.Setup(valueSource);
			vals.Dock = DockStyle.Fill;

			// The control is added after InitializeComponent, so the resource layout is already
			// applied when it docks.
			this.Controls.Add(vals);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueSourceEditor));
			this.SuspendLayout();
			// 
			// ValueSourceEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ValueSourceEditor";
			this.ResumeLayout(false);

		}

		private IContainer components = null;
	}
}
