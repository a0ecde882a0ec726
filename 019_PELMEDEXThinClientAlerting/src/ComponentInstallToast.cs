using System;

using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using PELMEDEX.ThinClient.Resources;


namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// An image-and-text toast that reports whether a named component installed successfully.
    /// </summary>
    public class ComponentInstallToast : ImageTextToast
    {
        /// <summary>
        /// Hides the base class field of the same name. Each class disposes its own container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Constructors

        /// <summary>
        /// Constructor of ComponentInstallToast
        /// </summary>
        public ComponentInstallToast()
        {
            // The base constructor has already run its own InitializeComponent, and this one
            // layers this class's resources on top.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor of ComponentInstallToast
        /// </summary>
        /// <param name="ComponentDisplayName">Friendly name of the component being toasted</param>
        /// <param name="InstallSucceeded">Status of the install at the time of calling</param>
        public ComponentInstallToast(string ComponentDisplayName, Boolean InstallSucceeded)
        {
            // The trace scope uses the static method's name, so constructor calls show up under
            // RunInstallationToast in the trace.
            using (ScopeTrace scope = TraceTopics.Alerting.scope("ComponentInstallToast.RunInstallationToast"))
            {
                TraceTopics.Alerting.note("ComponentDisplayName='{}', InstallSucceeded={}", ComponentDisplayName, 
                                             InstallSucceeded);
                // An empty or null name is rejected before any text is set. This keeps the format
                // strings from getting an empty argument.
                if (ComponentDisplayName == null || ComponentDisplayName.Length == 0)
                {
                    TraceTopics.Alerting.error("The component name for an installation toast cannot be null or blank.");
                    // This constructor never calls InitializeComponent, so instances made through
                    // it skip this class's designer resources.
                    throw new ArgumentException("The component display name cannot be null or an empty string.", "ComponentDisplayName");
                }

                // Success and failure differ only in the resource keys and the icon used.
                if (InstallSucceeded)
                {
                    SetToastTitleText(Localization.LoadString("INSTALLATION_SUCCEEDED"));
                    // The localized string must contain a {0} placeholder for the name. A
                    // malformed placeholder makes string.Format throw.
                    SetToastText(string.Format(Localization.LoadString("COMPONENT_INSTALL_SUCCEEDED"), ComponentDisplayName));
                    // ToBitmap makes a new Bitmap on each call, and the toast keeps it.
                    SetToastImage(PELMEDEX.ThinClient.Resources.Misc.SuccessIcon32.ToBitmap());
                }
                else
                {
                    SetToastTitleText(Localization.LoadString("INSTALLATION_FAILED"));
                    SetToastText(string.Format(Localization.LoadString("COMPONENT_INSTALL_FAILED"), ComponentDisplayName));
                    // FailIcon32 takes the place of SuccessIcon32, and the text comes from the
                    // FAILED resource keys.
                    SetToastImage(PELMEDEX.ThinClient.Resources.Misc.FailIcon32.ToBitmap());
                }
            }
        }

        #endregion

        #region Public static methods

        /// <summary>
        /// Run an image text toast notifying the user of an automatic component installation.
        /// </summary>
        /// <param name="ComponentDisplayName">Friendly name of the component being toasted</param>
        /// <param name="DissolveTimeout">Timeout for toast</param>
        /// <param name="InstallSucceeded">Status of the install at the time of calling</param>
        public static void RunInstallationToast(string ComponentDisplayName, int DissolveTimeout, Boolean InstallSucceeded)
        {
            // Same validation as the constructor. This static path builds a plain ImageTextToast,
            // not a ComponentInstallToast.
            using (ScopeTrace scope = TraceTopics.Alerting.scope("ComponentInstallToast.RunInstallationToast"))
            {
                TraceTopics.Alerting.note("ComponentDisplayName='{}', InstallSucceeded={}", ComponentDisplayName,
                                             InstallSucceeded);
                // Throws ArgumentException before any toast is created, so no form is left
                // half-built.
                if (ComponentDisplayName == null || ComponentDisplayName.Length == 0)
                {
                    TraceTopics.Alerting.error("The component name for an installation toast cannot be null or blank.");
                    throw new ArgumentException("The component display name cannot be null or an empty string.", "ComponentDisplayName");
                }

                if (InstallSucceeded)
                {        
                    // The timeout is passed through unchanged. RunImageTextToast applies it and
                    // shows the toast.
                    RunImageTextToast(
                            Localization.LoadString("INSTALLATION_SUCCEEDED"),
                            string.Format(Localization.LoadString("COMPONENT_INSTALL_SUCCEEDED"), ComponentDisplayName),
                            PELMEDEX.ThinClient.Resources.Misc.SuccessIcon32.ToBitmap(), 
                            DissolveTimeout);
                }
                else
                {
                    RunImageTextToast(
                            Localization.LoadString("INSTALLATION_FAILED"),
                            string.Format(Localization.LoadString("COMPONENT_INSTALL_FAILED"), ComponentDisplayName),
                            PELMEDEX.ThinClient.Resources.Misc.FailIcon32.ToBitmap(), 
                            DissolveTimeout);
                }
            }
        }


        /// <summary>
        /// Like RunInstallationToast but without the possibility of exception
        /// </summary>
		/// <param name="ComponentDisplayName">Friendly name of the component being toasted</param>
		/// <param name="DissolveTimeout">Timeout for toast</param>
		/// <param name="InstallSucceeded">Status of the install at the time of calling</param>
        /// <returns>True if success, otherwise false.</returns>
        public static Boolean RunInstallationToastNoThrow(
                string ComponentDisplayName, int DissolveTimeout, Boolean InstallSucceeded)
        {
            // Shares its trace scope name with RunInstallationToast, so the NoThrow wrapper cannot
            // be told apart from it in the trace.
            using (ScopeTrace scope = TraceTopics.Alerting.scope("ComponentInstallToast.RunInstallationToast"))
            {
                bool result = true;

                // Catches both the ArgumentException for a blank name and any failure in creating
                // or showing the toast.
                try
                {
                    // Run the toast.
                    RunInstallationToast(ComponentDisplayName, DissolveTimeout, InstallSucceeded);
                }
                catch (Exception exc)
                {
                    TraceTopics.Alerting.exception(exc, "Exception caught running installation toast.");
                    // Failures reach the caller only as false. The exception goes to the trace.
                    result = false;
                }

                TraceTopics.Alerting.verbose("Return: {}", result);

                // Return the result.
                return result;
            }
        }
        #endregion

        #region Windows Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The local components container is disposed only on explicit disposal.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Hands off to ImageTextToast.Dispose, which disposes its own container.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComponentInstallToast));
            this.SuspendLayout();
            // 
            // ComponentInstallToast
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ComponentInstallToast";
            this.ResumeLayout(false);

        }
        #endregion // Component Designer generated code
        #endregion
    }
}
