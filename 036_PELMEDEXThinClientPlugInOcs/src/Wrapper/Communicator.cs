/*
 * Wraps a Communicator COM messenger object so the plug-in can read and set the signed-in user's
 * state and contacts, start calls and conversations, and receive messenger events as .NET events.
 * Each instance creates one messenger in its constructor and keeps it in m_InternalMessenger.
 * Every member reaches COM through that object, usually by casting it to IMessenger3 or
 * IMessengerAdvanced, until Dispose releases it and sets it to null; after that, those members
 * fail. Static helpers separately scan the desktop for messenger toast pop-ups by window class and
 * title so incoming-call toasts can be found and closed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using CommunicatorAPI;
using PELMEDEX.Interop.Windows;

namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    public partial class Communicator : IDisposable
    {
        /// <summary>
        /// Buffer capacity, in characters, used for both window class names and window titles read
        /// from Win32; longer values come back cut short.
        /// </summary>
        private const int WindowTitleMaxSize = 255;
        /// <summary>
        /// Compared with == in GetToastWindows, so the class name must match exactly, case
        /// included.
        /// </summary>
        private const string OcsToastWindowClass = "MSBLPopupCommunicatorWClass";
        /// <summary>
        /// Filled once by the static constructor and only read afterwards; a toast counts as a call
        /// toast only when its whole title equals one of these entries.
        /// </summary>
        private static readonly List<string> LocalizedToastWindowTitles;
        /// <summary>
        /// Created in the constructor and set to null by Dispose; every COM call in the class goes
        /// through this object via InternalMessenger.
        /// </summary>
        private Messenger m_InternalMessenger;
        private bool m_CommunicatorXPSP3Bug;

        #region Constructor

        /// <summary>
        /// Creates the messenger COM object first, because CheckForCommunicatorBug runs afterwards
        /// on an instance whose m_InternalMessenger is already assigned.
        /// </summary>
        public Communicator()
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                m_InternalMessenger = new MessengerClass();
                CheckForCommunicatorBug();
            }
        }

        private void DummyEventHandler()
        {
        }

        /// <summary>
        /// Some entries appear twice; this only repeats a comparison in IsCallWindowText and never
        /// changes its result.
        /// </summary>
        static Communicator()
        {
            LocalizedToastWindowTitles = new List<string>();
            LocalizedToastWindowTitles.Add("Incoming call");
            LocalizedToastWindowTitles.Add("Příchozí volání");
            LocalizedToastWindowTitles.Add("Indgående opkald");
            LocalizedToastWindowTitles.Add("Eingehender Anruf");
            LocalizedToastWindowTitles.Add("Sissetulev kõne");
            LocalizedToastWindowTitles.Add("Llamada recibida");
            LocalizedToastWindowTitles.Add("Appel entrant");
            LocalizedToastWindowTitles.Add("Dolazni poziv");
            LocalizedToastWindowTitles.Add("Chiamata in arrivo");
            LocalizedToastWindowTitles.Add("Ienākošais zvans");
            LocalizedToastWindowTitles.Add("Gautas skambutis");
            LocalizedToastWindowTitles.Add("Bejövő hívás");
            LocalizedToastWindowTitles.Add("Binnenkomende oproep");
            LocalizedToastWindowTitles.Add("Innkommende anrop");
            LocalizedToastWindowTitles.Add("Połączenie przychodzące");
            LocalizedToastWindowTitles.Add("Chamada recebida");
            LocalizedToastWindowTitles.Add("Chamada recebida");
            LocalizedToastWindowTitles.Add("Apel sosit");
            LocalizedToastWindowTitles.Add("Prichádzajúci hovor");
            LocalizedToastWindowTitles.Add("Dohodni klic");
            LocalizedToastWindowTitles.Add("Dolazni poziv");
            LocalizedToastWindowTitles.Add("Saapuva puhelu");
            LocalizedToastWindowTitles.Add("Inkommande samtal");
            LocalizedToastWindowTitles.Add("Gelen arama");
            LocalizedToastWindowTitles.Add("Εισερχόμενη κλήση");
            LocalizedToastWindowTitles.Add("Входящо повикване");
            LocalizedToastWindowTitles.Add("Входящий звонок");
            LocalizedToastWindowTitles.Add("Вхідний виклик");
            LocalizedToastWindowTitles.Add("שיחה נכנסת");
            LocalizedToastWindowTitles.Add("مكالمة واردة");
            LocalizedToastWindowTitles.Add("आवक कॉल");
            LocalizedToastWindowTitles.Add("สายที่เข้ามา");
            LocalizedToastWindowTitles.Add("걸려오는 전화");
            LocalizedToastWindowTitles.Add("传入呼叫");
            LocalizedToastWindowTitles.Add("來電");
            LocalizedToastWindowTitles.Add("來電");
            LocalizedToastWindowTitles.Add("걸려오는 전화"); 
        }

        #endregion

        #region Internal Accessor properties

        internal Messenger InternalMessenger
        {
            get { return m_InternalMessenger; }
        }

        /// <summary>
        /// Uses an 'as' cast, so a messenger without the advanced interface gives null here after
        /// an error is logged. GetContact, GetAuthenticationInfo and StartConversation call members
        /// on the result directly.
        /// </summary>
        internal IMessengerAdvanced InternalMessengerAdvanced
        {
            get
            {
                IMessengerAdvanced result = InternalMessenger as IMessengerAdvanced;
                if (result == null)
                {
                    TraceTopics.OcsPlugin.error("Could not cast messenger to advanced interface!");
                }
                return result;
            }
        }
        #endregion

        #region Public Properties

        public bool CommunicatorXPSP3Bug
        {
            get { return m_CommunicatorXPSP3Bug; }
        }

        /// <summary>
        /// A COMException is logged at status level and turned into an empty Groups, so callers get
        /// a collection even when the messenger cannot answer. A failed interface cast is only
        /// logged, and the null is still wrapped.
        /// </summary>
        public Groups MyGroups
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope())
                {
                    try
                    {
                        IMessengerGroups internalGroups = ((IMessenger3) InternalMessenger).MyGroups as IMessengerGroups;
                        if (internalGroups == null)
                        {
                            TraceTopics.OcsPlugin.error("internal groups could not be casted");
                        }
                        return new Groups(internalGroups);
                    }
                    catch (COMException e)
                    {
                        TraceTopics.OcsPlugin.error_at_level(I3Trace.TraceLevel_Status, "COMException from MyGroups: {}", e.Message);
                        //We assume that presence is off or down in this case.
						return new Groups(); // return empty groups
                    }

                }
            }
        }

        /// <summary>
        /// Follows the same pattern as MyGroups: a COMException gives an empty Contacts, and a
        /// failed cast wraps null after logging.
        /// </summary>
        public Contacts MyContacts
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope())
                {
                    try
                    {
                        IMessengerContacts internalContacts = ((IMessenger3) InternalMessenger).MyContacts as IMessengerContacts;
                        if (internalContacts == null)
                        {
                            TraceTopics.OcsPlugin.error("internal contacts could not be casted");
                        }
                        return new Contacts(internalContacts);
                    }
                    catch (COMException e)
                    {
                        TraceTopics.OcsPlugin.error_at_level(I3Trace.TraceLevel_Status, "COMException from MyContacts: {}", e.Message);
                        //We assume that presence is off or down in this case.
						return new Contacts(); // return empty contacts
                    }

                }
            }
        }

        /// <summary>
        /// The first argument to the COM AddContact is always passed as 0.
        /// </summary>
        public void AddContact(string emailAddress)
        {
            using (TraceTopics.OcsPlugin.scope("Adding Contact with email address {}", emailAddress))
            {
                ((IMessenger3)InternalMessenger).AddContact(0, emailAddress);
            }
         
        }

        /// <summary>
        /// Forwards a null address to the one-argument overload instead of a real e-mail address.
        /// </summary>
        public void AddContact()
        {
            using (TraceTopics.OcsPlugin.scope("starting add contact wizard"))
            {
                AddContact(null);
            }
        }

        public void AutoSignin()
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                ((IMessenger3) InternalMessenger).AutoSignin();
            }
        }

        /// <summary>
        /// Type.Missing marks the trailing optional COM arguments as omitted. Each longer overload
        /// replaces one more Type.Missing with a real value, up to country.
        /// </summary>
        public void FindContact(string firstName, string lastName)
        {
            using (TraceTopics.OcsPlugin.scope("finding contact firstname = '{}' lastname = '{}'", firstName, lastName))
            {
                ((IMessenger3)InternalMessenger).FindContact(0, firstName, lastName, Type.Missing, Type.Missing, Type.Missing);
            }
        }

        public void FindContact(string firstName, string lastName, string city)
        {
            using (TraceTopics.OcsPlugin.scope("finding contact firstname = '{}' lastname = '{}' city = '{}'", firstName, lastName, city))
            {
                ((IMessenger3) InternalMessenger).FindContact(0, firstName, lastName, city, Type.Missing, Type.Missing);
            }
        }

        public void FindContact(string firstName, string lastName, string city, string state)
        {
            using (TraceTopics.OcsPlugin.scope("finding contact firstname = '{}' lastname = '{}' city = '{}', state='{}'", firstName, lastName, city, state))
            {
                ((IMessenger3) InternalMessenger).FindContact(0, firstName, lastName, city, state, Type.Missing);
            }
        }

        public void FindContact(string firstName, string lastName, string city, string state, string country)
        {
            using (TraceTopics.OcsPlugin.scope("finding contact firstname = '{}' lastname = '{}' city = '{}', state='{}', country='{}'", firstName, lastName, city, state, country))
            {
                ((IMessenger3) InternalMessenger).FindContact(0, firstName, lastName, city, state, country);
            }
        }

        /// <summary>
        /// Forwards an empty service id to the two-argument overload.
        /// </summary>
        public Contact GetContact(string signinName)
        {
            using (TraceTopics.OcsPlugin.scope("getting contact from signin name: '{}'", signinName))
            {
                return GetContact(signinName, string.Empty);
            }
        }

        /// <summary>
        /// Returns null, rather than throwing, when the COM result is not an IMessengerContact;
        /// callers must check for it.
        /// </summary>
        public Contact GetContact(string signinName, string serviceId)
        {
            using (TraceTopics.OcsPlugin.scope( "GetContact('{}', '{}')", signinName, serviceId))
            {
                IMessengerContact internalContact = InternalMessengerAdvanced.GetContact(signinName, serviceId)
                                                    as IMessengerContact;
                if (internalContact == null)
                {
                    TraceTopics.OcsPlugin.warning("got null back for contact!");
                    return null;
                }
                else
                {
                    return new Contact(internalContact);
                }
            }
        }

        /// <summary>
        /// Dereferences contact.InternalContact, so a null contact throws NullReferenceException.
        /// If the COM result is not a conversation window, the 'as' cast wraps null.
        /// </summary>
        public ConversationWindow InstantMessage(Wrapper.Contact contact)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                object result = ((IMessenger3) InternalMessenger).InstantMessage(contact.InternalContact);
                return new ConversationWindow(result as IMessengerConversationWnd);
            }
        }

        public ConversationWindow InstantMessage(string signinName)
        {
            using (TraceTopics.OcsPlugin.scope("Starting an IM with '{}'", signinName))
            {
                object result = ((IMessenger3) InternalMessenger).InstantMessage(signinName);
                return new ConversationWindow(result as IMessengerConversationWnd);
            }
        }

        public string MyFriendlyName
        {
            get
            {
                using ((TraceTopics.OcsPlugin.scope("getting my friendly name")))
                {
                    return ((IMessenger3) InternalMessenger).MyFriendlyName;
                }
            }
        }

        /// <summary>
        /// PhoneType is cast straight to MPHONE_TYPE, so both enums must keep the same numeric
        /// values.
        /// </summary>
        public string GetMyPhoneNumber(PhoneType phoneType)
        {
            using (TraceTopics.OcsPlugin.scope("Getting my phone number: {}", phoneType))
            {
                return ((IMessenger3) InternalMessenger).get_MyPhoneNumber((MPHONE_TYPE) phoneType);
            }
        }

        /// <summary>
        /// new Guid(string) throws FormatException if the messenger's service id string is not in a
        /// GUID format.
        /// </summary>
        public Guid MyServiceId
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope("Getting service id from internalid"))
                {
                    return new Guid(((IMessenger3) InternalMessenger).MyServiceId);
                }
            }
        }

        public string MyServiceName
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope("getting my service name"))
                {
                    return ((IMessenger3) InternalMessenger).MyServiceName;
                }
            }
        }

        public string MySigninName
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope("getting my signin name"))
                {
                    return ((IMessenger3)InternalMessenger).MySigninName;
                }
            }
        }

        /// <summary>
        /// The getter and setter convert between ClientStatus and MISTATUS by numeric value only,
        /// so the two enums must stay aligned.
        /// </summary>
        public ClientStatus MyStatus
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope("getting my status"))
                {
                    return (ClientStatus) ((IMessenger3) InternalMessenger).MyStatus;
                }
            }
            set
            {
                using (TraceTopics.OcsPlugin.scope("Setting MyStatus to {}", value))
                {
                    ((IMessenger3) InternalMessenger).MyStatus = (MISTATUS) value;
                }
            }
        }

		/// <summary>
		/// Builds a new Contact for the local user from the signin name and the raw service id
		/// string. Each read makes fresh COM calls, and the result is null when GetContact returns
		/// null.
		/// </summary>
		public Contact Myself {
			get {
				using (TraceTopics.OcsPlugin.scope("Getting Myself")) {
					return GetContact(MySigninName, ((IMessenger3)InternalMessenger).MyServiceId);
				}
			}
		}

        /// <summary>
        /// Both accessors read Myself afresh on every use, so a get and a set each cost several COM
        /// calls. They rely on Myself not being null.
        /// </summary>
        public Availability MyAvailability
        {
            get
            {
                using (TraceTopics.OcsPlugin.scope())
                {
                    return Myself.PresenceProperties.Availability;
                }
            }
            set
            {
                using (TraceTopics.OcsPlugin.scope())
                {
                    Myself.PresenceProperties.Availability = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// A failed cast is only logged, so this method always returns a Window, possibly wrapping
        /// null, and never returns null itself.
        /// </summary>
        private Window VerifyRawWindow(object rawWindow)
        {
            IMessengerWindow iMsgWindow = rawWindow as IMessengerWindow;
            if (iMsgWindow == null)
            {
                TraceTopics.OcsPlugin.error("Result window was null!");
            }
            return new Window(iMsgWindow);
        }

        #region Toast Windows

        /// <summary>
        /// Closes all of the OCS Toast Popup windows of the specified type.
        /// </summary>
        /// <param name="toastWindowType">The type of Toast Window to close.</param>
        public static void CloseToastWindows(ToastWindowType toastWindowType)
        {
            // Call is given as both the lower and the upper bound of the range check.
            Guard.ArgumentInRange(toastWindowType, "toastWindowType", ToastWindowType.Call, ToastWindowType.Call);

            // The windows are found and closed in two passes, so the list is complete before any
            // Close runs.
            IList<IWindow> toastWindows = GetToastWindows(toastWindowType);
            foreach (IWindow window in toastWindows)
            {
                window.Close();
            }
        }

        /// <summary>
        /// Works in three steps: collect every top-level desktop window whose class matches the
        /// toast class, drop those whose title does not fit the requested type, then wrap the
        /// remaining handles as ToastWindow. It returns an empty list when no toast is open.
        /// </summary>
        public static IList<IWindow> GetToastWindows(ToastWindowType toastWindowType)
        {
            List<IntPtr> windows = new List<IntPtr>();

            IntPtr parentWindowHandle = IntPtr.Zero;
            // A zero desktop handle makes the Win32 enumeration cover the calling thread's current
            // desktop.
            Win32.EnumDesktopWindows(parentWindowHandle, delegate(IntPtr hWnd, int lParam)
            {
                string className = GetWindowClass(hWnd);
                if (className == Communicator.OcsToastWindowClass)
                {
                    windows.Add(hWnd);
                }

                // Returning true keeps the enumeration going, so every window is visited and more
                // than one toast can be collected.
                return true;
            }, IntPtr.Zero);

            // Filtering runs after enumeration ends, so window text is not read inside the Win32
            // callback.
            windows.RemoveAll(delegate(IntPtr handle)
            {
                return !Communicator.IsToastWindowType(handle, toastWindowType);
            });

            return windows.ConvertAll<IWindow>(delegate(IntPtr handle)
            {
                return new ToastWindow(handle);
            });
        }


        /// <summary>
        /// RealGetWindowClass returns the number of characters it copied. Setting Length to that
        /// count trims the buffer, so a failed call, which returns 0, yields an empty string that
        /// never equals the toast class.
        /// </summary>
        private static string GetWindowClass(IntPtr handle)
        {
            StringBuilder sb = new StringBuilder(WindowTitleMaxSize);
            int size = (int) Win32.RealGetWindowClass(handle, sb, sb.Capacity + 1);

            sb.Length = size;
            return sb.ToString();
        }

        /// <summary>
        /// All matches any toast without reading its title. Call reads the title and checks it
        /// against the localized list. Any other value, or an exception while reading the title,
        /// gives false, so that window is left out.
        /// </summary>
        private static bool IsToastWindowType(IntPtr handle, ToastWindowType toastWindowType)
        {
            if (toastWindowType == ToastWindowType.All)
            {
                return true;
            }
            else if (toastWindowType == ToastWindowType.Call)
            {
                try
                {
                    string text = GetWindowText(handle);
                    return Communicator.IsCallWindowText(text);
                }
                catch (Exception exception)
                {
                    // The exception is logged and swallowed, so one unreadable window does not
                    // stop the scan of the others.
                    TraceTopics.OcsPlugin.exception(exception);
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same trimming as GetWindowClass: for example, a 13-character title makes
        /// GetWindowText return 13, and Length becomes 13. A window with no title gives an empty
        /// string, which equals no entry in LocalizedToastWindowTitles.
        /// </summary>
        private static string GetWindowText(IntPtr handle)
        {
            StringBuilder sb = new StringBuilder(WindowTitleMaxSize);
            int size = Win32.GetWindowText(handle, sb, sb.Capacity + 1);
            
            sb.Length = size;
            return sb.ToString();
        }


        /// <summary>
        /// Matches the whole title exactly, ignoring case by ordinal rules; a title with extra text
        /// before or after the localized phrase does not match.
        /// </summary>
        private static bool IsCallWindowText(string text)
        {
            TraceTopics.OcsPlugin.verbose("Checking window text: {}", text);
            foreach (string title in Communicator.LocalizedToastWindowTitles)
            {
                if (string.Equals(text, title, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            
            return false;
        }

        #endregion

        /// <summary>
        /// The contact is checked for null before its COM pointer is passed on; the number string
        /// is forwarded as given.
        /// </summary>
        public Window Phone(Contact contact, PhoneType phoneType, string number)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                Guard.ArgumentNotNull(contact, "contact");

                // The phone type is converted to MPHONE_TYPE by numeric value, as in
                // GetMyPhoneNumber.
                object rawWindow = ((IMessenger3) InternalMessenger).Phone(contact.InternalContact, (MPHONE_TYPE) phoneType, number);
                return VerifyRawWindow(rawWindow);
            }
        }

	
        /// <summary>
        /// The signinName guard rejects null and empty strings before any COM call is made.
        /// </summary>
        public Window Phone(string signinName, PhoneType phoneType, string number)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                Guard.ArgumentNotNullOrEmptyString(signinName, "signinName");

                object rawWindow = ((IMessenger3) InternalMessenger).Phone(signinName, (MPHONE_TYPE) phoneType, number);
                return VerifyRawWindow(rawWindow);
            }
        }

        /// <summary>
        /// Reads through InternalMessengerAdvanced, so it depends on that cast succeeding.
        /// </summary>
        public string GetAuthenticationInfo()
        {
            using ((TraceTopics.OcsPlugin.scope()))
            {
                return InternalMessengerAdvanced.GetAuthenticationInfo();
            }
        }

        /// <summary>
        /// Like VerifyRawWindow, this logs a failed cast but still returns a wrapper around null.
        /// </summary>
        private ConversationWindow VerifyRawConversationWindow(Object rawConversationWindow)
        {
            IMessengerConversationWnd iConvWindow = rawConversationWindow as IMessengerConversationWnd;
            if (iConvWindow == null)
            {
                TraceTopics.OcsPlugin.error("Converstation window was null!");
            }
            return new ConversationWindow(iConvWindow);
        }

        /// <summary>
        /// The shorter overloads fill in null for subject and then for conversationIndex, so all of
        /// them end in the four-argument version.
        /// </summary>
        public ConversationWindow StartConversation(ConversationType type, string[] signinNames)
        {
            return StartConversation(type, signinNames, null);
        }

        public ConversationWindow StartConversation(ConversationType type, string[] signinNames, string subject)
        {
            return StartConversation(type, signinNames, subject, null);
        }

        /// <summary>
        /// Unlike InstantMessage and Phone, this overload catches every exception from the COM
        /// call, logs it and returns null. Callers must therefore handle a null result as well as a
        /// wrapper around null.
        /// </summary>
        public ConversationWindow StartConversation(ConversationType type, string[] signinNames, string subject, string conversationIndex)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                Guard.ArgumentNotNull(signinNames, "signinNames");

                try
                {
                    TraceTopics.OcsPlugin.note("Starting conversation with {} signin names", signinNames.Length);
                    // The names are copied into an object[] because that is the array type passed
                    // to the advanced StartConversation. An empty signinNames array gives an empty
                    // object[].
                    object[] safeArray = new object[signinNames.Length];
                    Array.Copy(signinNames, safeArray, signinNames.Length);
                    
                    // The third argument is passed as null and the last is omitted with
                    // Type.Missing; subject and conversationIndex may also be null.
                    object rawConversationWindow = InternalMessengerAdvanced.StartConversation((CONVERSATION_TYPE) type, safeArray, null,
                        subject, conversationIndex, Type.Missing);

                    return VerifyRawConversationWindow(rawConversationWindow);
                }
                catch (Exception exception)
                {
                    TraceTopics.OcsPlugin.exception(exception, "failed conversation start");
                    return null;
                }
            }
        }

        /// <summary>
        /// Because of params, StartConversation(type, a, b) builds the Contact array itself; like
        /// the other short overloads, it ends in the four-argument version.
        /// </summary>
        public ConversationWindow StartConversation(ConversationType type, params Contact[] contacts)
        {
            return StartConversation(type, contacts, null);
        }

        public ConversationWindow StartConversation(ConversationType type, Contact[] contacts, string subject)
        {
            return StartConversation(type, contacts, subject, null);
        }

        /// <summary>
        /// Turns each contact into its SigninName and hands the names to the string-array overload.
        /// A null element throws inside the try, is logged, and makes the method return null.
        /// </summary>
        public ConversationWindow StartConversation(ConversationType type, Contact[] contacts, string subject, string conversationIndex)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                Guard.ArgumentNotNull(contacts, "contacts");

                try
                {
                    List<string> signinNames = new List<string>();
                    // Contacts are read in array order, so the names reach COM in the same order
                    // the caller gave them.
                    foreach (Contact contact in contacts)
                    {
                        signinNames.Add(contact.SigninName);
                    }
                    return StartConversation(type, signinNames.ToArray(), subject, conversationIndex);
                }
                catch (Exception exception)
                {
                    TraceTopics.OcsPlugin.exception(exception, "failed conversation start");
                    return null;
                }
            }
        }

        public delegate void OnApplicationShutdown();
        /// <summary>
        /// Every add registers a new wrapping lambda on the COM event, so adding the same handler
        /// twice makes it run twice. Handlers cannot be removed, because remove always throws.
        /// </summary>
        public event Communicator.OnApplicationShutdown ApplicationShutdown
        {
            add
            {
                // The lambda captures value and opens a trace scope around each call, so every
                // callback appears in the plug-in trace.
                InternalMessenger.OnAppShutdown += () =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnAppShutdown handler executing"))
                    {
                        value();
                    }
                };
            }
            remove
            {
                // Every event in this class routes remove to RemoveHandler, so any '-=' on these
                // events throws.
                RemoveHandler(value);
            }
        }
        /// <summary>
        /// Logs an error and throws NotSupportedException. This is the only way the events in this
        /// class handle removal.
        /// </summary>
        private void RemoveHandler(System.Delegate d)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
				TraceTopics.OcsPlugin.error("RemoveHandler should not have been called!");
				throw new NotSupportedException();
            }
        }

        #region Events

        /// <summary>
        /// The COM HRESULT is cast to CommunicatorError by value, and the raw group and contact
        /// pointers are wrapped through FromComPointer before the handler runs.
        /// </summary>
        public event Communicator.OnContactAddedToGroup ContactAddedToGroup
        {
            add
            {
                InternalMessenger.OnContactAddedToGroup += (hr, pMGroup, pMContact) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnContactAddedToGroup handler executing"))
                    {
                        value((CommunicatorError) hr, Group.FromComPointer(pMGroup), Contact.FromComPointer(pMContact));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnContactBlockChange ContactBlockChange
        {
            add
            {
                InternalMessenger.OnContactBlockChange += (hr, pContact, pBoolBlock) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnContactBlockChange handler executing"))
                    {
                        value((CommunicatorError) hr, Contact.FromComPointer(pContact), pBoolBlock);
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }
        public event Communicator.OnContactFriendlyNameChange ContactFriendlyNameChange
        {
            add
            {
                InternalMessenger.OnContactFriendlyNameChange += (hr, pMContact, bstrPrevFriendlyName) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnContactFriendlyNameChange handler executing"))
                    {
                        value((CommunicatorError) hr, Contact.FromComPointer(pMContact), bstrPrevFriendlyName);
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnContactListAdd ContactListAdd
        {
            add
            {
                InternalMessenger.OnContactListAdd += (hr, pMContact) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnContactListAdd handler executing"))
                    {
                        value((CommunicatorError) hr, Contact.FromComPointer(pMContact));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnContactListRemove ContactListRemove
        {
            add
            {
                InternalMessenger.OnContactListRemove += (hr, pMContact) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnContactListRemove handler executing"))
                    {
                        value((CommunicatorError) hr, Contact.FromComPointer(pMContact));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnContactPhoneChange ContactPhoneChange
        {
            add
            {
                InternalMessenger.OnContactPhoneChange += (hr, pContact, phoneType, bstrNumber) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnContactPhoneChange handler executing"))
                    {
                        value((CommunicatorError) hr, Contact.FromComPointer(pContact), (PhoneType) phoneType, bstrNumber);
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnContactRemovedFromGroup ContactRemovedFromGroup
        {
            add
            {
                InternalMessenger.OnContactRemovedFromGroup += (hr, pMGroup, pMContact) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnContactRemovedFromGroup handler executing"))
                    {
                        value((CommunicatorError) hr, Group.FromComPointer(pMGroup), Contact.FromComPointer(pMContact));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnContactStatusChange ContactStatusChange
        {
            add
            {
                // This COM event carries no HRESULT, so the handler gets only the contact and its
                // status, converted to ClientStatus by value.
                InternalMessenger.OnContactStatusChange += (pMContact, mStatus) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnContactStatusChange handler executing"))
                    {
                        value(Contact.FromComPointer(pMContact), (ClientStatus) mStatus);
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnGroupAdded GroupAdded
        {
            add
            {
                InternalMessenger.OnGroupAdded += (hr, pMGroup) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnGroupAdded handler"))
                    {
                        value((CommunicatorError) hr, Group.FromComPointer(pMGroup));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnGroupNameChanged GroupNameChanged
        {
            add
            {
                // The HRESULT from the COM event is dropped here; handlers of GroupNameChanged
                // receive only the group.
                InternalMessenger.OnGroupNameChanged += (hr, pMGroup) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnGroupNameChanged handler"))
                    {
                        value(Group.FromComPointer(pMGroup));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnGroupNameRemoved GroupNameRemoved
        {
            add
            {
                // The public event is named GroupNameRemoved, but it is attached to the
                // messenger's OnGroupRemoved event.
                InternalMessenger.OnGroupRemoved += (hr, pMGroup) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnGroupRemoved handler"))
                    {
                        value((CommunicatorError) hr, Group.FromComPointer(pMGroup));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnConversationWindowContactAdded ConversationWindowContactAdded
        {
            add
            {
                InternalMessenger.OnIMWindowContactAdded += (pContact, pIMWindow) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnIMWindowContactAdded handler"))
                    {
                        // A new ConversationWindow wrapper is built for each callback. If the raw
                        // window is not an IMessengerConversationWnd, the wrapper holds null.
                        value(Contact.FromComPointer(pContact), new ConversationWindow(pIMWindow as IMessengerConversationWnd));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnConversationWindowContactRemoved ConversationWindowContactRemoved
        {
            add
            {
                InternalMessenger.OnIMWindowContactRemoved += (pContact, pIMWindow) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnIMWindowContactRemoved handler"))
                    {
                        value(Contact.FromComPointer(pContact), new ConversationWindow(pIMWindow as IMessengerConversationWnd));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnConversationWindowCreated ConversationWindowCreated
        {
            add
            {
                InternalMessenger.OnIMWindowCreated += (pIMWindow) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnIMWindowCreated handler"))
                    {
                        value(new ConversationWindow(pIMWindow as IMessengerConversationWnd));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnConversationWindowDestroyed ConversationWindowDestroyed
        {
            add
            {
                InternalMessenger.OnIMWindowDestroyed += (pIMWindow) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnIMWindowDestroyed handler"))
                    {
                        value(new ConversationWindow(pIMWindow as IMessengerConversationWnd));
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnMyFriendlyNameChange MyFriendlyNameChange
        {
            add
            {
                InternalMessenger.OnMyFriendlyNameChange += (hr, bstrPrevFriendlyName) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnMyFriendlyNameChange handler"))
                    {
                        value((CommunicatorError) hr, bstrPrevFriendlyName);
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnMyPhoneChange MyPhoneChange
        {
            add
            {
                InternalMessenger.OnMyPhoneChange += (phoneType, bstrNumber) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnMyPhoneChange handler"))
                    {
                        value((PhoneType) phoneType, bstrNumber);
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnMyStatusChange MyStatusChange
        {
            add
            {
                InternalMessenger.OnMyStatusChange += (hr, mMyStatus) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnMyStatusChange handler"))
                    {
                        value((CommunicatorError) hr, (ClientStatus) mMyStatus);
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnSignin SigningIn
        {
            add
            {
                InternalMessenger.OnSignin += (hr) =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnSignin handler"))
                    {
                        value((CommunicatorError) hr);
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        public event Communicator.OnSignout SigningOut
        {
            add
            {
                InternalMessenger.OnSignout += () =>
                {
                    using (TraceTopics.OcsPlugin.scope("OnSignout handler"))
                    {
                        value();
                    }
                };
            }
            remove
            {
                RemoveHandler(value);
            }
        }

        #endregion

        #region Event Delegates

        /// <summary>
        /// Each delegate mirrors one messenger COM event, with HRESULTs changed to
        /// CommunicatorError and COM pointers changed to wrapper types.
        /// </summary>
        public delegate void OnContactAddedToGroup(CommunicatorError error, Group group, Contact contact);
        public delegate bool OnContactBlockChange(CommunicatorError error, Contact contact, bool isBlocked);
        public delegate void OnContactFriendlyNameChange(CommunicatorError error, Contact contact, string previousFriendlyName);
        public delegate void OnContactListAdd(CommunicatorError error, Contact contact);
        public delegate void OnContactListRemove(CommunicatorError error, Contact contact);
        public delegate void OnContactPhoneChange(CommunicatorError error, Contact contact, PhoneType phoneType, string phoneNumber);
        public delegate void OnContactRemovedFromGroup(CommunicatorError error, Group group, Contact contact);
        public delegate void OnContactStatusChange(Contact contact, ClientStatus status);
        public delegate void OnConversationWindowContactAdded(Contact contact, ConversationWindow window);
        public delegate void OnConversationWindowContactRemoved(Contact contact, ConversationWindow window);
        public delegate void OnConversationWindowCreated(ConversationWindow window);
        public delegate void OnConversationWindowDestroyed(ConversationWindow window);
        public delegate void OnGroupAdded(CommunicatorError error, Group group);
        public delegate void OnGroupNameChanged(Group group);
        public delegate void OnGroupNameRemoved(CommunicatorError error, Group group);
        public delegate void OnMyFriendlyNameChange(CommunicatorError error, string previousFriendlyName);
        public delegate void OnMyPhoneChange(PhoneType phoneType, string number);
        public delegate void OnMyStatusChange(CommunicatorError error, ClientStatus status);
        public delegate void OnSignin(CommunicatorError error);
        public delegate void OnSignout();

        #endregion


        #region IDisposable Members

        /// <summary>
        /// Calling Dispose a second time finds the field null and only logs. Any exception during
        /// release is logged and swallowed, so Dispose itself does not throw.
        /// </summary>
        public void Dispose()
        {
            try
            {
				if (m_InternalMessenger != null)
				{
					TraceTopics.OcsPlugin.status("Releasing m_InternalMessenger COM object");
					// ReleaseComObject returns the wrapper's remaining reference count, and the
					// loop runs until it reaches 0. This drops every reference held through this
					// runtime wrapper, including any taken elsewhere in the process on the same
					// object.
					int count = Marshal.ReleaseComObject(m_InternalMessenger);
					while (count > 0)
					{
						count = Marshal.ReleaseComObject(m_InternalMessenger);
					}
					// Clearing the field after release makes later InternalMessenger reads return
					// null, so members that cast and call it fail with NullReferenceException
					// instead of using a released wrapper.
					m_InternalMessenger = null;
				}
				else
				{
					TraceTopics.OcsPlugin.status("m_InternalMessenger is null, no COM objects to release");
				}
            }
            catch (Exception exception)
            {
                TraceTopics.OcsPlugin.exception(exception);
            }
        }

        #endregion
    }
}
