/*
 * Extends ItemDragEventArgs with a settable DragDropEffects value, so an item-drag handler can
 * record which drop effects should apply. The constructors mirror the two base ones, each with and
 * without an effects argument in front.
 */
using System.Windows.Forms;
namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// This is just a stupid simple class so I can set the DragDropEffects in an ItemDrag event.
	/// </summary>
	public class ItemDragEventArgsWithDragDropEffects : ItemDragEventArgs
	{
		#region Instance fields

		private DragDropEffects m_DragDropEffects;

		#endregion Instance fields

		#region Properties

		public DragDropEffects DragDropEffects
		{
			get
			{
				return m_DragDropEffects;
			}
			set
			{
				m_DragDropEffects = value;
			}
		}
		#endregion Properties

		#region Constructors and destructors

		/// <summary>
		/// Without an effects argument the value stays DragDropEffects.None, the enum's zero
		/// default.
		/// </summary>
		public ItemDragEventArgsWithDragDropEffects(MouseButtons buttons)
			: base( buttons )
		{}

		public ItemDragEventArgsWithDragDropEffects(MouseButtons buttons, object item)
			: base( buttons, item )
		{}

		public ItemDragEventArgsWithDragDropEffects(DragDropEffects effects, MouseButtons buttons)
			: base( buttons )
		{
			m_DragDropEffects = effects;
		}

		public ItemDragEventArgsWithDragDropEffects(DragDropEffects effects, MouseButtons buttons, object item)
			: base( buttons, item )
		{
			m_DragDropEffects= effects;
		}

		#endregion Constructors and destructors
	}
}
