using System.Timers;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    public class ToastCommand
    {
        string _CommandText;

        /// <summary>
        /// Text shown for the toast action.
        /// </summary>
        public string CommandText
        {
            get { return _CommandText; }
            set { _CommandText = value; }
        }

        public ToastCommand(string commandText)
        {
            _CommandText = commandText;
        }
        /// <summary>
        /// When someone clicks on the command text we will call this function.
        /// Derived classes in this file override it:
        /// <seealso cref="NotProvisionedToastCommand"/>
        /// <seealso cref="AudioTuningWizardToastCommand"/>
        /// </summary>
        public virtual void Execute()
        {
        }
    }
    /// <summary>
    /// If I am not provisoned I will call this command.
    /// </summary>
    public class NotProvisionedToastCommand : ToastCommand
    {
        SIPSoftstationClient _Client;
        public NotProvisionedToastCommand(SIPSoftstationClient client, string strCommand) : base(strCommand)
        {
            _Client = client;
        }
        public override void Execute()
        {
            // A null client makes the action do nothing instead of throwing.
            if (_Client != null)
            {
                _Client.AutoProvision();
            }
        }
    }
    /// <summary>
    /// If I am provisioned and a new audio device is detected 
    /// </summary>
    class AudioTuningWizardToastCommand : ToastCommand
    {
        SIPSoftstationClient _Client;

        public AudioTuningWizardToastCommand(SIPSoftstationClient client, string strCommand) : base(strCommand)
        {
            _Client = client;
        }
        public override void Execute()
        {
            if (_Client != null)
            {
                _Client.DisplayAudioTuningWizard();
            }
        }
    }
}
