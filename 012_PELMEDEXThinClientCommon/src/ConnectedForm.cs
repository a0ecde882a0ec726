/*
 * A form that reacts when an optional connection goes down, by closing or disabling itself as
 * DisconnectedBehavior says. State-change events are passed to the IUserInterfaceContext taken
 * from the service locator, and the check runs inside that call. Events before OnLoad are ignored.
 * OnLoad then checks the state once, so a connection already down at load is still handled.
 * Disposing the form also disposes the connection it was given.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using PELMEDEX.ThinClient.Services;
using PELMEDEX.ThinClient.Controls;

namespace PELMEDEX.ThinClient.Common
{
    public class ConnectedForm : Form
    {
        private readonly IConnectionState _Connection;
        private bool _ViewReady;
        private IContainer components;

        /// <summary>
        /// Disable is the default, as the DefaultValue attribute on the property also declares.
        /// </summary>
        private DisconnectedBehavior _DisconnectedBehavior = DisconnectedBehavior.Disable;


        /// <summary>
        /// Passes null, so this form never subscribes to any connection state.
        /// </summary>
        public ConnectedForm() : this(null)
        {
        }

        public ConnectedForm(IConnectionState connection)
        {
            _Connection = connection;
            InitializeComponent();

            if (_Connection != null)
            {
                _Connection.ConnectionStateChanged += OnConnectionStateChanged;
            }

            Disposed += OnDisposed;
        }

        private void OnDisposed(object sender, EventArgs e)
        {
            if (_Connection != null)
            {
                // The form disposes the connection passed to its constructor, so that connection
                // ends with this form.
                _Connection.Dispose();
            }
        }

        private void OnConnectionStateChanged(object sender, EventArgs e)
        {
            IUserInterfaceContext context = ServiceLocator.Current.GetInstance<IUserInterfaceContext>();

            // The state is read inside the delegate, when the context runs it. Any state other
            // than Down does nothing, and nothing here enables the form again.
            context.Execute(delegate(object s)
            {
                if (_Connection.ConnectionState == Services.ConnectionState.Down)
                {
                    HandleStateIsDown();
                }
            }, null);
        }

        private void HandleStateIsDown()
        {
            // Until OnLoad sets _ViewReady, a Down event is ignored. OnLoad repeats the check once
            // it has set it.
            if (!_ViewReady)
            {
                return;
            }

            switch (DisconnectedBehavior)
            {
                // Any DisconnectedBehavior value besides Close and Disable leaves the form
                // unchanged.
                case DisconnectedBehavior.Close:
                    Close();
                    break;
                case DisconnectedBehavior.Disable:
                    Enabled = false;
                    break;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // This is set before the state check below, so HandleStateIsDown does not return
            // early.
            _ViewReady = true;

            if (_Connection == null)
            {
                return;
            }

            if (_Connection.ConnectionState == Services.ConnectionState.Down)
            {
                HandleStateIsDown();
            }
        }

        #region Designer Properties

        /// <summary>
        /// Gets or sets the DisconnectBehavior property. See member
        /// <see cref="DisconnectedBehavior"/>.
        /// </summary>
        [Description("Controls the behavior of this form when the connection is down.")]
        [Localizable(false)]
        [DefaultValue(DisconnectedBehavior.Disable)]
        [Category("Behavior")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DisconnectedBehavior DisconnectedBehavior
        {
            get { return _DisconnectedBehavior; }
            set { _DisconnectedBehavior = value; }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectedForm));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ConnectedForm";
            ResumeLayout(false);
        }
    }
}
