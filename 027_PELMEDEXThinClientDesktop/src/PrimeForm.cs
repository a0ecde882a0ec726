using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// The PrimeForm class represents the 1st form loaded in a client.
    /// It's a singlton middle class meant to exist before the client needs to load and
    /// setup its list of connections in its connection form.  This class allows
    /// functions for the tray systems to be per client, and not static.
    /// It's also very fitting that the first form in a client be called the
    /// prime form :)
    /// </summary>
    public class PrimeForm : Form
    {
        private static PrimeForm _primeform;

        /// <summary>
        /// Retrieves the static instance of the PrimeForm class.
        /// </summary>
        public static PrimeForm Form
        {
            // This is null until a PrimeForm has been constructed outside design mode.
            get { return _primeform; }
        }


        /// <summary>
        /// The constructor for the prime form.  It's what will set the static instance
        /// of itself :)
        /// </summary>
        public PrimeForm()
        {
            // In the designer the static instance is left unset and no handlers are attached.
            if (this.DesignMode)
            {
                // Don't configure the form if we are in design time.
                return;
            }

            // The most recently constructed PrimeForm replaces any earlier one as the shared
            // instance.
            _primeform = this;

            Closing += new System.ComponentModel.CancelEventHandler(this.PrimeForm_Closing);
            Closed += new EventHandler(this.PrimeForm_Closed);
            Disposed += new EventHandler(this.PrimeForm_Disposed);
            HandleCreated += new EventHandler(this.PrimeForm_HandleCreated);
            HandleDestroyed += new EventHandler(this.PrimeForm_HandleDestroyed);
        }

        /// <summary>
        /// The Exit method must be overridden by the client and what ever the required procedures it requires
        /// to exit.
        /// </summary>
        public virtual void Exit()
        {
            // This is our virtual function for the client to properly exit itself.
            // Any class derrived from this class must override Exit.
        }

        /// <summary>
        /// The Pop method called from wherever that needs to cause the client
        /// to Pop.
        /// </summary>
        public virtual void Pop()
        {
            Pop(null);
        }

        /// <summary>
        /// The pop method to pops the client.
        /// </summary>
        /// <param name="interaction">
        /// Supplies the <see cref="Interaction"/> to pop. A null value indicates to 
        /// pop without an interaction.
        /// </param>
        public virtual void Pop(Interaction interaction)
        {
            // This is our virtual function for the client to have its
            // way to Pop.  All the parent will know is that its called.
            // All classes descended from this class must override Pop.
        }

        /// <summary>
        /// The string representing the path to the client's compiled help file.
        /// </summary>
        public virtual string HelpFile
        {
            // The base class has no help file; subclasses override this property to provide one.
            get { return null; }
        }

        /// <summary>
        /// Shows the help index view of the current prime form's HTML or CHM help file.
        /// </summary>
        public static void ShowHelpIndex()
        {
            // These static help methods read _primeform directly, so they require a PrimeForm to
            // have been constructed first.
            InteractionHelp.ShowHelpIndex(_primeform, _primeform.HelpFile);
        }

        /// <summary>
        /// Shows the current prime form's HTML or CHM help file.
        /// </summary>
        public static void ShowHelp()
        {
            InteractionHelp.ShowHelp(_primeform, _primeform.HelpFile);
        }

        /// <summary>
        /// Shows the current prime form's HTML or CHM help file using the specified <see cref="HelpNavigator"/>.
        /// </summary>
        /// <param name="navigator">The navigation mode for the help file.</param>
        public static void ShowHelp(HelpNavigator navigator)
        {
            InteractionHelp.ShowHelp(_primeform, _primeform.HelpFile, navigator);
        }

        /// <summary>
        /// Shows the specified topic in the current prime form's HTML or CHM help file.
        /// </summary>
        /// <param name="KeyWord">The keyword to look up in the help file.</param>
        public static void ShowHelp(string KeyWord)
        {
            InteractionHelp.ShowHelp(_primeform, _primeform.HelpFile, KeyWord);
        }

        /// <summary>
        /// Shows the current prime form's HTML or CHM help file using the specified <see cref="HelpNavigator"/>.
        /// and keyword.
        /// </summary>
        /// <param name="navigator">The navigation mode for the help file.</param>
        /// <param name="ID">The keyword to look up in the help file.</param>
        public static void ShowHelp(HelpNavigator navigator, object ID)
        {
            InteractionHelp.ShowHelp(_primeform, _primeform.HelpFile, navigator, ID);
        }

        /// <summary>
        /// Shows the current topic specified by the <see cref="InteractionHelp.HelpIds"/>
        /// in the prime form's HTML or CHM help file.
        /// </summary>
        /// <param name="id">An HelpId value specifying the HELP topic to look up in the help file.</param>
        public static void ShowHelp(InteractionHelp.HelpIds id)
        {
            InteractionHelp.ShowHelp(_primeform, _primeform.HelpFile, id);
        }

        #region Private method

        private void PrimeForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TraceTopics.Desktop.note(@"PrimeForm Closing");
        }

        private void PrimeForm_Closed(object sender, EventArgs e)
        {
            TraceTopics.Desktop.note(@"PrimeForm Closed");
        }

        private void PrimeForm_Disposed(object sender, EventArgs e)
        {
            TraceTopics.Desktop.note(@"PrimeForm Disposed");
        }

        private void PrimeForm_HandleCreated(object sender, EventArgs e)
        {
            TraceTopics.Desktop.note(@"PrimeForm HandleCreated");
        }

        private void PrimeForm_HandleDestroyed(object sender, EventArgs e)
        {
            TraceTopics.Desktop.note(@"PrimeForm HandleDestroyed");
        }

        #endregion
    }
}
