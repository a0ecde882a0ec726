/*
 * Adapts an untyped application object to IGreatPlainsCallback. Each public operation first makes
 * the requested numeric product ID the object's current product, then calls ExecuteSanscript,
 * MoveToField or SetDataValue on it by name through reflection. Switching products runs a script
 * that turns the ID into a product name through a registered parameter handler. The last ID
 * switched to is cached, so repeated calls for the same product skip that script. Exceptions from
 * switching or invoking are traced and returned as false rather than propagated.
 */
using System;
using PELMEDEX.Integrations;

namespace PELMEDEX.Integrations.GreatPlains
{
	public class ContinuumCallback : IGreatPlainsCallback
	{
		/// <summary>
		/// The object is stored untyped, and its runtime Type is captured once so every Dyn* helper
		/// can bind members on it by name; a null argument is traced before the exception is
		/// thrown.
		/// </summary>
		public ContinuumCallback(object p_DynamicsApplication)
		{
			TraceTopics.GreatPlains.always("ContinuumCallback..ctor: p_DynamicsApplication={}", p_DynamicsApplication);
			
			if (p_DynamicsApplication == null) throw new ArgumentNullException();
				
			m_DynamicsApplication = p_DynamicsApplication;
			m_Type = m_DynamicsApplication.GetType();
		}
		
		/// <summary>
		/// Succeeds only when the field move reports 1 and the value write then reports 0; any
		/// other code is traced as an error and returns false without attempting the later step.
		/// </summary>
		public bool SetDataValue(short p_ProductID, string p_Field, string p_Value)
		{
			using (ScopeTrace scope = TraceTopics.GreatPlains.scope("ContinuumCallback.SetDataValue"))
			{
				// With p_Field "X" and p_Value "1" this gives "X = 1;", a newline, "run script X;"
				// and another newline.
				string script = string.Format("{0} = {1};{2}run script {0};{2}", p_Field, p_Value, System.Environment.NewLine);
				TraceTopics.GreatPlains.note("ContinuumCallback.SetDataValue: ProductID={}, Field={}, Value={}, Script={}", p_ProductID, p_Field, p_Value, script);
				
				bool retval = false;
				
				try
				{
					// Throws when the product cannot be switched, and the catch below turns that
					// into false.
					SetCurrentProductID(p_ProductID);
					
					Int16 dynReturn = DynMoveToField(p_Field);
					
					if (dynReturn != 1)
					{
						TraceTopics.GreatPlains.error("ContinuumCallback.SetDataValue: MoveToField:  retval={}", dynReturn.ToString());
						return false;
					}
	
					// The move reports success as 1, but this call reports success as 0.
					dynReturn = DynSetDataValue(p_Field, p_Value);
					
					if (dynReturn != 0)
					{
						TraceTopics.GreatPlains.error("ContinuumCallback.SetDataValue: SetDataValue:  retval={}", dynReturn.ToString());
						return false;
					}
					
					retval = true;
				}
				catch (Exception e)
				{
					TraceTopics.GreatPlains.exception(e,"ContinuumCallback.SetDataValue");
				}
			
				return retval;
			}
		}
		
		public bool ExecuteSanscript(short p_ProductID, string p_Script)
		{
			using (ScopeTrace scope = TraceTopics.GreatPlains.scope("ContinuumCallback.ExecuteSanscript"))
			{
				TraceTopics.GreatPlains.note("ContinuumCallback.ExecuteSanscript: ProductID={}, Script={}", p_ProductID, p_Script);
				
				bool retval = false;
				try
				{
					SetCurrentProductID(p_ProductID);
					
					string err = string.Empty;
					// err is supplied only to fill the out parameter and is not examined here;
					// only a return code of 0 counts as success.
					Int16 dynReturn = DynExecuteSanscript(p_Script, out err);
					
					TraceTopics.GreatPlains.note("ContinuumCallback.ExecuteSanscript: retval={}", dynReturn.ToString());
					
					retval = dynReturn == 0;
				}
				catch (Exception e)
				{
					TraceTopics.GreatPlains.exception(e,"ContinuumCallback.ExecuteSanscript");
				}
				
				return retval;
			}
		}
		
		public bool MoveToField(short p_ProductID, string p_Field)
		{
			using (ScopeTrace scope = TraceTopics.GreatPlains.scope("ContinuumCallback.MoveToField"))
			{
				TraceTopics.GreatPlains.note("ContinuumCallback.MoveToField: ProductID={}, Field={}", p_ProductID, p_Field);
				
				bool retval = false;
				try
				{
					SetCurrentProductID(p_ProductID);
				
					Int16 dynReturn = DynMoveToField(p_Field);
				
					TraceTopics.GreatPlains.note("ContinuumCallback.MoveToField: retval={}", dynReturn.ToString());
					
					// MoveToField reports success as 1, the same check SetDataValue applies.
					retval = dynReturn == 1;
				}
				catch (Exception e)
				{
					TraceTopics.GreatPlains.exception(e,"ContinuumCallback.MoveToField");
				}
				
				return retval;
			}
		}
		
		/// <summary>
		/// Throws ApplicationException when the ID cannot be turned into a non-empty product name.
		/// m_CurrentProductID changes only after a successful switch, so a failure leaves the cache
		/// on the previous product.
		/// </summary>
		private void SetCurrentProductID(Int16 p_ProductID)
		{
			using (ScopeTrace trace = TraceTopics.GreatPlains.scope("ContinuumCallback.SetCurrentProductID"))
			{
				// m_CurrentProductID starts at 0, so a first call with ID 0 returns here without
				// running the conversion script.
				if (p_ProductID == m_CurrentProductID) {
					TraceTopics.GreatPlains.note("ContinuumCallback.SetCurrentProductID: ProductID={} is the same.  Don't change.", m_CurrentProductID);
					return;
				}
				
				TraceTopics.GreatPlains.note("ContinuumCallback.SetCurrentProductID: New={}, Old={}. Try to change.", p_ProductID, m_CurrentProductID);
				
				ProductIdConverterParamHandler sanParamHandler = new ProductIdConverterParamHandler();
				
				// The handler is registered before the script runs because its ProductName is read
				// afterwards as the result of the conversion.
				DynSetParamHandler(sanParamHandler);
				
				// For ID 3 this produces OLE_SetProperty("ProductName",
				// Utility_SubstituteTokens("@PROD3@"));.
				string sanscript = string.Format("OLE_SetProperty(\"ProductName\", Utility_SubstituteTokens(\"@PROD{0}@\"));", p_ProductID);
				
				Int16 retval = DynExecuteSanscript(sanscript, out sanParamHandler.Error);
				
				if (retval == 0)
				{
					// A zero return with a null or empty ProductName still counts as a failure.
					if (sanParamHandler.ProductName != null && sanParamHandler.ProductName.Length > 0)
					{
						DynSetCurrentProduct(sanParamHandler.ProductName);
						m_CurrentProductName = sanParamHandler.ProductName;
						m_CurrentProductID = p_ProductID;
					}
					else
						throw new ApplicationException(
							string.Format("Product number {0} did not convert to ProductName", p_ProductID));
				}
				else
				{
					throw new ApplicationException(sanParamHandler.Error);
				}
			}
		}
		
		/// <summary>
		/// Invokes ExecuteSanscript with the script and a string argument, converts the returned
		/// object to Int16, and gives p_Error the local error string.
		/// </summary>
		private Int16 DynExecuteSanscript(string p_Script, out string p_Error)
		{
			TraceTopics.GreatPlains.verbose("ContinuumCallback.DynExecuteSanscript: m_Type={}, m_DynamicsApplication={}, p_Script={}", m_Type.ToString(), m_DynamicsApplication, p_Script);
			
			string error = string.Empty;
			// Execute Sanscript
			object[] args ={
					p_Script,
					error
				};
			object retval;
			// InvokeMember looks the member up by name at call time, so a missing or mismatched
			// member raises an exception here, which the public callers catch.
			retval = m_Type.InvokeMember("ExecuteSanscript",
			                             System.Reflection.BindingFlags.InvokeMethod,
			                             null,
			                             m_DynamicsApplication,
			                             args);
			p_Error = error;
			TraceTopics.GreatPlains.note("ContinuumCallback.DynExecuteSanscript: retval={}", retval.ToString());
			return System.Convert.ToInt16(retval);
		}
		
		/// <summary>
		/// Hands the handler to the application's SetParamHandler method and ignores any return
		/// value.
		/// </summary>
		private void DynSetParamHandler(object p_ParamHandler)
		{
			TraceTopics.GreatPlains.verbose("ContinuumCallback.DynSetParamHandler: m_Type={}, m_DynamicsApplication={}, p_ParamHandler={}", m_Type.ToString(), m_DynamicsApplication, p_ParamHandler);
			
			object[] args = {
					p_ParamHandler
				};
			m_Type.InvokeMember("SetParamHandler",
			                    System.Reflection.BindingFlags.InvokeMethod,
			                    null,
			                    m_DynamicsApplication,
			                    args);
		}
		
		private void DynSetCurrentProduct(String p_ProductName)
		{
			TraceTopics.GreatPlains.verbose("ContinuumCallback.DynSetCurrentProduct: m_Type={}, m_DynamicsApplication={}, p_ProductName={}", m_Type.ToString(), m_DynamicsApplication, p_ProductName);
			
			object[] args = {
					p_ProductName
				};
			// CurrentProduct is assigned as a property (SetProperty), not invoked as a method.
			m_Type.InvokeMember("CurrentProduct",
			                    System.Reflection.BindingFlags.SetProperty,
			                    null,
			                    m_DynamicsApplication,
			                    args);
		}
		
		private Int16 DynMoveToField(string p_FieldName)
		{
			TraceTopics.GreatPlains.verbose("ContinuumCallback.DynMoveToField: m_Type={}, m_DynamicsApplication={}, p_FieldName={}", m_Type.ToString(), m_DynamicsApplication, p_FieldName);
			
			// Move to the field
			object[] args = {
					p_FieldName
				};
			object retval;
			
			retval = m_Type.InvokeMember("MoveToField",
			                             System.Reflection.BindingFlags.InvokeMethod,
			                             null,
			                             m_DynamicsApplication,
			                             args);
			// Convert.ToInt16 accepts any convertible numeric result that fits in 16 bits and
			// throws OverflowException otherwise.
			return System.Convert.ToInt16(retval);
		}
		
		private Int16 DynSetDataValue(string p_FieldName, string p_Value)
		{
			TraceTopics.GreatPlains.verbose("ContinuumCallback.DynSetDataValue: m_Type={}, m_DynamicsApplication={}, p_FieldName={}, p_Value={}", m_Type.ToString(), m_DynamicsApplication, p_FieldName, p_Value);
			
			// SetDataValue
			object[] args = {
					p_FieldName,
					p_Value
				};
			object retval;
			retval = m_Type.InvokeMember("SetDataValue",
			                             System.Reflection.BindingFlags.InvokeMethod,
			                             null,
			                             m_DynamicsApplication,
			                             args);
			return System.Convert.ToInt16(retval);
		}
		
		private Type m_Type;
		private object m_DynamicsApplication;
		private Int16 m_CurrentProductID;
		private String m_CurrentProductName;
	}
	
}
