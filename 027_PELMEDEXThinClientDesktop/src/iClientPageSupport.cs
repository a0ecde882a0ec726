namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// Classes that are involved in assembling a multi-page display can implement this 
    /// interface. This opens the door for them to be called back via a standard
    /// interface by classes that don't know much about what it is they are
    /// calling. In PELMEDEX.ThinClient.Desktop, implementors of this interface include
    /// the interaction client explorer bar but can include any other class
    /// that wishes to be called to add page or pages to the calling dialog
    /// </summary>
    public interface IClientPageSupport
    {
        /// <summary>
        /// Returns false when this implementor cannot build the page; dockpage is only meaningful
        /// on true.
        /// </summary>
        bool CreateDockPage(PageDescription pd, out DockPage dockpage);
        bool RunClientPageManagementDialog(ClientDockArea ReferenceClientDockArea, ClientDockZoneTabControl ReferenceClientDockZone);
        bool CanClientPageBeRemoved(PageDescription PageToBeRemoved);
        /// <summary>
        /// Pages listed here must be kept by any management dialog that removes pages.
        /// </summary>
        PageDescriptionArrayList GetPagesThatCannotBeRemoved();
    }
}
