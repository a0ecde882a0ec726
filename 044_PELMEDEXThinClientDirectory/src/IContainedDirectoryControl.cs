using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Subscribers may receive null when the selection is cleared, since the delegate takes a
	/// ContactEntry reference.
	/// </summary>
	public delegate void SelectedContactChangedDelegate(ContactEntry newDelegate);

	/// <summary>
	/// Common interface for any contained directory to implement - most
	/// likely a derived control from <see cref="BaseDirectoryControl"/>.
	/// </summary>
	public interface IContainedDirectoryControl : IDisposable
	{
		/// <summary>
		/// Notify subscribers that the selected contact has changed.
		/// </summary>
		event SelectedContactChangedDelegate SelectedContactChanged;

		/// <summary>
		/// Menu to be displayed in the Tools->Directory Menu, Right Click->Directory
		/// or when the "Directory" button in the Ever Present Action Bar is clicked.
		/// </summary>
		FullDirectoryMenu Menu { set; }

		/// <summary>
		/// Menu to be displayed in the context menu of a <see cref="ContactEntry"/> item.
		/// </summary>
		MainDirectoryMenu MainContextMenu { set; }

		/// <summary>
		/// Retreives the underlying control.
		/// </summary>
		Control Control { get; }

		/// <summary>
		/// Control to host the directory action bar in the EPAB.
		/// </summary>
		Control ActionControl { get; }

		/// <summary>
		/// Performs initialization after the dock has been initialized.
		/// </summary>
		void Initialize();

		/// <summary>
		/// Tells the control to behave like it's in a docking container.
		/// </summary>
		void ActivateForDockingArchitecture();

		/// <summary>
		/// Notify the directory that an action has been performed.
		/// </summary>
		/// <param name="actionPerformed">The Action that was performed.</param>
		void OnActionPerformed(PELMEDEX.ThinClient.Common.Action actionPerformed);
		

		/// <summary>
		/// Retrieves the underlying IceLib ContactDirectory object.
		/// </summary>
		ContactDirectory ContactDirectory { get; }

		/// <summary>
		/// Retrieves the name of the directory.
		/// </summary>
		string DirectoryName { get; }

		/// <summary>
		/// These four drag handlers take the standard Windows Forms sender and DragEventArgs pair,
		/// so an implementation can wire them straight to a control's drag events. ItemDragHover
		/// has no matching Control event and must be raised by the implementer.
		/// </summary>
		void ItemDragEnter(object sender, DragEventArgs e);
		void ItemDragOver(object sender, DragEventArgs e);
		void ItemDragDrop(object sender, DragEventArgs e);
		void ItemDragHover(object sender, DragEventArgs e);
	}
}
