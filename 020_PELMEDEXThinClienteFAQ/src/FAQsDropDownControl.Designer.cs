using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.eFAQ
{
    partial class FAQsDropDownControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FAQsDropDownControl));
            this._toolstrip = new System.Windows.Forms.ToolStrip();
            this._toolstripdropdownbutton = new System.Windows.Forms.ToolStripDropDownButton();
            this._labelToolStripCoverup = new System.Windows.Forms.Label();
            this._toolstrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolstrip
            // 
            resources.ApplyResources(this._toolstrip, "_toolstrip");
            this._toolstrip.BackColor = System.Drawing.SystemColors.Control;
            this._toolstrip.CanOverflow = false;
            this._toolstrip.GripMargin = new System.Windows.Forms.Padding(0);
            this._toolstrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this._toolstripdropdownbutton});
            this._toolstrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this._toolstrip.Name = "_toolstrip";
            this._toolstrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // _toolstripdropdownbutton
            // 
            this._toolstripdropdownbutton.BackColor = System.Drawing.SystemColors.Control;
            this._toolstripdropdownbutton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this._toolstripdropdownbutton, "_toolstripdropdownbutton");
            this._toolstripdropdownbutton.Name = "_toolstripdropdownbutton";
            this._toolstripdropdownbutton.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            // 
            // _labelToolStripCoverup
            // 
            resources.ApplyResources(this._labelToolStripCoverup, "_labelToolStripCoverup");
            this._labelToolStripCoverup.Name = "_labelToolStripCoverup";
            // 
            // FAQsDropDownControl
            // 
            this.Controls.Add(this._labelToolStripCoverup);
            this.Controls.Add(this._toolstrip);
            this.Name = "FAQsDropDownControl";
            resources.ApplyResources(this, "$this");
            this._toolstrip.ResumeLayout(false);
            this._toolstrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        // Use flow layout in order to let the button get cut off if the text gets too large. This came from experimentation.
        private System.Windows.Forms.ToolStrip _toolstrip;
        private System.Windows.Forms.ToolStripDropDownButton _toolstripdropdownbutton;
        private Label _labelToolStripCoverup;
    }
}
