using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// A toast that displays an image and two lines of text.
    /// </summary>
    public class ImageTextToast : Toast
    {
        /// <summary>
        /// Matches SetToastTitleText and SetToastText, so BeginInvoke can re-enter them on the UI
        /// thread.
        /// </summary>
        public delegate void StringParamDelegate(string StringValue);
        /// <summary>
        /// Matches SetToastImage, used the same way for the marshalled call.
        /// </summary>
        public delegate void ImageParamDelegate(Image ImageValue);

        /// <summary>
        /// A dissolve timeout in seconds, as RunImageTextToast takes it. Nothing in this class
        /// reads it, so callers must pass it in themselves.
        /// </summary>
        public const int DEFAULT_DISSOLVE_TIMEOUT = 8;

        #region Windows Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelImageText;
        private System.Windows.Forms.Label toastText;
        private System.Windows.Forms.PictureBox toastImage;
 
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageTextToast" /> class.
        /// </summary>
        public ImageTextToast()
        {
            // Controls must exist before any setter runs, because the setters write straight into
            // toastText and toastImage.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageTextToast" /> class.
        /// </summary>
        /// <param name="TitleText">The toast title text.</param>
        /// <param name="ToastText">The toast text.</param>
        /// <param name="Image32">The toast image.</param>
        public ImageTextToast(string TitleText, string ToastText, Image Image32)
            : this()
        {
            using (ScopeTrace scope = TraceTopics.Alerting.scope("Alerting.IconTextToast (ctor)"))
            {
                // Each setter may only queue its work through BeginInvoke when called off the UI
                // thread. The text can then appear after the constructor has returned.
                SetToastTitleText(TitleText);
                SetToastText(ToastText);
                SetToastImage(Image32);
            }
        }      
       
        /// <summary>
        /// Sets the title text for the toast.
        /// </summary>
        /// <param name="TitleText">The new title text.</param>
        public void SetToastTitleText(string TitleText)
        {
            // Off the UI thread the call is queued with BeginInvoke and this method returns at
            // once. The title is not set yet when it returns.
            if (this.InvokeRequired)
            {
                TraceTopics.Alerting.note("IconTextToast.SetToastTitleText (invoke)");
                // BeginInvoke needs a window handle. On a form whose handle has not been created
                // it throws rather than queueing.
                this.BeginInvoke(new StringParamDelegate(SetToastTitleText), new object[] { TitleText });							
            }
            else
            {
                using (ScopeTrace scope = TraceTopics.Alerting.scope("IconTextToast.SetToastTitleText"))
                {
                    TraceTopics.Alerting.note("TitleText='{}'", TitleText);
                    // The form caption acts as the toast title.
                    this.Text = TitleText;
                }
                
            }
        }

        /// <summary>
        /// Sets the text for the toast.
        /// </summary>
        /// <param name="ToastText">The new toast text.</param>
        public void SetToastText(string ToastText)
        {
            // Same marshalling rule as SetToastTitleText: off-thread callers return before the
            // label changes.
            if (this.InvokeRequired)
            {
                TraceTopics.Alerting.note("IconTextToast.SetToastText (invoke)");
                this.BeginInvoke(new StringParamDelegate(SetToastText), new object[] { ToastText });
            }
            else
            {
                using (ScopeTrace scope = TraceTopics.Alerting.scope("IconTextToast.SetToastText"))
                {
                    TraceTopics.Alerting.note("ToastText='{}'", ToastText);
                    // A null value leaves the label showing empty text.
                    this.toastText.Text = ToastText;
                }
            }
        }

        /// <summary>
        /// Sets the toast image.
        /// </summary>
        /// <param name="Image32">The new toast image.</param>
        public void SetToastImage(Image Image32)
        {
            // Same marshalling rule as the other setters. The image reference is passed on to the
            // UI thread unchanged.
            if (this.InvokeRequired)
            {
                TraceTopics.Alerting.note("IconTextToast.SetToastImage (invoke)");
                this.BeginInvoke(new ImageParamDelegate(SetToastImage), new object[] { Image32 });
            }
            else
            {
                using (ScopeTrace scope = TraceTopics.Alerting.scope("IconTextToast.SetToastImage"))
                {
                    // Only records whether the image is null. Null is accepted and clears the
                    // picture box.
                    TraceTopics.Alerting.note("Image is {}null.", (Image32 != null)?"not ":"" );
                    // The picture box shows the caller's Image object directly, and this method
                    // does not dispose it.
                    this.toastImage.Image = Image32;
                }

            }
        }
       
        /// <summary>
        /// Runs a toast with an image and text.
        /// </summary>
        /// <param name="TitleText">The toast title text.</param>
        /// <param name="ToastText">The toast text.</param>
        /// <param name="Image32">The toast image.</param>
        /// <param name="DissolveTimeout">The dissolve timeout (in seconds).</param>
        public static void RunImageTextToast(string TitleText, string ToastText, Image Image32, int DissolveTimeout)
        {
            // Trace method entry.
            using (ScopeTrace scope = TraceTopics.Alerting.scope("IconTextToast.RunIcontTextToast"))
            {
                TraceTopics.Alerting.note("TitleText='{}', ToastText='{}', DissolveTimeout={}", TitleText,
                                              ToastText, DissolveTimeout);
                // Create a new toast with an image and text.
                ImageTextToast toast = new ImageTextToast(TitleText, ToastText, Image32);
                // DissolveTimeoutInSecs and DisplayToUser belong to the Toast base class. How they
                // treat zero or negative values is decided there.
                TraceTopics.Alerting.note("Toast created.  Setting dissolve timeout to be {} second(s).",
                                              DissolveTimeout);
                // Set the dissolve timeout.
                toast.DissolveTimeoutInSecs = DissolveTimeout;
                // Display the toast to the user.
                TraceTopics.Alerting.note("Showing toast to user by calling DisplayToUser");
                // The toast is set up completely before it is shown, so it never appears without
                // its timeout.
                toast.DisplayToUser();
            }
        }

        /// <summary>
        /// Runs the image text toast without exceptions.
        /// </summary>
        /// <param name="TitleText">The toast title text.</param>
        /// <param name="ToastText">The toast text.</param>
        /// <param name="Image32">The toast image.</param>
        /// <param name="DissolveTimeout">The dissolve timeout (in seconds).</param>
        public static bool RunImageTextToastNoThrow(string TitleText, string ToastText, Image Image32, int DissolveTimeout)
        {
            using (ScopeTrace scope = TraceTopics.Alerting.scope("IconTextToast.RunImageTextToastNoThrow"))
            {
                // Starts true and is cleared only when RunImageTextToast throws.
                bool result = true;

                // Run the Image test toast code in a try/catch.
                try
                {
                    // Every exception is caught here, including ones from the constructor's
                    // BeginInvoke calls and from DisplayToUser.
                    RunImageTextToast(TitleText, ToastText, Image32, DissolveTimeout);
                }
                catch (Exception exc)
                {
                    // The exception is logged and swallowed. Callers learn of the failure only
                    // through the false return.
                    TraceTopics.Alerting.exception(exc, "Eating exception caught from RunImageTextToast.  Setting return value to false.");
                    result = false;
                }

                TraceTopics.Alerting.verbose("Return: {}", result);

                // Return the result.
                return result;
            }
        }
            

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on explicit disposal, not during finalization.
            if( disposing ){
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Always runs, so the base Toast cleanup happens on both paths.
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageTextToast));
            this.panelImageText = new System.Windows.Forms.Panel();
            this.toastText = new System.Windows.Forms.Label();
            this.toastImage = new System.Windows.Forms.PictureBox();
            this.panelImageText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toastImage)).BeginInit();
            this.SuspendLayout();
            // 
            // panelImageText
            // 
            this.panelImageText.Controls.Add(this.toastText);
            this.panelImageText.Controls.Add(this.toastImage);
            resources.ApplyResources(this.panelImageText, "panelImageText");
            this.panelImageText.Name = "panelImageText";
            // 
            // toastText
            // 
            resources.ApplyResources(this.toastText, "toastText");
            this.toastText.Name = "toastText";
            // 
            // toastImage
            // 
            resources.ApplyResources(this.toastImage, "toastImage");
            this.toastImage.Name = "toastImage";
            this.toastImage.TabStop = false;
            // 
            // ImageTextToast
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.panelImageText);
            this.Name = "ImageTextToast";
            this.panelImageText.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toastImage)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion // Component Designer generated code
        #endregion // Windows Designer generated code
        
    }
}
