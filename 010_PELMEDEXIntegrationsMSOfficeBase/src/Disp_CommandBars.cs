using System;
using Microsoft.Office.Core;
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	/// <summary>
	/// Also keeps a typed CommandBars reference to the same object alongside the late-bound
	/// m_Object.
	/// </summary>
	public class Disp_CommandBars : Disp_Base, IDisposable
	{
		private CommandBars m_officeCmdBars;

		public Disp_CommandBars( object CmdBars) : base(CmdBars)
		{
			using ( TraceTopics.OfficeBase.scope( "Disp_CommandBars.ctor" ) )
			{
				TraceTopics.OfficeBase.note( "Setting Disp_CommandBars (m_officeCmdBars) pointer" );
				m_officeCmdBars = (CommandBars) CmdBars;
			}
		}

		~Disp_CommandBars()
		{
			Dispose( false );
		}


		public Microsoft.Office.Core.CommandBars CommandBars
		{
			get{return m_officeCmdBars;}
		}



		public Disp_CommandBar ActiveMenuBar
		{
			get
			{
				object obj = GetObjectProperty("ActiveMenuBar");
				if (obj == null) return null;
				return new Disp_CommandBar(obj);
			}
		}
		
		public Disp_CommandBarControl FindControl(object CtrlType, object CtrlID, object CtrlTag, object CtrlVisible )
		{
			string funcName = "FindControl";
			object[] parameters = new object [] {CtrlType, CtrlID, CtrlTag, CtrlVisible};
			object ctrl;
			ctrl = InvokeMethod(funcName, parameters);
			return Disp_CommandBarControl.GetWrapperForCommandBarControl(ctrl);
		}

		public int Count
		{
			get
			{
				return (int) m_type.InvokeMember("Count", 
					System.Reflection.BindingFlags.GetProperty,
					null,
					m_Object,
					null) ;
			}
		}

		public Disp_CommandBar Item(int Index)
		{
			object[] Parameters = new object[1];
			Parameters[0] = Index;
			// Office collections start at 1; an index out of range gives null, and the
			// Disp_CommandBar constructor throws on null.
			return new Disp_CommandBar(GetObjectProperty("Item", Parameters));
		}

		public Disp_CommandBar Add(string Name, MsoBarPosition Position, object MenuBar, bool Temporary)
		{
			object[] Parameters = new object [4];
			Parameters[0] = Name;
			Parameters[1] = Position;
			Parameters[2] = MenuBar;
			Parameters[3] = Temporary;
		
			return new Disp_CommandBar(InvokeMethod("Add", Parameters));
		}

		public Disp_CommandBar GetCommandBarByName(string BarName)
		{
			// Count is read once before the loop, for 1 through Count; bars that don't match are
			// disposed as soon as they are checked, and the bar returned belongs to the caller.
			for (int i = Count, j = 1; j <= i; j++)
			{
				Disp_CommandBar dCb = Item(j);
				if (dCb.Name == BarName)
					return dCb;
				dCb.Dispose();
			}
			return null;
		}


		public override void Dispose()
		{
			// Calling the method with true indicated that we are calling it here, not in the 
			// finalizer, so it is safe to destroy both managed and unmanaged resources.
			Dispose(true);
			// Suppresses finalization on this object, since it is manual and unnecessary now.
			GC.SuppressFinalize(this);

		}

		protected override void Dispose(bool disposing)
		{
			// make sure we get this baby if we can...
			try
			{
				if ( disposing )
				{
					TraceTopics.OfficeBase.status("Disp_CommandBars.Dispose called");
				}
				// The base releases m_Object first; the typed field is released afterwards only
				// when it is not the same runtime wrapper as m_Object.
				bool sameWrapper = object.ReferenceEquals( m_Object, m_officeCmdBars );
				base.Dispose( disposing );
				
				// MSDN: http://msdn2.microsoft.com/en-us/library/b1yfkh5e(VS.80).aspx
				// If disposing equals false, the method has been called by the 
				// runtime from inside the finalizer and you should not reference 
				// other objects. Only unmanaged resources can be disposed.
			
				if (m_officeCmdBars != null)
				{
					if ( disposing )
					{
						TraceTopics.OfficeBase.note( "Releasing Disp_CommandBars (m_officeCmdBars) pointer" );
					}
					if ( !sameWrapper )
						Marshal.ReleaseComObject( m_officeCmdBars ); 
					m_officeCmdBars = null;
				}
			}
			catch (Exception e)
			{
				if ( disposing )
				{
					TraceTopics.OfficeBase.exception( e, "Exception caught disposing Disp_CommandBars" );
				}
			}
		}
	}
}
