using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;


namespace PELMEDEX.Integrations.MSOffice.Base
{
	public class Disp_CommandBar : Disp_Base, IDisposable
	{

		private Microsoft.Office.Core.CommandBar m_officeCmdBar;


		//
		// Constructors
		//
		public Disp_CommandBar( object CmdBar) : base(CmdBar)
		{
			using ( TraceTopics.OfficeBase.scope( "Disp_CommandBar.ctor" ) )
			{
				TraceTopics.OfficeBase.note( "Setting Disp_CommandBar (m_officeCmdBar) pointer" );
				m_officeCmdBar = (Microsoft.Office.Core.CommandBar) CmdBar;
			}
		}

		~Disp_CommandBar()
		{
			Dispose( false );
		}

		public string Name
		{
			get{ return GetStringProperty("Name"); }
			set{ SetProperty("Name", value); }
		}
							   
		public string NameLocal
		{
			get {return GetStringProperty("NameLocal");}
			set{SetProperty("NameLocal", value);}
		}

		public bool Visible
		{
			get{return GetBoolProperty("Visible");}
			set{SetProperty("Visible", value);}
		}

		public Disp_CommandBarControls Controls
		{
			// A new wrapper is made on every get, and the caller must dispose each one.
			get{return new Disp_CommandBarControls(GetObjectProperty("Controls"));}
		}
		
		public Disp_CommandBarControl FindControl(object Type, object ID, object Tag, object Visible, object Recursive)
		{
			object[] parameters = new object[5];
			parameters[0] = Type;
			parameters[1] = ID;
			parameters[2] = Tag;
			parameters[3] = Visible;
			parameters[4] = Recursive;
			object obj = InvokeMethod("FindControl", parameters);

			return Disp_CommandBarControl.GetWrapperForCommandBarControl(obj);
		}

		public Microsoft.Office.Core.CommandBar CommandBar
		{
			get{return m_officeCmdBar;}
		}

		public string Context
		{
			get{return GetStringProperty("Context");}
			set{SetProperty("Context", value);}
		}

		public MsoBarProtection Protection
		{
			// On failure this gives (MsoBarProtection)(-1), since GetIntProperty returns -1.
			get{return (MsoBarProtection)GetIntProperty("Protection");}
			set{SetProperty("Protection", value);}
		}

		public void Delete()
		{
			// Failures of Delete are not logged, and the wrapper is disposed whatever the result,
			// so it can't be used after this.
			InvokeMethod("Delete", false);
			Dispose();
		}

		//
		// Destructors
		//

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
			try
			{
				// MSDN: http://msdn2.microsoft.com/en-us/library/b1yfkh5e(VS.80).aspx
				// If disposing equals false, the method has been called by the 
				// runtime from inside the finalizer and you should not reference 
				// other objects. Only unmanaged resources can be disposed.
				bool sameWrapper = object.ReferenceEquals( m_Object, m_officeCmdBar );
				base.Dispose( disposing );
				
				if (m_officeCmdBar != null)
				{
					if ( disposing )
					{
						TraceTopics.OfficeBase.note( "Releasing Disp_CommandBar (m_officeCmdBar) pointer" );
					}

					if ( !sameWrapper )
						Marshal.ReleaseComObject( m_officeCmdBar ); 
					m_officeCmdBar = null;
				}
			}
			catch (Exception e)
			{
				if ( disposing )
				{
					TraceTopics.OfficeBase.exception( e, "Exception caught in Disp_CommandBar.Dispose" );
				}
			}
		}
	}
}
