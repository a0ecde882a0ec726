using System;

namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// Summary description for ClientDockAreaTemplate.
    /// </summary>
    public class ClientDockAreaTemplate
    {
        private string m_shortDescription = string.Empty;
        private string m_longDescription = string.Empty;

        /// <summary>
        ///  A delegate that subscribes to the ClientDockAreaTemplateApplied event.
        /// </summary>
        /// <param name="TemplateBeingApplied">The TemplateBeingApplied.</param>
        public delegate void ClientDockAreaTemplateAppliedDelegate(ClientDockAreaTemplate TemplateBeingApplied);

        /// <summary>
        /// An event that informs subscribers that a template has been applied.
        /// </summary>
        public static event ClientDockAreaTemplateAppliedDelegate ClientDockAreaTemplateApplied;

        /// <summary>
        /// Returns the available ClientDockAreaTemplates for a client.
        /// </summary>
        /// <returns>The available ClientDockAreaTemplates for a client.</returns>
        public static ClientDockAreaTemplateArrayList GetAvailableClientDockAreaTemplates()
        {
            // The try covers building the list, so a failure returns null instead of an empty
            // list.
            using (TraceTopics.Desktop.scope("GetAvailableClientDockAreaTemplates"))
            {
                try
                {
                    ClientDockAreaTemplateArrayList list = new ClientDockAreaTemplateArrayList();

                    // Add our default client layout.
                    list.Add(new BasicClientLayoutTemplate());

                    // Added mainly so we don't have a dependancy on the Operator layout.
                    if (ConnManager.OperatorConsole)
                    {
                        TraceTopics.Desktop.note("Adding default Operator layout template because were running in operator console mode.");
                        list.Add(new BasicOperatorLayoutTemplate());
                    }
                    else
                    {
                        TraceTopics.Desktop.note("Not adding default Operator layout template because we're not running in operator console mode.");
                    }

                    return list;
                }
                catch (Exception ex)
                {
                    TraceTopics.Desktop.exception(ex, "Exception caught in GetAvailableClientDockAreaTemplates");
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns a ClientDockAreaTemplate.
        /// </summary>
        public ClientDockAreaTemplate()
        {
            // Do nothing.  We don't know enough about ourselves to have anything useful to do.
            // The selection logic in configuration will take care of choosing the right template.
        } // end public ClientDockAreaTemplate()

        /// <summary>
        /// Retrieves or sets the short description of the template.
        /// </summary>
        public string ShortDescription
        {
            get
            {
                return m_shortDescription;
            }
            set
            {
                // Null and whitespace-only values throw, so every template must set this before
                // use and ToString never returns a blank description.
                if (value == null || value.Trim().Length == 0)
                {
                    TraceTopics.Desktop.error("null or blank short description passed in to ShortDescription (set)");
                    throw new ArgumentException("The short description for a client dock area template cannot be empty.", "value");
                }
                else
                {
                    m_shortDescription = value;
                }
            }
        }

        /// <summary>
        /// Retrieves or sets the long description of the template.
        /// </summary>
        public string LongDescription
        {
            get
            {
                return m_longDescription;
            }
            set
            {
                // Null or blank values are stored as an empty string, so the getter never returns
                // null.
                if (value == null || value.Trim().Length == 0)
                {
                    m_longDescription = string.Empty;
                }
                else
                {
                    m_longDescription = value;
                }
            }
        }

        /// <summary>
        /// Applies itself to all currently created DockAreas in the term client.
        /// </summary>
        public bool Apply()
        {
            bool bSuccess = false;

            using (TraceTopics.Desktop.scope("ClientDockAreaTemplate.Apply()"))
            {
                // Only this overload fires the Applied event and reactivates interactions; the
                // list overloads call ApplyInternal directly.
                bSuccess = ApplyInternal(ClientDockArea.DockAreas);

                if (bSuccess == true)
                {
                    TraceTopics.Desktop.note("Application of ClientDockAreaTemplate succeeded.  Firing ClientDockAreaTemplateApplied event.");
                    if (ClientDockAreaTemplateApplied != null)
                    {
                        // A failing subscriber is logged but does not prevent the interactions
                        // from being reactivated below.
                        try
                        {
                            ClientDockAreaTemplateApplied(this);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.Desktop.exception(ex, "Exception caught while firing ClientDockAreaTemplateApplied event.");
                        }
                    }
                    
                    for (int i = 0; i < ClientDockArea.DockAreas.Count; i++)
                    {
                        ClientDockArea.DockAreas.Item(i).ActivateMyInteractions();
                    }
                }
                else
                {
                    TraceTopics.Desktop.error("The core setup could not be applied.");
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Applies the template to the passed in DockArea.
        /// </summary>
        /// <param name="DockAreaToProcess">The dock area to process.</param>
        public bool Apply(ClientDockArea DockAreaToProcess)
        {
            bool bSuccess = false;

            using (TraceTopics.Desktop.scope("ClientDockAreaTemplate.Apply(ClientDockArea)"))
            {
                if (DockAreaToProcess == null)
                {
                    TraceTopics.Desktop.error("The DockAreaToProcess passed to ApplyToDockArea was null.");
                }
                else
                {
                    // The single area is wrapped in a list and goes through the list overload, so
                    // the event does not fire here either.
                    bSuccess = Apply(ClientDockAreaArrayList.FromClientDockArea(DockAreaToProcess));
                }
                
            }
            return bSuccess;
        }

        /// <summary>
        /// Applies the template to the passed in DockAreas.
        /// </summary>
        /// <param name="DockAreasToProcess">The dock areas to process.</param>
        public bool Apply(ClientDockAreaArrayList DockAreasToProcess)
        {
            bool bSuccess = false;

            using (TraceTopics.Desktop.scope("ClientDockAreaTemplate.Apply(ClientDockArea)"))
            {
                if (DockAreasToProcess == null)
                {
                    TraceTopics.Desktop.error("The DockAreasToProcess passed to ApplyToDockAreaList was null.");
                }
                else
                {
                    bSuccess = ApplyInternal(DockAreasToProcess);
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// The heart of the dock area configuration.  Override this.
        /// </summary>
        protected virtual bool ApplyInternal(ClientDockAreaArrayList DockAreasToProcess)
        {
            bool returnValue;

            using (TraceTopics.Desktop.scope("ClientDockAreaTemplate.ApplyInternal()"))
            {
                TraceTopics.Desktop.warning("ClientDockAreaTemplate.ApplyInternal has not been overridden.  There is nothing to do for the application of this template.  The developer probably did not intend for this to happen.");
                // The base template returns false, so Apply() logs a failure unless a subclass
                // overrides this method.
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Gives the ShortDescription as the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            return ShortDescription;
        }
    }
}
