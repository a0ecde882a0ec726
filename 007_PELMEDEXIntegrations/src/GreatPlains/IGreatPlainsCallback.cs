/*
 * Declares three product-scoped operations, each reporting success only through its bool result.
 */
using System;

namespace PELMEDEX.Integrations.GreatPlains
{
	public interface IGreatPlainsCallback
	{
		bool ExecuteSanscript(Int16 p_ProductID, string p_Script);		
		bool SetDataValue(Int16 p_ProductID, string p_QuotedField, string p_QuotedValue);
		bool MoveToField(Int16 p_ProductID, string p_QuotedField);
	}
	
}
