/*
 * Wraps an object and reaches its properties and methods by name through Type.InvokeMember, as
 * late-bound calls on a COM object. Each helper catches failures, traces them and returns a
 * fallback of an empty string, false, -1 or null, so a caller cannot tell a failure from a real
 * value equal to it. Dispose, or the finalizer, calls Marshal.ReleaseComObject once on the wrapped
 * object. The command bar subclasses also hold a typed reference and release it separately only
 * when it is not the same wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	public class Disp_Base : IDisposable
	{
		protected Type m_type;  // yikes!  Don't forget to update this if you re-use Disp_Base!!!!!
		protected object m_Object;
		
		/// <summary>
		/// A null object throws immediately, so m_Object is non-null until Dispose releases it.
		/// </summary>
		public Disp_Base(object Obj)
		{
			using ( TraceTopics.OfficeBase.scope( "Disp_Base.ctor" ) )
			{
				if ( Obj == null )
				{
					TraceTopics.OfficeBase.error( "null object passed in to Disp_Base contstructor.  It is null.  This is most likely not anticipated." );
					throw new Exception( "Bad object passed in to Disp_Base constructor.  It is null!" );
				}
				
				m_type = Obj.GetType();
				TraceTopics.OfficeBase.note( "Setting Disp_Base (m_Object) pointer" );
				m_Object = Obj;
			}
		}
		
		~Disp_Base()
		{
			Dispose( false );
		}


		protected string GetStringProperty( string PropertyName )
		{
			try
			{
				string prop = (string) m_type.InvokeMember( PropertyName, 
					System.Reflection.BindingFlags.GetProperty, 
					null, 
					m_Object,
					null);

				return prop;

			}
			catch( Exception e )
			{
				TraceTopics.OfficeBase.exception( e, "Exception caught in GetStringProperty." );
			}

			// Reached only on failure. A member that returns null gives null here, not an empty
			// string.
			return "";
		}

		protected bool GetBoolProperty( string PropertyName )
		{
			try
			{
				// A null result makes the unboxing cast throw, which is caught, so the method
				// returns false.
				bool prop = (bool) m_type.InvokeMember( PropertyName, 
					System.Reflection.BindingFlags.GetProperty, 
					null, 
					m_Object,
					null);

				return prop;

			}
			catch( Exception e )
			{
				TraceTopics.OfficeBase.exception( e, "Exception caught in GetBoolProperty." );
			}

			return false;
		}


		protected int GetIntProperty( string PropertyName )
		{
			try
			{
				int prop = (int) m_type.InvokeMember( PropertyName, 
					System.Reflection.BindingFlags.GetProperty, 
					null, 
					m_Object,
					null);

				return prop;

			}
			catch( Exception e )
			{
				TraceTopics.OfficeBase.exception( e, "Exception caught in GetIntProperty." );
			}

			// -1 marks failure, so a property whose real value is -1 looks the same to the caller.
			return -1;
		}

		protected object GetObjectProperty( string PropertyName )
		{
			return GetObjectProperty(PropertyName, null);
		}

		protected object GetObjectProperty( string PropertyName, object[] Parameters )
		{
			try
			{
				object prop = m_type.InvokeMember( PropertyName, 
					System.Reflection.BindingFlags.GetProperty, 
					null, 
					m_Object,
					Parameters
					);

				return prop;

			}
			catch( Exception e )
			{
				TraceTopics.OfficeBase.exception( e, "Exception caught in GetObjectProperty." );
			}

			return null;
		}

		protected object InvokeMethod( string MethodName )
		{
			return InvokeMethod( MethodName, null, true );
		}

		/// <summary>
		/// Passing false turns off the trace, but the exception is still swallowed and null is
		/// returned.
		/// </summary>
		protected object InvokeMethod( string MethodName, bool TraceExceptions )
		{
			return InvokeMethod( MethodName, null, TraceExceptions );
		}
		
		protected object InvokeMethod( string MethodName, object[] Parameters )
		{
			return InvokeMethod( MethodName, Parameters, true );
		}

		protected object InvokeMethod( string MethodName, object[] Parameters, bool TraceExceptions )
		{
			try
			{
				object meth = m_type.InvokeMember( MethodName, 
					System.Reflection.BindingFlags.InvokeMethod, 
					null, 
					m_Object,
					Parameters );

				return meth;
			}
			catch( Exception e )
			{
				if (TraceExceptions)
				{
					TraceTopics.OfficeBase.exception( e, "Exception caught in InvokeMethod." );
				}
			}
			return null;
		}


		protected void SetProperty( string PropertyName, object PropertyValue)
		{
			try
			{
				// InvokeMember with SetProperty takes the new value as the only element of the
				// argument array.
				object [] Parameters = new Object[]{PropertyValue};

				m_type.InvokeMember(PropertyName, 
					System.Reflection.BindingFlags.SetProperty, 
					null, 
					m_Object,
					Parameters);

			}
			catch (Exception e)
			{
				TraceTopics.OfficeBase.exception( e, "Exception caught in SetProperty." );
			}
		}



		public virtual void Dispose()
		{
			// Calling the method with true indicated that we are calling it here, not in the 
			// finalizer, so it is safe to destroy both managed and unmanaged resources.
			Dispose(true);
			// Suppresses finalization on this object, since it is manual and unnecessary now.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// m_Object is cleared after release, so a second Dispose does nothing. If ReleaseComObject
		/// throws, for example on an object that is not a COM object, the field keeps its value,
		/// and only the explicit Dispose path traces the error.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			
			try
			{
				// MSDN: http://msdn2.microsoft.com/en-us/library/b1yfkh5e(VS.80).aspx
				// If disposing equals false, the method has been called by the 
				// runtime from inside the finalizer and you should not reference 
				// other objects. Only unmanaged resources can be disposed.

				// Release unmanaged resources. 
				if ( m_Object != null )
				{
					if ( disposing )
					{
						TraceTopics.OfficeBase.note( "Releasing Disp_Base (m_Object) pointer" );
					}
			
					Marshal.ReleaseComObject( m_Object ); 
					m_Object = null;
				}
			}
			catch (Exception e)
			{
				if ( disposing )
				{
					TraceTopics.OfficeBase.exception( e, "Exception caught in Disp_Base.Dispose" );
				}
			}
		}
	}
}
