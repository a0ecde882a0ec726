namespace PELMEDEX.ThinClient.eFAQ
{
    partial class QAResult
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QAResult));
            this._panelBackground = new System.Windows.Forms.Panel();
            this._lbExpand = new System.Windows.Forms.Label();
            this._imageListExpand = new System.Windows.Forms.ImageList(this.components);
            this._growLabelQuestion = new eFAQGrowLabel();
            this._growLabelAnswer = new eFAQGrowLabel();
            this._labelSelectBkGd = new System.Windows.Forms.Label();
            this._panelBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelBackground
            // 
            resources.ApplyResources(this._panelBackground, "_panelBackground");
            this._panelBackground.Controls.Add(this._lbExpand);
            this._panelBackground.Controls.Add(this._growLabelQuestion);
            this._panelBackground.Controls.Add(this._growLabelAnswer);
            this._panelBackground.Name = "_panelBackground";
            this._panelBackground.TabStop = true;
            this._panelBackground.DoubleClick += new System.EventHandler(this.QAResult_DoubleClick);
            this._panelBackground.Click += new System.EventHandler(this.QAResult_Click);
            // 
            // _lbExpand
            // 
            resources.ApplyResources(this._lbExpand, "_lbExpand");
            this._lbExpand.ImageList = this._imageListExpand;
            this._lbExpand.Name = "_lbExpand";
            this._lbExpand.Click += new System.EventHandler(this.lbExpand_Click);
            // 
            // _imageListExpand
            // 
            this._imageListExpand.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageListExpand.ImageStream")));
            this._imageListExpand.TransparentColor = System.Drawing.Color.Magenta;
            this._imageListExpand.Images.SetKeyName(0, "up_arrow.bmp");
            this._imageListExpand.Images.SetKeyName(1, "down_arrow.bmp");
            // 
            // _growLabelQuestion
            // 
            this._growLabelQuestion.BackColor = System.Drawing.SystemColors.Window;
            this._growLabelQuestion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this._growLabelQuestion, "_growLabelQuestion");
            this._growLabelQuestion.IsQuestion = false;
            this._growLabelQuestion.LabelWidth = 100;
            this._growLabelQuestion.Name = "_growLabelQuestion";
            this._growLabelQuestion.QAResult = null;
            this._growLabelQuestion.ReadOnly = true;
            this._growLabelQuestion.DoubleClick += new System.EventHandler(this.QAResult_DoubleClick);
            this._growLabelQuestion.Click += new System.EventHandler(this.QAResult_Click);
            // 
            // _growLabelAnswer
            // 
            this._growLabelAnswer.BackColor = System.Drawing.SystemColors.Window;
            this._growLabelAnswer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this._growLabelAnswer, "_growLabelAnswer");
            this._growLabelAnswer.IsQuestion = false;
            this._growLabelAnswer.LabelWidth = 100;
            this._growLabelAnswer.Name = "_growLabelAnswer";
            this._growLabelAnswer.QAResult = null;
            this._growLabelAnswer.ReadOnly = true;
            this._growLabelAnswer.DoubleClick += new System.EventHandler(this.QAResult_DoubleClick);
            this._growLabelAnswer.Click += new System.EventHandler(this.QAResult_Click);
            // 
            // _labelSelectBkGd
            // 
            this._labelSelectBkGd.BackColor = System.Drawing.SystemColors.MenuHighlight;
            resources.ApplyResources(this._labelSelectBkGd, "_labelSelectBkGd");
            this._labelSelectBkGd.Name = "_labelSelectBkGd";
            // 
            // QAResult
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._panelBackground);
            this.Controls.Add(this._labelSelectBkGd);
            this.Name = "QAResult";
            this.Load += new System.EventHandler(this.QAResult_Load);
            this.Click += new System.EventHandler(this.QAResult_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.QAResult_MouseDown);
            this.Resize += new System.EventHandler(this.QAResult_Resize);
            this._panelBackground.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel _panelBackground;
        private eFAQGrowLabel _growLabelQuestion;
        private eFAQGrowLabel _growLabelAnswer;
        private System.Windows.Forms.Label _labelSelectBkGd;
        private System.Windows.Forms.ImageList _imageListExpand;
        private System.Windows.Forms.Label _lbExpand;
    }
}
