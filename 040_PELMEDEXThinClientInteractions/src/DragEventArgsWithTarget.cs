/*
 * Builds a new DragEventArgs from an existing one by copying its data, key state, coordinates and
 * effects. It can also carry a caller-supplied target object, which is read back through Target.
 */
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	public class DragEventArgsWithTarget : DragEventArgs
	{
		#region Instance fields

		private object m_Target;

		#endregion Instance fields

		#region Public properties

		public object Target
		{
			get
			{
				return m_Target;
			}
		}
		#endregion Public Properties

		#region Constructors and destructors

		/// <summary>
		/// With this overload Target stays null.
		/// </summary>
		public DragEventArgsWithTarget( DragEventArgs e )
			: base( e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect )
		{}

		public DragEventArgsWithTarget( DragEventArgs e, object target )
			: base( e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect )
		{
			m_Target = target;
		}

		#endregion Constructors and destructors
	}
}
