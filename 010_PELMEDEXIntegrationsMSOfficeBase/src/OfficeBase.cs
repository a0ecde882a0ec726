/*
 * Process-wide support for the Office integration: shared constants, a localized toolbar label, a
 * hidden prime form and image assignment that preserves the clipboard. The static constructor runs
 * once before any member is first used. It loads the label and, if no PrimeForm exists yet,
 * creates an OfficeBasePrimeForm off-screen, shows it so its window handle is created, then hides
 * it. ConvertImage derives from AxHost only to reach its protected static
 * GetIPictureDispFromPicture, and ImageHelpers uses it for all conversions. OfficeBasePrimeForm
 * supplies the help file path and a small designer-built layout.
 */
using System;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using System.Runtime.CompilerServices;


namespace PELMEDEX.Integrations.MSOffice.Base
{
	public class OfficeBase
	{
		/// <summary>
		/// The trailing dot is required, because manifest resource names are built by appending a
		/// file name directly, as HelpButtonIcon does with "help16.ico".
		/// </summary>
		public const string AssemblyNamespacePrefix = "PELMEDEX.Integrations.MSOffice.Base.";
		public const string HELP_FILE_NAME_PRIMARY = "icoe.chm";	// new help file for "ICOE"
		public const string HELP_FILE_NAME_BACKUP = "icnet.chm";	// old help file for "ICNET"

		
        /// <summary>
        /// Static field initializers run before the static constructor body, so the null check
        /// there sees whatever PrimeForm.Form held at type initialization.
        /// </summary>
        private static PrimeForm s_primeForm = PrimeForm.Form;
		/// <summary>
		/// Missing.Value is the value passed for optional COM parameters that are left unset.
		/// </summary>
		public static object omissing = System.Reflection.Missing.Value;
        private static string s_callControlToolbarLabel;

		static OfficeBase()
		{
            s_callControlToolbarLabel = Localization.LoadString("TOOLBAR_CALL_CONTROL");

			// Find the primeform
            if (s_primeForm == null)
			{
				s_primeForm = new OfficeBasePrimeForm();
				// Coordinates of -10000 place the window off-screen, so the brief Show below is
				// not seen on any normal display.
				s_primeForm.Left = -10000;
				s_primeForm.Top = -10000;
				// Show creates the window handle; setting Visible to false right afterwards hides
				// the form while keeping that handle.
				s_primeForm.Show();
				s_primeForm.Visible = false;
			}
		}

		public static PrimeForm BasePrimeForm
		{
			get
			{
                // Reads PrimeForm.Form directly rather than the s_primeForm field.
                return PrimeForm.Form;
			}
		}

		public static bool InvokeRequired
		{
			get
			{
                // Returns false when there is no prime form, so callers then run their code on the
                // current thread.
                return PrimeForm.Form != null && PrimeForm.Form.InvokeRequired;    
			}
		}

        public static string CallControlToolbarLabel
        {
            get
            {
                return s_callControlToolbarLabel;
            }
        }

        public static void SetImages(ImageSetter imageSetterFunc)
        {
            using (TraceTopics.OfficeBase.scope("SetImages(imageSetterFunc)"))
            {
                if (imageSetterFunc != null)
                {
                    // The second delegate is null, so only one setter runs, under the same
                    // clipboard protection.
                    SetImages(imageSetterFunc, null);
                }
                else
                {
                    TraceTopics.OfficeBase.warning("null delegate ( imageSetterFunc ) passed in to SetImages.  Nothing to do.");
                }
            }
        }


        /// <summary>
        /// Runs one or both setters while holding ClipboardHelpers.s_clipboardLock. A clipboard
        /// snapshot is taken first and restored in the finally block, so the clipboard ends up with
        /// the contents captured before the setters ran, even if a setter throws.
        /// </summary>
        public static void SetImages(ImageSetter imageSetterFunc1, ImageSetter imageSetterFunc2)
        {
            using (ScopeTrace stMethodScope = TraceTopics.OfficeBase.scope("SetImages(imageSetterFunc1, imageSetterFunc2)"))
            {
                if (imageSetterFunc1 != null || imageSetterFunc2 != null)
                {
                    DataObject snapshot = null;

                    lock (ClipboardHelpers.s_clipboardLock)
                    {
                      try
                      {
                          TraceTopics.OfficeBase.verbose("Obtaining Clipboard snapshot");
                          snapshot = ClipboardHelpers.GetClipboardSnapshot();
                          if (imageSetterFunc1 != null)
                          {
                              // If this setter throws, the catch below is reached and
                              // imageSetterFunc2 is never called.
                              imageSetterFunc1();
                          }
                          if (imageSetterFunc2 != null)
                          {
                              imageSetterFunc2();
                          }
                      }
                      catch (Exception ex)
                      {
                          TraceTopics.OfficeBase.exception(ex,"Exception caught assigning images");
                      }
                      finally
                      {
                          // If taking the snapshot failed or returned null, nothing is restored
                          // and the clipboard keeps whatever the setters left on it.
                          if (snapshot != null)
                          {
                            TraceTopics.OfficeBase.verbose("Restoring clipboard contents.");
                            ClipboardHelpers.RestoreClipboardSnapshot(snapshot);  
                          }
                      }  
                    }
                
                }
                else
                {
                    TraceTopics.OfficeBase.warning("null imageSetterFunc1 & imageSetterFunc2 delegate passed in to SetImages.  Nothing to do.");
                }
            }
        }

        public delegate void ImageSetter();
    }
		
	public class ConvertImage : System.Windows.Forms.AxHost
	{
		/// <summary>
		/// ConvertImage is not hosted as a control here; the derived class exists to call AxHost's
		/// protected static conversion method.
		/// </summary>
		public ConvertImage() : base ("59EE46BA-677D-4d20-BF10-8D8067CB8B33") 
		{
		}
		public stdole.IPictureDisp ConvertBitmap(Bitmap bmp)
		{			
			return (stdole.IPictureDisp) System.Windows.Forms.AxHost.GetIPictureDispFromPicture(bmp);
		}
			
		public stdole.IPictureDisp ConvertIcon(Icon ico)
		{
			if (ico != null)
			{
				// A null icon yields null without calling the converter.
				return ConvertBitmap(ico.ToBitmap());
			}
			return null;
		}
	}

	
	public class OfficeBasePrimeForm : PrimeForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel bottomPanel;
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Looks in the directory of the executing assembly for the primary help file. If that file
		/// is absent, the backup path is returned without checking whether the backup file exists.
		/// </summary>
		public override string HelpFile
		{
			get
			{
				string fileName = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location );

				if (System.IO.File.Exists(System.IO.Path.Combine(fileName, OfficeBase.HELP_FILE_NAME_PRIMARY)))
				{
					// try new help file
					fileName = System.IO.Path.Combine(fileName, OfficeBase.HELP_FILE_NAME_PRIMARY);
					TraceTopics.OfficeBase.note("Found '{}'.  Using that help file.");
				}
				else
				{
					// default back to old help file
					fileName = System.IO.Path.Combine(fileName, OfficeBase.HELP_FILE_NAME_BACKUP);
					TraceTopics.OfficeBase.note("Didn't find '{}', using '{}' for help file.", new object[] { OfficeBase.HELP_FILE_NAME_PRIMARY, OfficeBase.HELP_FILE_NAME_BACKUP });
				}
				
				TraceTopics.OfficeBase.note("Returning '{}' for help file name.", new object[] { fileName });
				return fileName;
			}
		}

		/// <summary>
		/// Exposes label2, a label inside topPanel, for code that needs a control already parented
		/// to this form.
		/// </summary>
		public System.Windows.Forms.Control DummyParentControl
		{
			get
			{
				return label2;
			}
		}

		public OfficeBasePrimeForm()
		{
			if (this.DesignMode)
			{
				this.Left = 0;
				this.Top = 0;
			}
			else
			{
				this.Left = 50;
				this.Top = 50;
			}
			// InitializeComponent runs after this and sets ClientSize to 224x70, so these width
			// and height values are replaced.
			this.Width = 50;
			this.Height = 50;

			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.topPanel = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.topPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.label2);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(224, 32);
			this.topPanel.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(192, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Interaction Client Prime Form";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			// 
			// bottomPanel
			// 
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bottomPanel.Location = new System.Drawing.Point(0, 32);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(224, 38);
			this.bottomPanel.TabIndex = 0;
			// 
			// OfficeBasePrimeForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(224, 70);
			this.ControlBox = false;
			this.Controls.Add(this.bottomPanel);
			this.Controls.Add(this.topPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OfficeBasePrimeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "OfficeBase - PrimeForm";
			this.TopMost = true;
			this.topPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
