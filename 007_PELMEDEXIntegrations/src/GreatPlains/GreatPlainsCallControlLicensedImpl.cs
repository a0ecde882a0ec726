using System;
using System.Runtime.InteropServices;

using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;

namespace PELMEDEX.Integrations.GreatPlains
{
    [ComVisible(false)]
    class GreatPlainsCallControlLicensedImpl : ICallControlImpl, ICallControlLicenseImpl
    {
        /// <summary>
        /// Loaded once per process and shared by all instances as the login text shown when
        /// unlicensed.
        /// </summary>
        private static string s_NotLicensed = Localization.LoadString("NOT_LICENSED");

        /// <summary>
        /// Starts with the unlicensed implementation. Calls only reach the accounting handler after
        /// CheckLicense succeeds.
        /// </summary>
        private ICallControlImpl m_Impl = new UnlicensedCallControlImpl();
        /// <summary>
        /// Created up front so it can receive the callback and the not-licensed status even before
        /// any licence check.
        /// </summary>
        private GreatPlainsCallControlImpl m_GPImpl = new GreatPlainsCallControlImpl();

        /// <summary>
        /// Initializes a new instance of the GreatPlainsCallControlLicensedImpl class.
        /// </summary>
        internal GreatPlainsCallControlLicensedImpl()
        {
        }


        /// <summary>
        /// Registers a Client Executable object..
        /// </summary>
        /// <param name="p_Callback">The Client Executable object.</param>
        internal void RegisterCallback(object p_Callback)
        {
            // Throws if the callback is null, and the calling wrapper then traces the exception.
            TraceTopics.GreatPlains.status("GreatPlainsCallControlLicensedImpl.RegisterCallback: {}", p_Callback.ToString());
            m_GPImpl.RegisterCallback(p_Callback);
        }

        /// <summary>
        /// Check license and update button visibility.
        /// </summary>
        /// <param name="p_License">Object that holds licensing information.</param>
        public void CheckLicense(ILicense p_License)
        {
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.CheckLicense");

            LicenseRequest[] licenseRequests = new LicenseRequest[]
            {
                new LicenseRequest(Integration.LicenseName, true, true, false)
            };

            bool[] licensed;
            // Both the request call and the flag for the single request must be true. If either is
            // false, m_Impl keeps the unlicensed implementation.
            if (p_License.RequestLicenses(licenseRequests, out licensed) && licensed[0])
            {
                TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.CheckLicense: Licensed");
                // The swap is one-way: a later failed check does not switch back to the unlicensed
                // implementation.
                m_Impl = m_GPImpl;
            }
        }

        /// <summary>
        /// Updates button visibility.
        /// </summary>
        /// <param name="p_Capabilities">Unused parameter.</param>
        public void UpdateButtonVisibility(int p_Capabilities)
        {
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.UpdateButtonVisibility: {}", p_Capabilities.ToString());
            m_Impl.UpdateButtonVisibility(p_Capabilities);
        }

        /// <summary>
        /// Performs specific actions when the client executes custom actions.
        /// </summary>
        /// <param name="p_Command">Client command.</param>
        /// <param name="p_Session">Current connected ThinClient Session.</param>
        public void PerformCustomAction(string p_Command, Session p_Session)
        {
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.PerformCustomAction: {}", p_Command);
            m_Impl.PerformCustomAction(p_Command, p_Session);
        }

        /// <summary>
        /// Updates the state of the login.
        /// </summary>
        /// <param name="p_Connected">Boolean indicating whether the client is connected to I³.</param>
        /// <param name="p_Session">Client Session object.</param>
        public void UpdateLoginInfo(bool p_Connected, Session p_Session)
        {
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.UpdateLoginInfo: Connected={}", p_Connected.ToString());
            // If the active implementation is not ours then we are not licensed.
            if (m_GPImpl != m_Impl)
            {
                m_GPImpl.SetLoginInfo(s_NotLicensed, false);
                return;
            }

            m_Impl.UpdateLoginInfo(p_Connected, p_Session);
        }

        public void UpdateCallerID(string p_RemoteID, string p_RemoteName)
        {
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.UpdateCallerID: RemoteID={}, RemoteName={}", p_RemoteID, p_RemoteName);
            m_Impl.UpdateCallerID(p_RemoteID, p_RemoteName);
        }

        public bool PopInteraction(Session p_Session, Interaction p_Interaction)
        {
            // Throws if the interaction is null, before the active implementation is reached.
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.PopInteraction: {}", p_Interaction.ToString());

            return m_Impl.PopInteraction(p_Session, p_Interaction);
        }

        /// <summary>
        /// Gets the application name from the integration
        /// </summary>
        /// <returns></returns>
        public string GetAppName()
        {
            string name = m_Impl.GetAppName();
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.GetAppName: {}", name);

            return name;
        }

        /// <summary>
        /// Updates the state of the button
        /// </summary>
        /// <param name="p_Params">The button state parameters.</param>
        public void UpdateButtonState(ButtonStateParams p_Params)
        {
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.UpdateButtonState: {}", p_Params.ToString());
            m_Impl.UpdateButtonState(p_Params);
        }

        /// <summary>
        /// Gets an array of watched attribute names.
        /// </summary>
        /// <returns></returns>
        public string[] GetWatchedAttributes()
        {
            string[] watched = m_Impl.GetWatchedAttributes();
            // string.Join throws if the implementation returns null, so the array must be non-null
            // to get past the trace.
            TraceTopics.GreatPlains.note("GreatPlainsCallControlLicensedImpl.GetWatchedAttributes: {}", string.Join(", ", watched));

            return watched;
        }

    }
}
