/*
 * Implemented by the owner of a CustomDrawHandler. The owner supplies its window handle and
 * answers each custom-draw stage for the control and item named in the NMCUSTOMDRAW record. The
 * record is passed by ref, and each answer is returned as a CustomDrawDefs value.
 */
using System;
using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.ThinClient.Common.CustomDraw
{
	/// <summary>Owner of a <see cref="CustomDrawHandler"/>: its window handle and one answer per draw stage.</summary>
	public interface ICustomDraw
	{
		/// <summary>
		/// Window handle of the control whose custom-draw notifications are handled.
		/// </summary>
		IntPtr HWND { get; }
		CustomDrawDefs OnPrePaint(int idCtrl, ref NMCUSTOMDRAW nmcd);
		CustomDrawDefs OnPostPaint(int idCtrl, ref NMCUSTOMDRAW nmcd);
		CustomDrawDefs OnPreErase(int idCtrl, ref NMCUSTOMDRAW nmcd);
		CustomDrawDefs OnPostErase(int idCtrl, ref NMCUSTOMDRAW nmcd);
		CustomDrawDefs OnItemPrePaint(int idCtrl, ref NMCUSTOMDRAW nmcd);
		CustomDrawDefs OnItemPostPaint(int idCtrl, ref NMCUSTOMDRAW nmcd);
		CustomDrawDefs OnItemPreErase(int idCtrl, ref NMCUSTOMDRAW nmcd);
		CustomDrawDefs OnItemPostErase(int idCtrl, ref NMCUSTOMDRAW nmcd);
	}
}
